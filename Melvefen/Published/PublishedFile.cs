/*
 * Describes one published file: its metadata, counters, rating and type, and the name, path, size
 * and thumbnail of the stored file. Instances are built empty, filled from a DataBag, or updated
 * from another instance with CopyValues. GetDataBag writes the keys that the DataBag constructor
 * reads back. ContentRating and ContentType go into the bag as objects rather than as nested bags,
 * and the tag list travels as a string array. Extension, ExpiryDate and PublishedtoWeb are read in
 * guarded blocks, so a failure reading them is caught.
 */
using System;
using System.Collections.Generic;
using Melvefen.Serialization;

namespace Melvefen.Published
{
    public class PublishedFile : IBaggable
    {
        #region Constant strings
        private const string constDataBagName = "PublishedFileData";
        #endregion

        #region Private attributes
        /// <summary>
        /// Defaults for a new file: the web and tag references and the user ID start at -1,
        /// counters at 0, the creation date at DateTime.MinValue and the expiry date at
        /// DateTime.MaxValue.
        /// </summary>
        private bool _available = false;
        private float _averageRating = 0;
        private bool _blocked = false;
        /// <summary>
        /// Rating and type start as empty placeholder objects rather than null; CopyValues writes
        /// into whichever instances these fields hold.
        /// </summary>
        private LocalContentRating _contentrating = new LocalContentRating("", 0);
        private DateTime _createDate = DateTime.MinValue;
        private LocalContentType _contenttype = new LocalContentType("", 0, "");
        private string _description = "";
        private bool _hasavatar = false;
        private string _headline = "";
        private long _webreference = -1;
        private Guid _locationID = Guid.Empty;
        private bool _published = false;
        private long _tagreference = -1;
        private List<string> _taglist = new List<string>();
        private string _title = "";
        private long _totalcomments = 0;
        private long _totalviews = 0;
        private string _type = "";
        private long _userID = -1;
        private string _username = "";
        private Guid _uniqueID = Guid.Empty;
        private bool _updated = false;
        private string _url = "";
        private string _filename = "";
        private string _filepath = "";
        private string _thumbnailpath = "";
        private long _filesize = 0;
        private string _fileextension = "";
        private DateTime _expiryDate = DateTime.MaxValue;
        #endregion

        #region Public attributes

        /// <summary>
        /// The backing field sits beside its property and defaults to false for new files, but the
        /// DataBag constructor sets it to true when the bag has no readable value.
        /// </summary>
        public bool PublishedtoWeb { get { return _publishedtoWeb; } set { _publishedtoWeb = value; } }
        private bool _publishedtoWeb = false;

        public string Fileextension { get { return _fileextension; } set { _fileextension = value; } }

        public DateTime ExpiryDate { get { return _expiryDate; } set { _expiryDate = value; } }

        public string Thumbnailpath { get { return _thumbnailpath; } set { _thumbnailpath = value; } }

        public long Filesize { get { return _filesize; } set { _filesize = value; } }

        public string Filename { get { return _filename; } set { _filename = value; } }

        public string Filepath { get { return _filepath; } set { _filepath = value; } }

        public string ConstDataBagName { get { return constDataBagName; } }

        public Guid UniqueID { get { return _uniqueID; } set { _uniqueID = value; } }

        public bool Available { get { return _available; } set { _available = value; } }

        public float AverageRating { get { return _averageRating; } set { _averageRating = value; } }

        public bool Blocked { get { return _blocked; } set { _blocked = value; } }

        public LocalContentRating ContentRating { get { return _contentrating; } set { _contentrating = value; } }

        public DateTime CreateDate { get { return _createDate; } set { _createDate = value; } }

        public LocalContentType ContentType { get { return _contenttype; } set { _contenttype = value; } }

        public string Description { get { return _description; } set { _description = value; } }

        public bool Hasavatar { get { return _hasavatar; } set { _hasavatar = value; } }

