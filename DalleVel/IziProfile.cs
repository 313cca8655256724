/*
 * Holds one profile that belongs to an account: its reference pair, names, password, active and
 * listing state, descriptive text, gender, ordering and creation date. The constructor gives every
 * string a non-null starting value and both references -1, so a fresh profile can be shown or
 * saved without null checks. The setters still accept null and apply no validation.
 */
using System;

namespace DalleVel
{
    [Serializable]
    public class IziProfile
    {

        private AccountRef _accountref;
        private ProfileRef _profileref;
        private string _displayname;
        private string _profilename;
        private string _password;
        private ProfileActiveStatus _active;
        /// <summary>
        /// A bare int set to 0 by the constructor; no enum constrains it.
        /// </summary>
        private int _listed;
        private string _location;
        private string _displaystatus;
        private string _description;
        private string _headline;
        private string _gender;
        /// <summary>
        /// Not set by the constructor, so it starts at 0.
        /// </summary>
        private int _ordering;
        private DateTime _created;

        public IziProfile()
        {
            _accountref = new AccountRef();
            _profileref = new ProfileRef();
            // Repeats the -1 that the parameterless reference constructors already store.
            _accountref.Value = -1;
            _profileref.Value = -1;
            // A new profile starts as Inactive, whichever member the enum's default happens to be.
            _active = ProfileActiveStatus.Inactive;
            _listed = 0;
            // Starts at DateTime.MinValue, the same value an unset DateTime holds.
            _created = DateTime.MinValue;
            _description = "";
            _displayname = "";
            _profilename = string.Empty;
            _displaystatus = "";
            // U is the gender code a profile starts with when none is supplied.
            _gender = "U";
            _headline = "";
            _location = "";
            // Stored exactly as assigned, with no processing in this class.
            _password = "";
        }

        public AccountRef AccountRef
        {
            set { _accountref = value; }
            get { return _accountref; }
        }

        public ProfileRef ProfileRef
        {
            set { _profileref = value; }
            get { return _profileref; }
        }

        public string DisplayName
        {
            set { _displayname = value; }
            get { return _displayname; }
        }

        public string ProfileName
        {
            set { _profilename = value; }
            get { return _profilename; }
        }

        public string Password
        {
            set { _password = value; }
            get { return _password; }
        }

        public ProfileActiveStatus Active
        {
            set { _active = value; }
            get { return _active; }
        }

        public int Listed
        {
            set { _listed = value; }
            get { return _listed; }
        }

        public string Location
        {
            set { _location = value; }
            get { return _location; }
        }

        public string DisplayStatus
        {
            set { _displaystatus = value; }
            get { return _displaystatus; }
        }

        public string Description
        {
            set { _description = value; }
            get { return _description; }
        }

        public string Headline
        {
            set { _headline = value; }
            get { return _headline; }
        }

        public string Gender
        {
            set { _gender = value; }
            get { return _gender; }
        }

        public int Ordering
        {
            set { _ordering = value; }
            get { return _ordering; }
        }


        public DateTime Created
        {
            set { _created = value; }
            get { return _created; }
        }

    }

}
