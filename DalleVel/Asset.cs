/*
 * Describes one asset owned by an account: its references, content hash, descriptive text, age
 * rating, price details, type, status, instances and tags. The constructor gives every reference,
 * the hash and both collections a fresh object, so a new Asset can be read or added to without
 * null checks. Text fields start null and numbers start at zero.
 */
namespace DalleVel
{
    public class Asset
    {
        private AssetRef _assetRef;
        private AccountRef _accountRef;
        private AssetHash _hash;
        private string _assetName;
        private string _headline;
        private string _description;
        private int _ageRating;
        /// <summary>
        /// Price is a double and Currency is a free string; nothing ties them together or limits
        /// their range.
        /// </summary>
        private double _price;
        private string _currency;
        /// <summary>
        /// Held as a string rather than a number, with no format enforced here.
        /// </summary>
        private string _commision;
        private AssetType _assetType;
        private AssetStatus _status;
        private AssetInstanceList _instance;
        private AssetTagList _tags;


        public AssetRef AssetRef
        {
            set { _assetRef = value; }
            get { return _assetRef; }
        }

        public AccountRef AccountRef
        {
            set { _accountRef = value; }
            get { return _accountRef; }
        }

        public AssetHash Hash
        {
            set { _hash = value; }
            get { return _hash; }
        }

        public string AssetName
        {
            set { _assetName = value; }
            get { return _assetName; }
        }

        public string Headline
        {
            set { _headline = value; }
            get { return _headline; }
        }

        public string Description
        {
            set { _description = value; }
            get { return _description; }
        }

        public int AgeRating
        {
            set { _ageRating = value; }
            get { return _ageRating; }
        }

        public double Price
        {
            set { _price = value; }
            get { return _price; }
        }

        public string Currency
        {
            set { _currency = value; }
            get { return _currency; }
        }

        public string Commision
        {
            set { _commision = value; }
            get { return _commision; }
        }

        public AssetType AssetType
        {
            set { _assetType = value; }
            get { return _assetType; }
        }

        public AssetStatus Status
        {
            set { _status = value; }
            get { return _status; }
        }

        public AssetInstanceList Instance
        {
            // The setter replaces the whole list and accepts null, which removes the constructor's
            // non-null collection.
            set { _instance = value; }
            get { return _instance; }
        }

        public AssetTagList Tags
        {
            set { _tags = value; }
            get { return _tags; }
        }


        public Asset()
        {
            // Each reference is a separate -1 object, so changing one Value never affects another
            // asset or field.
            _assetRef = new AssetRef(-1);
            _accountRef = new AccountRef(-1);
            // A new AssetHash reports IsEmpty as true until its HashCode is assigned.
            _hash = new AssetHash();
            _assetType = AssetType.Undefined;
            _status = AssetStatus.Unknown;
            _instance = new AssetInstanceList();
            _tags = new AssetTagList();
        }
    }
}
