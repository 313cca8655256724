/*
 * Maps a file name's extension to a MIME type for a content-type header, using a fixed table.
 */
using System.IO;

namespace Melvefen.Published
{
    public static class FileExtensionHelper
    {
        /// <summary>
        /// The MIME type for a file name or an extension such as ".jpg"; application/octet-stream when unknown.
        /// </summary>
        public static string GetHeaderTypeForExtension(string fileName)
        {
            // Path.GetExtension keeps the dot and only the last extension, and ToLower makes the
            // match case-insensitive. For example, "Report.Final.PDF" gives ".pdf" and so
            // application/pdf. A bare "jpg" has no dot, so it gives an empty extension and falls
            // to the default. A null name gives null from GetExtension and then throws on ToLower.
            switch (Path.GetExtension(fileName).ToLower())
            {
                case ".htm": case ".html": return "text/html";
                case ".txt": return "text/plain";
                case ".rtf": return "text/richtext";
                case ".css": return "text/css";
                case ".doc": return "application/msword";
                case ".xls": return "application/x-msexcel";
                case ".wps": return "application/vnd.ms-works";
                case ".ppt": case ".pps": case ".pot": return "application/mspowerpoint";
                case ".pdf": return "application/pdf";
                case ".exe": return "application/x-msdownload";
                case ".zip": return "application/zip";
                case ".lzh": return "application/lzh";
                case ".lha": return "application/lha";
                case ".gif": return "image/gif";
                case ".jpg": case ".jpeg": return "image/jpeg";
                case ".png": return "image/png";
                case ".tif": case ".tiff": return "image/tiff";
                case ".xbm": return "image/x-xbitmap";
                case ".bmp": return "image/bmp";
                case ".mp3": return "audio/mpeg";
                case ".wav": return "audio/wav";
                case ".mpg": case ".mpeg": return "video/mpeg";
                case ".mov": case ".qt": return "video/quicktime";
                case ".avi": return "video/x-msvideo";
                default: return "application/octet-stream";
            }
        }
    }
}
