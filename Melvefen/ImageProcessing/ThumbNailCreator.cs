using System;
using System.Drawing;
using System.IO;

namespace Melvefen.ImageProcessing
{
    /// <summary>
    /// Writes small copies of image files into ThumbnailDirectory.
    /// </summary>
    public class ThumbNailCreator
    {
        private const int MaxSize = 100;
        private string _thumbnailDirectory = "";

        public string ThumbnailDirectory
        {
            get { return _thumbnailDirectory; }
            set { _thumbnailDirectory = value; }
        }

        /// <summary>
        /// Returns the path of the new thumbnail, or "" when the file can't be read as an image.
        /// The thumbnail keeps the image's format and aspect ratio, at most 100 pixels a side.
        /// </summary>
        public string SaveImageAsThumbnail(string directory, string fileName, string extension)
        {
            try
            {
                using (Image image = Image.FromFile(Path.Combine(directory, fileName)))
                {
                    double scale = Math.Min(1.0, (double)MaxSize / Math.Max(image.Width, image.Height));
                    int width = Math.Max(1, (int)(image.Width * scale));
                    int height = Math.Max(1, (int)(image.Height * scale));
                    // Image.FromFile and Image.Save take the path as it is, so it uses this system's separator.
                    string thumbnail = Path.Combine(_thumbnailDirectory.Replace('\\', Path.DirectorySeparatorChar), Guid.NewGuid().ToString("N") + extension);
                    using (Image small = image.GetThumbnailImage(width, height, null, IntPtr.Zero))
                    {
                        small.Save(thumbnail, image.RawFormat);
                    }
                    return thumbnail;
                }
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
