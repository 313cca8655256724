/*
 * Records an activation key issued for an account, when it was added and when it was used, and two
 * long values, all as plain settable data. AccountRef starts as a fresh -1 reference, the key as
 * Guid.Empty, both dates as DateTime.MinValue and the longs as 0.
 */
using System;
namespace DalleVel
{
    /// <summary>
    /// Summary description for AccountActivation.
    /// </summary>
    public class AccountActivation
    {
        private AccountRef _accountRef = new AccountRef();
        private DateTime _addedAt;
        private Guid _activationKey;
        private DateTime _usedOn;
        private long _activationReference;
        private long _lap;



        public AccountRef AccountRef
        {
            set { _accountRef = value; }
            get { return _accountRef; }
        }

        public DateTime AddedAt
        {
            set { _addedAt = value; }
            get { return _addedAt; }
        }

        public Guid ActivationKey
        {
            set { _activationKey = value; }
            get { return _activationKey; }
        }

        public DateTime UsedOn
        {
            // Stays DateTime.MinValue until assigned; this class never marks a key as used on its
            // own.
            set { _usedOn = value; }
            get { return _usedOn; }
        }

        public long ActivationReference
        {
            set { _activationReference = value; }
            get { return _activationReference; }
        }

        public long Lap
        {
            set { _lap = value; }
            get { return _lap; }
        }
    }
}
