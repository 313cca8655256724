/*
 * Describes a group offered by a profile: display text, age rating, price, term settings and
 * status, with numeric codes held as plain short and int values. No constructor is defined, so
 * both references and all text start null and numbers start at zero. This differs from the classes
 * here that create -1 references up front.
 */
using System;

namespace DalleVel
{
    [Serializable]
    public class IziGroup
    {
        private AccountRef _groupRef;
        private ProfileRef _profileRef;
        private short _active;
        private string _displayName;
        private string _description;
        private string _headline;
        private int _ageRating;
        /// <summary>
        /// Price is a float here, while Asset uses a double.
        /// </summary>
        private float _price;
        /// <summary>
        /// TermType, Term and Status are bare ints; no enum or range is enforced here.
        /// </summary>
        private int _termType;
        private int _term;
        private int _status;

        public AccountRef GroupRef
        {
            set { _groupRef = value; }
            get { return _groupRef; }
        }

        public ProfileRef ProfileRef
        {
            set { _profileRef = value; }
            get { return _profileRef; }
        }

        /// <summary>
        /// Active is a short rather than an enum, so any value in its range is accepted.
        /// </summary>
        public short Active
        {
            set { _active = value; }
            get { return _active; }
        }

        public string DisplayName
        {
            set { _displayName = value; }
            get { return _displayName; }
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

        public int AgeRating
        {
            get { return _ageRating; }
            set { _ageRating = value; }
        }

        public float Price
        {
            set { _price = value; }
            get { return _price; }
        }


        public int TermType
        {
            get { return _termType; }
            set { _termType = value; }
        }

        public int Term
        {
            get { return _term; }
            set { _term = value; }
        }

        public int Status
        {
            get { return _status; }
            set { _status = value; }
        }
    }
}
