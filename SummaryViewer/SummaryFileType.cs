/*
 * Declares eight file categories, numbered zero to seven in alphabetical order.
 */
namespace SummaryViewer
{
    public enum SummaryFileType
    {
        Advert = 0,
        Application = 1,
        Archive = 2,
        Audio = 3,
        Document = 4,
        Image = 5,
        Other = 6,
        Video = 7
    }
}
