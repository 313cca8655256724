namespace CyleRia.WSInformation {
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void PopulateProfileCompletedEventHandler(object sender, PopulateProfileCompletedEventArgs e);
}
