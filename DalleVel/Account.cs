/*
 * Carries one account's identity, login, personal and location details as mutable properties, with
 * no validation in any setter. Only AccountRef is initialised, to -1. The strings start null and
 * DOB and Created start at DateTime.MinValue. Active starts at NewAccount, Status at Unattended
 * and IsNew at false, because those are the first members or default values of their types.
 */
using System;

namespace DalleVel
{
    /// <summary>
    /// Summary description for Account.
    /// </summary>
    public class Account
    {
        private AccountRef _accountref;
        private AccountActiveStatus _active;
        private string _iziname;
        /// <summary>
        /// Stored exactly as assigned; this class does no hashing or checking.
        /// </summary>
        private string _password;
        private string _email;
        private string _firstname;
        private string _lastname;
        private AttendedStatus _status;
        private DateTime _dob;
        private string _gender;
        /// <summary>
        /// City and country are plain int keys with separate names rather than Int64BaseType
        /// wrappers, and nothing here keeps a name in step with its key.
        /// </summary>
        private int _cityref;
        private string _cityname;
        private int _countryref;
        private string _countryname;
        private DateTime _created;
        private bool _isNew;

        public Account()
        {
            _accountref = new AccountRef();
            // Repeats the -1 that the parameterless AccountRef constructor already sets, so the
            // value is -1 either way.
            _accountref.Value = -1;
        }

        public AccountRef AccountRef
        {
            // The setter accepts null and replaces the -1 reference the constructor created.
            set { _accountref = value; }
            get { return _accountref; }
        }

        public AccountActiveStatus Active
        {
            set { _active = value; }
            get { return _active; }
        }

        public string IziName
        {
            set { _iziname = value; }
            get { return _iziname; }
        }

        public string Password
        {
            set { _password = value; }
            get { return _password; }
        }

        public string Email
        {
            set { _email = value; }
            get { return _email; }
        }

        public string Firstname
        {
            set { _firstname = value; }
            get { return _firstname; }
        }

        public string Lastname
        {
            set { _lastname = value; }
            get { return _lastname; }
        }

        public AttendedStatus Status
        {
            set { _status = value; }
            get { return _status; }
        }

        public DateTime DOB
        {
            // An unset date reads as DateTime.MinValue, never null.
            set { _dob = value; }
            get { return _dob; }
        }

        public string Gender
        {
            set { _gender = value; }
            get { return _gender; }
        }

        public int CityRef
        {
            set { _cityref = value; }
            get { return _cityref; }
        }

        public string CityName
        {
            set { _cityname = value; }
            get { return _cityname; }
        }

        public int CountryRef
        {
            set { _countryref = value; }
            get { return _countryref; }
        }
        public string CountryName
        {
            set { _countryname = value; }
            get { return _countryname; }
        }

        public DateTime Created
        {
            set { _created = value; }
            get { return _created; }
        }

        public bool IsNew
        {
            set { _isNew = value; }
            get { return _isNew; }
        }

    }
}
