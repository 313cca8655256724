namespace LorraRa {
    public delegate void SilentlyLogOutHandler(object source, System.EventArgs args);
    
    /// <summary>
    /// Username and password arrive as plain strings alongside the event arguments.
    /// </summary>
    public delegate void ValidateUserNameHandler(object source, System.EventArgs e, string username, string password, bool rememberuser, bool runonwindowstart, bool autologin);
}
