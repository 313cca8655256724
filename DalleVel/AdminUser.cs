/*
 * Holds an administrator's id, status, names, user name, stored password hash and password expiry
 * as settable properties. The constructor fills only the id, status and expiry, so the names and
 * the hash stay null.
 */
using System;

namespace DalleVel
{
    /// <summary>
    /// Summary description for AdminUser.
    /// </summary>
    public class AdminUser
    {
        private AdminUserId _id;
        private AdminUserStatus _status;
        private string _surname;
        private string _firstName;
        private string _userName;
        /// <summary>
        /// Keeps whatever string is assigned; nothing in this class computes or checks a hash.
        /// </summary>
        private string _passwordHash;
        private DateTime _passwordExpires;

        public AdminUserId Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public AdminUserStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string Surname
        {
            get { return _surname; }
            set { _surname = value; }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; }
        }

        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        public string PasswordHash
        {
            get { return _passwordHash; }
            set { _passwordHash = value; }
        }

        public DateTime PasswordExpires
        {
            get { return _passwordExpires; }
            set { _passwordExpires = value; }
        }

        public AdminUser()
        {
            _id = new AdminUserId(-1);
            _status = AdminUserStatus.Enabled;
            // Uses the local time at construction, so a new user's expiry lies in the past as soon
            // as any time has passed.
            _passwordExpires = DateTime.Now;
        }

    }
}
