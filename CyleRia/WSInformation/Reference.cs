namespace CyleRia.WSInformation {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ProfileInformationServiceSoap", Namespace="http://www.melvefen.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(tInt64BaseType))]
    public class ProfileInformationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback PopulateProfileOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;

		public ProfileInformationService()
        {
			this.Url = CyleRia.Properties.Settings.Default.CyleRia_WSInformation_ProfileInformationService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event PopulateProfileCompletedEventHandler PopulateProfileCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvefen.com/PopulateProfile", RequestNamespace="http://www.melvefen.com", ResponseNamespace="http://www.melvefen.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProfileInfo PopulateProfile(int Reference)
        {
            object[] results;
            results = this.Invoke("PopulateProfile", new object[] {
                        Reference});
            return ((ProfileInfo)(results[0]));
        }
        
        public void PopulateProfileAsync(int Reference)
        {
            this.PopulateProfileAsync(Reference, null);
        }
        
        public void PopulateProfileAsync(int Reference, object userState)
        {
            if ((this.PopulateProfileOperationCompleted == null)) {
                this.PopulateProfileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPopulateProfileOperationCompleted);
            }
            this.InvokeAsync("PopulateProfile", new object[] {
                        Reference}, this.PopulateProfileOperationCompleted, userState);
        }
        
        private void OnPopulateProfileOperationCompleted(object arg) {
            if ((this.PopulateProfileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PopulateProfileCompleted(this, new PopulateProfileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.melvefen.com")]
    public class ProfileInfo {
        
        private string internalIPAddressField;
        
        private int internalIPPortField;
        
        private string externalIPAddressField;
        
        private int externalIPPortField;
        
        private AccessPoint[] accesspointsField;
        
        private System.DateTime populationDateField;
        
        private ProfileRef profileRefField;

        public string InternalIPAddress {
            get {
                return this.internalIPAddressField;
            }
            set {
                this.internalIPAddressField = value;
            }
        }
        
        public int InternalIPPort {
            get {
                return this.internalIPPortField;
            }
            set {
                this.internalIPPortField = value;
            }
        }
        
        public string ExternalIPAddress {
            get {
                return this.externalIPAddressField;
            }
            set {
                this.externalIPAddressField = value;
            }
        }
        
        public int ExternalIPPort {
            get {
                return this.externalIPPortField;
            }
            set {
                this.externalIPPortField = value;
            }
        }
        
        public AccessPoint[] Accesspoints {
            get {
                return this.accesspointsField;
            }
            set {
                this.accesspointsField = value;
            }
        }
        
        public System.DateTime PopulationDate {
            get {
                return this.populationDateField;
            }
            set {
                this.populationDateField = value;
            }
        }
        
        public ProfileRef ProfileRef {
            get {
                return this.profileRefField;
            }
            set {
                this.profileRefField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.melvefen.com")]
    public class AccessPoint {
        
        private AccessPointRef accesspointrefField;
        
        private string iPaddressField;
        
        private int iPportField;

        public AccessPointRef Accesspointref {
            get {
                return this.accesspointrefField;
            }
            set {
                this.accesspointrefField = value;
            }
        }
        
        public string IPaddress {
            get {
                return this.iPaddressField;
            }
            set {
                this.iPaddressField = value;
            }
        }
        
        public int IPport {
            get {
                return this.iPportField;
            }
            set {
                this.iPportField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProfileRef))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AccessPointRef))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.melvefen.com")]
    public class tInt64BaseType {
        
        private long valueField;

        public long Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.melvefen.com")]
    public class AccessPointRef : tInt64BaseType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.melvefen.com")]
    public class ProfileRef : tInt64BaseType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PopulateProfileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal PopulateProfileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public ProfileInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ProfileInfo)(this.results[0]));
            }
        }
    }
}