        public string Headline { get { return _headline; } set { _headline = value; } }

        public long Webreference { get { return _webreference; } set { _webreference = value; } }

        public Guid LocationID { get { return _locationID; } set { _locationID = value; } }

        public bool Published { get { return _published; } set { _published = value; } }

        public long Tagreference { get { return _tagreference; } set { _tagreference = value; } }

        public List<string> Taglist { get { return _taglist; } set { _taglist = value; } }

        public string Title { get { return _title; } set { _title = value; } }

        public long Totalcomments { get { return _totalcomments; } set { _totalcomments = value; } }

        public long Totalviews { get { return _totalviews; } set { _totalviews = value; } }

        public string Type { get { return _type; } set { _type = value; } }

        public long UserID { get { return _userID; } set { _userID = value; } }

        public string Username { get { return _username; } set { _username = value; } }

        public bool Updated { get { return _updated; } set { _updated = value; } }

        public string URL { get { return _url; } set { _url = value; } }

        #endregion

        #region Constructors

        public PublishedFile()
        {
            
        }

        /// <summary>
        /// Rebuilds a file from a bag written by GetDataBag, so key spelling must match GetDataBag
        /// exactly, as with "HasAvatar" and "UserName". Value types are unboxed with direct casts,
        /// so each entry must hold exactly the stored type, for example a long for "FileSize".
        /// </summary>
        public PublishedFile(DataBag db)
        {
            _uniqueID = (Guid)db["UniqueID"];
            _available = (bool)db["Available"];
            _averageRating = (float)db["AverageRating"];
            _blocked = (bool)db["Blocked"];
            // A null entry gives an empty rating instead of a null field; the same applies to
            // ContentType below.
            if (db["ContentRating"] != null)
            {
                _contentrating = db["ContentRating"] as LocalContentRating;
            }
            else
            {
                _contentrating = new LocalContentRating("", 0);
            }
            _createDate = (DateTime)db["CreateDate"];
            if (db["ContentType"] != null)
            {
                _contenttype = db["ContentType"] as LocalContentType;
            }
            else
            {
                _contenttype = new LocalContentType("", 0, "");
            }
            _description = (string)db["Description"];
            _hasavatar = (bool)db["HasAvatar"];
            _headline = (string)db["Headline"];
            _webreference = (long)db["WebReference"];
            _locationID = (Guid)db["LocationID"];
            _published = (bool)db["Published"];
            _tagreference = (long)db["TagReference"];
            // Tags are appended to the empty list created by the field initializer, keeping the
            // order they have in the bag.
            string[] tagarray = (string[])db["TagArray"];
            _taglist.AddRange(tagarray);
            _title = (string)db["Title"];
            _totalcomments = (long)db["TotalComments"];
            _totalviews = (long)db["TotalViews"];
            _type = (string)db["Type"];
            _userID = (long)db["UserID"];
            _username = (string)db["UserName"];
            _updated = (bool)db["Updated"];
            _url = (string)db["URL"];
            _filename = (string)db["Filename"];
            _filepath = (string)db["Filepath"];
            _thumbnailpath = (string)db["Thumbnailpath"];
            _filesize = (long)db["FileSize"];

            // Both reads share one try block, so a failure on "Extension" skips "ExpiryDate" as
            // well, and any field not yet assigned keeps its default ("" or DateTime.MaxValue);
            // the exception is swallowed.
            try
            {
                _fileextension = (string)db["Extension"];
                _expiryDate = (DateTime)db["ExpiryDate"];
            }
            catch { }
            // A bag without a readable "PublishedtoWeb" value marks the file as published to the
            // web, unlike the field default of false.
            try
            {
                _publishedtoWeb = (bool)db["PublishedtoWeb"];
            }
            catch
            {
                _publishedtoWeb = true;
            }
        }

