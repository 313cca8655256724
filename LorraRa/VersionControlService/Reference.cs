namespace LorraRa.VersionControlService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AppUtilityServiceSoap", Namespace="http://www.melvefen.com")]
    public partial class AppUtilityServiceWse : Microsoft.Web.Services3.WebServicesClientProtocol {
        
        public AppUtilityServiceWse() {
            this.Url = global::LorraRa.Properties.Settings.Default.LorraRa_VersionControlService_AppUtilityService;
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvefen.com/GetAppComponentVersion", RequestNamespace="http://www.melvefen.com", ResponseNamespace="http://www.melvefen.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationVersion GetAppComponentVersion(int componentId) {
            object[] results = this.Invoke("GetAppComponentVersion", new object[] {
                        componentId});
            return ((ApplicationVersion)(results[0]));
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.melvefen.com")]
    public partial class ApplicationVersion {
        
        public VersionNo VersionNo;
        
        public string Feature1;
        
        public string Feature2;
        
        public string Feature3;
        
        public string URL;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.melvefen.com")]
    public partial class VersionNo {
        
        public int Major;
        
        public int Minor;
        
        public int Revision;
    }
}
