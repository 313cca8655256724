/*
 * Declares callback delegate signatures and a two-value wizard enum; six of the eight delegates
 * take the sending object first, and three also take a Melvefen published-file record.
 */
namespace LorraRa {
    public delegate void SilentlyLogOutHandler(object source, System.EventArgs args);
    
    /// <summary>
    /// Username and password arrive as plain strings alongside the event arguments.
    /// </summary>
    public delegate void ValidateUserNameHandler(object source, System.EventArgs e, string username, string password, bool rememberuser, bool runonwindowstart, bool autologin);

    public enum WizardType { Content, Advert }

    public delegate void AddPublishHandler(object source);
    public delegate void EditPublishHandler(object source, Melvefen.Published.PublishedFile pf);
    public delegate void RemovePublishHandler(object source, Melvefen.Published.PublishedFile pf);
    /// <summary>
    /// Same shape as the edit and remove handlers, plus an extra SetPublished flag passed with the
    /// file.
    /// </summary>
    public delegate void UnPublishHandler(object source, Melvefen.Published.PublishedFile pf, bool SetPublished);
    /// <summary>
    /// Takes no arguments and returns nothing, so the target method must already hold whatever
    /// state it needs.
    /// </summary>
    public delegate void DelegatePublishNext();
    public delegate void CloseFormDelegate();
}
