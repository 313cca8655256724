namespace Melvefen
{
    public class URL
    {
        /// <summary>
        /// Turns %XX escapes back into their characters, e.g. "/www/My%20Page.htm" into "/www/My Page.htm".
        /// </summary>
        public string URLDecode(string url)
        {
            return System.Uri.UnescapeDataString(url);
        }
    }
}
