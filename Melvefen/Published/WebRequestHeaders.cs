/*
 * Lists content kinds such as text, Office documents, images, audio and video; TextHtml is an
 * alias of Default, both value 0, so TextPlain is 1 and each later member counts up by one.
 */
namespace Melvefen.Published
{
    public enum WebRequestHeaders
    {
        Default,
        TextHtml = Default,
        TextPlain,
        TextRichText,
        TextEnriched,
        TextCSS,
        ApplicationMSWord,
        ApplicationMSExcel,
        ApplicationMSWorks,
        ApplicationMSPowerpoint,
        WindowsExecutable,
        PKZipArchive,
        ImageGif,
        ImageJPeg,
        ImagePNG,
        ImageTIFF,
        ImageXXBitmap,
        ImageBitmap,
        ApplicationOctetStream,
        MPegAudio3,
        MPegVideo,
        MPegVideo2,
        Quicktime,
        MicrosoftVideo

    }


}
