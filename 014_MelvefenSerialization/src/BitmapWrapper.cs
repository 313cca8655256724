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
                MemoryStream stream = new MemoryStream(data);
                Image image = Image.FromStream(stream);
                stream.Close();

                return image; 
            } 
            set 
            { 
                ImageConverter converter = new ImageConverter();
                data = converter.ConvertTo(value, typeof(byte[])) as byte[];
            } 
        }
    }
}
