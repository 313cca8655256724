namespace Melvefen.WebServices.AccessPointService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AccessPointSoap", Namespace="http://www.melvefen.com")]
    public partial class AccessPointWse : Microsoft.Web.Services3.WebServicesClientProtocol {
        
        public AccessPointWse() {
            this.Url = global::Melvefen.WebServices.Properties.Settings.Default.Melvefen_WebServices_AccessPointService_AccessPoint;
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvefen.com/GetAPList", RequestNamespace="http://www.melvefen.com", ResponseNamespace="http://www.melvefen.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AccessPoint1[] GetAPList(long userId, System.Guid sessionId) {
            object[] results = this.Invoke("GetAPList", new object[] {
                        userId,
                        sessionId});
            return ((AccessPoint1[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvefen.com/SetAccessPointArrayUnavailable", RequestNamespace="http://www.melvefen.com", ResponseNamespace="http://www.melvefen.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetAccessPointArrayUnavailable(long[] accessPointIds, long userId, System.Guid sessionId) {
            this.Invoke("SetAccessPointArrayUnavailable", new object[] {
                        accessPointIds,
                        userId,
                        sessionId});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvefen.com/UnregisterClient", RequestNamespace="http://www.melvefen.com", ResponseNamespace="http://www.melvefen.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UnregisterClient(long accessPointId, long userId, System.Guid sessionId) {
            this.Invoke("UnregisterClient", new object[] {
                        accessPointId,
                        userId,
                        sessionId});
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="AccessPoint", Namespace="http://www.melvefen.com")]
    public partial class AccessPoint1 {
        
        public long ID;
        
        public string IPAddress;
        
        public int Port;
        
        public System.Guid SessionID;
    }
}
