/*
 * Holds the published files of one source, described by a path and a PublisherType. The list is
 * built empty, by scanning a directory, or from a DataBag holding a PublishedFile array, and
 * GetDataBag writes that array back. Lookups by URL or by unique ID scan the whole list. Only the
 * files are stored in the bag; the path and publisher type are not.
 */
using System;
using System.Collections.Generic;
using Melvefen.Serialization;
using System.IO;

namespace Melvefen.Published
{
    public class PublishedFileList : IPublishedFileList, IBaggable
    {
        #region Constant strings
        private const string constDataBagName = "PublishedFileListData";
        private List<PublishedFile> _publishedFiles;
        #endregion

        #region Public Constant methods
        public static string DataBagName
        {
            get
            {
                return constDataBagName;
            }
        }
        #endregion

        #region IPublishedFileList Members
        private PublisherType _publishertype = PublisherType.DataFile;
        private string _path = "";
        
        public PublishedFileList()
        {
            _path = "";
            _publishertype = PublisherType.DataFile;
            _publishedFiles = new List<PublishedFile>();
        }
        /// <summary>
        /// The publisher type picks how the list is filled; a path that does not exist leaves it
        /// empty.
        /// </summary>
        public PublishedFileList(string path, PublisherType publishertype)
        {
            _path = path;
            _publishertype = publishertype;
            _publishedFiles = new List<PublishedFile>();
            switch (_publishertype)
            {
                default:
                    {
                        break;
                    }
                case PublisherType.DataFile:
                    {
                        if (File.Exists(_path))
                        {
                        }
                        break;
                    }
                // Only files directly in the directory are listed, each with a fresh Guid and its
                // name, full path and size; other fields keep the PublishedFile defaults, such as
                // UserID -1.
                case PublisherType.Directory:
                    {
                        if (Directory.Exists(_path))
                        {
                            DirectoryInfo d = new DirectoryInfo(_path);
                            FileInfo[] files = d.GetFiles("*.*");
                            foreach (FileInfo fi in files)
                            {
                                PublishedFile pf = new PublishedFile();
                                pf.UniqueID = Guid.NewGuid();
                                pf.Filename = fi.Name;
                                pf.Filepath = fi.FullName;
                                pf.Filesize = fi.Length;
                                _publishedFiles.Add(pf);
                            }
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// The bag must hold a PublishedFile[] under "PublishedFiles", since the List constructor
        /// throws on null; the path and type keep their field initializers, "" and DataFile.
        /// </summary>
        public PublishedFileList(DataBag db)
        {
            PublishedFile[] pubfiles = db["PublishedFiles"] as PublishedFile[];
            _publishedFiles = new List<PublishedFile>(pubfiles);
        }


        /// <summary>
        /// The setter replaces the list reference and accepts null; both lookups then return null.
        /// </summary>
        public List<PublishedFile> PublishedFiles
        {
            get
            {
                return _publishedFiles;
            }
            set
            {
                _publishedFiles = value;
            }
        }

        public PublisherType Publishertype
        {
            get
            {
                return _publishertype;
            }
            set
            {
                _publishertype = value;
            }
        }

        public string Path
        {
            get
            {
                return _path;
            }
            set
            {
                _path = value;
            }
        }
        /// <summary>
        /// Get a published file by its URL
        /// </summary>
        /// <param name="URL">Published URl of the file, as a string</param>
        /// <returns>PublishedFile with the specified URL</returns>
        public PublishedFile GetPublishedFile(string URL)
        {
            // Compares URLs after upper-casing both, so "Docs/A.pdf" matches "DOCS/a.PDF". The
            // loop does not stop early, so the last matching file wins, and no match gives null.
            PublishedFile pf = null;
            if (_publishedFiles != null)
            {
                foreach (PublishedFile p in _publishedFiles)
                {
                    if (p.URL.ToUpper() == URL.ToUpper())
                    {
                        pf = p;
                    }
                }
            }
            return pf;
        }

        public PublishedFile GetPublishedFile(Guid FileID)
        {
            // As in the URL lookup, the last file with this ID is returned, or null if none
            // matches.
            PublishedFile pf = null;
            if (_publishedFiles != null)
            {
                foreach (PublishedFile p in _publishedFiles)
                {
                    if (p.UniqueID == FileID)
                    {
                        pf = p;
                    }
                }
            }
            return pf;
        }
        #endregion

        #region IBaggable Members

        /// <summary>
        /// The list is copied to an array, so later additions to or removals from the list do not
        /// alter the bag.
        /// </summary>
        DataBag IBaggable.GetDataBag()
        {
            DataBag db = new DataBag(constDataBagName, new Version(1, 0, 0, 0));
            db["PublishedFiles"] = _publishedFiles.ToArray();

            return db;
        }

        #endregion
    }
}
