/*
 * Mutable long wrapper behind every typed reference. The parameterless form stores -1, and
 * instances compare by reference because Equals is not overridden.
 */
namespace DalleVel
{
    public class Int64BaseType
    {
        private long _value;
        public Int64BaseType(long Value)
        {
            _value = Value;
        }

        public Int64BaseType()
        {
            _value = -1;
        }

        public long Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
