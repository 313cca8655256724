/*
 * Describes a collection of published files together with its source path and publisher type, and
 * finding one file by URL or by unique ID.
 */
using System;
using System.Collections.Generic;

namespace Melvefen.Published
{
    public interface IPublishedFileList
    {
        List<PublishedFile> PublishedFiles
        {
            get;
            set;
        }

        PublisherType Publishertype
        {
            get;
            set;
        }

        string Path
        {
            get;
            set;
        }
        PublishedFile GetPublishedFile(string URL);

        PublishedFile GetPublishedFile(Guid FileID);
    }
}
