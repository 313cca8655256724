/*
 * Holds an image as a byte array so XmlSerializer can write it through the public data field.
 * Setting Image encodes the image through ImageConverter, and each read of Image decodes a new
 * Image from those bytes.
 */
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace Melvefen.Serialization
{
    /// <summary>
    /// Used for serializing Bitmaps. This is an internal class.
    /// </summary>
    public class BitmapWrapper
    {
        public byte[] data;

        public BitmapWrapper() { }
        public BitmapWrapper(Image image)
        {
            Image = image;
        }

        [XmlIgnore]
        public Image Image 
        { 
            get 
            { 
                // The stream stays open: the image reads from it for as long as it is used.
                MemoryStream stream = new MemoryStream(data);
                return Image.FromStream(stream);
            } 
            set 
            { 
                ImageConverter converter = new ImageConverter();
                data = converter.ConvertTo(value, typeof(byte[])) as byte[];
            } 
        }
    }
}