        /// <summary>
        /// Overwrites this file's content fields with those of pf, which must not be null.
        /// UniqueID, CreateDate, LocationID, URL, Filename, Filepath, Thumbnailpath, Filesize and
        /// PublishedtoWeb are not copied, so this object keeps its own identity and storage
        /// details.
        /// </summary>
        public void CopyValues(PublishedFile pf)
        {
            _available = pf.Available;
            _averageRating = pf.AverageRating;
            _blocked = pf.Blocked;
            // Values are written into the existing rating object rather than replacing the
            // reference, so no reference to pf's rating is taken; a null source rating resets it
            // to "" and 0.
            if (pf.ContentRating != null)
            {
                _contentrating.Description = pf.ContentRating.Description;
                _contentrating.ID = pf.ContentRating.ID;
            }
            else
            {
                _contentrating.Description = "";
                _contentrating.ID = 0;
            }
    
            // The content type is copied field by field in the same way, and reset to "", 0 and ""
            // when pf has none.
            if (pf.ContentType != null)
            {
                _contenttype.Description = pf.ContentType.Description;
                _contenttype.ID = pf.ContentType.ID;
                _contenttype.Type = pf.ContentType.Type;
            }
            else
            {
                _contenttype.Description = "";
                _contenttype.ID = 0;
                _contenttype.Type = "";
            }

            _description = pf.Description;
            _hasavatar = pf.Hasavatar;
            _headline = pf.Headline;
            _webreference = pf.Webreference;
            _published = pf.Published;
            _tagreference = pf.Tagreference;
            // The tags are copied, so later edits to one object's tags leave the other's alone.
            _taglist = new List<string>(pf.Taglist);
            _title = pf.Title;
            _totalcomments = pf.Totalcomments;
            _totalviews = pf.Totalviews;
            _type = pf.Type;
            _userID = pf.UserID;
            _username = pf.Username;
            _updated = pf.Updated;
            _fileextension = pf.Fileextension;
            _expiryDate = pf.ExpiryDate;
        }
        #endregion

        #region Constant methods
        /// <summary>
        /// Gives static access to the same bag name as ConstDataBagName, for callers that have no
        /// instance.
        /// </summary>
        public static string DataBagName
        {
            get
            {
                return PublishedFile.constDataBagName;
            }
        }
        #endregion

        #region IBaggable Members



        DataBag IBaggable.GetDataBag()
        {
            DataBag db = new DataBag(ConstDataBagName, new Version(1, 0, 0, 0));

            db["UniqueID"] = UniqueID;
            db["Available"] = Available;
            db["AverageRating"] = AverageRating;
            db["Blocked"] = Blocked;
            db["ContentRating"] = ContentRating;
            db["CreateDate"] = CreateDate;
            db["ContentType"] = ContentType;
            db["Description"] = Description;
            db["HasAvatar"] = Hasavatar;
            db["Headline"] = Headline;
            db["WebReference"] = Webreference;
            db["LocationID"] = LocationID;
            db["Published"] = Published;
            db["TagReference"] = Tagreference;
            // The tag list is stored as an array snapshot, which the DataBag constructor reads
            // back as string[].
            string[] tagarray = _taglist.ToArray();
            db["TagArray"] = tagarray;
            db["Title"] = Title;
            db["TotalComments"] = Totalcomments;
            db["TotalViews"] = Totalviews;
            db["Type"] = Type;
            db["UserID"] = UserID;
            db["UserName"] = Username;
            db["Updated"] = Updated;
            db["URL"] = URL;
            db["Filename"] = Filename;
            db["Filepath"] = Filepath;
            db["Thumbnailpath"] = Thumbnailpath;
            db["FileSize"] = Filesize;
            // Any exception while storing these two entries is swallowed, and PublishedtoWeb is
            // still written afterwards.
            try
            {
                db["Extension"] = Fileextension;
                db["ExpiryDate"] = ExpiryDate;
            }
            catch
            {
            }
            db["PublishedtoWeb"] = PublishedtoWeb;

            return db;
        }

        #endregion
    }
}
