/*
 * Describes an admin group by its id, name and enabled state.
 */
namespace DalleVel
{
    /// <summary>
    /// Summary description for AdminGroup.
    /// </summary>
    public class AdminGroup
    {
        private AdminGroupId _id;
        private string _name;
        private AdminGroupStatus _status;

        public AdminGroupId Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public AdminGroupStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// Id starts at -1 and Status at Enabled; Name stays null until assigned, and all three
        /// setters accept any value.
        /// </summary>
        public AdminGroup()
        {
            _id = new AdminGroupId(-1);
            _status = AdminGroupStatus.Enabled;
        }

    }
}
