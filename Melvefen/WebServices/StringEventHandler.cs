namespace Melvefen.WebServices
{
    /// <summary>
    /// Event handler used to pass simple text messages between objects.
    /// </summary>
    /// <param name="sender">Event sender</param>
    /// <param name="args">Event arguments</param>
    public delegate void StringEventHandler(object sender, StringEventArgs args);
}
