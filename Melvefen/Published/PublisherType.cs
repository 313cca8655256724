/*
 * Selects whether PublishedFileList scans a directory or uses a data file.
 */
namespace Melvefen.Published
{
    public enum PublisherType
    {
        Directory,
        DataFile
    }
}
