using Melvefen.Serialization;

namespace Melvefen.Client.Messages
{
    /// <summary>
    /// Tells the other end of a link that it is about to be closed on purpose.
    /// </summary>
    public class Bye : IBaggable
    {
        public Bye()
        {
        }

        public Bye(DataBag dataBag)
        {
        }

        public DataBag GetDataBag()
        {
            return new DataBag("Melvefen Bye");
        }
    }
}
