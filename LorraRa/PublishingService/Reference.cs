namespace LorraRa.PublishingService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PublishingServiceSoap", Namespace="http://www.melvefen.com")]
    public partial class PublishingServiceWse : Microsoft.Web.Services3.WebServicesClientProtocol {
        
        private System.Threading.SendOrPostCallback PublishContentOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateContentOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteContentOperationCompleted;
        
        public PublishingServiceWse() {
            this.Url = global::LorraRa.Properties.Settings.Default.LorraRa_PublishingService_PublishingService;
        }
        
        public event PublishContentCompletedEventHandler PublishContentCompleted;
        
        public event UpdateContentCompletedEventHandler UpdateContentCompleted;
        
        public event DeleteContentCompletedEventHandler DeleteContentCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvefen.com/PublishContent", RequestNamespace="http://www.melvefen.com", ResponseNamespace="http://www.melvefen.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long PublishContent(long userId, System.Guid sessionId, Content content) {
            object[] results = this.Invoke("PublishContent", new object[] {
                        userId,
                        sessionId,
                        content});
            return ((long)(results[0]));
        }
        
        public void PublishContentAsync(long userId, System.Guid sessionId, Content content, object userState) {
            if ((this.PublishContentOperationCompleted == null)) {
                this.PublishContentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPublishContentOperationCompleted);
            }
            this.InvokeAsync("PublishContent", new object[] {
                        userId,
                        sessionId,
                        content}, this.PublishContentOperationCompleted, userState);
        }
        
        private void OnPublishContentOperationCompleted(object arg) {
            if ((this.PublishContentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PublishContentCompleted(this, new PublishContentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvefen.com/UpdateContent", RequestNamespace="http://www.melvefen.com", ResponseNamespace="http://www.melvefen.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long UpdateContent(long userId, System.Guid sessionId, Content content) {
            object[] results = this.Invoke("UpdateContent", new object[] {
                        userId,
                        sessionId,
                        content});
            return ((long)(results[0]));
        }
        
        public void UpdateContentAsync(long userId, System.Guid sessionId, Content content, object userState) {
            if ((this.UpdateContentOperationCompleted == null)) {
                this.UpdateContentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateContentOperationCompleted);
            }
            this.InvokeAsync("UpdateContent", new object[] {
                        userId,
                        sessionId,
                        content}, this.UpdateContentOperationCompleted, userState);
        }
        
        private void OnUpdateContentOperationCompleted(object arg) {
            if ((this.UpdateContentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateContentCompleted(this, new UpdateContentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvefen.com/DeleteContent", RequestNamespace="http://www.melvefen.com", ResponseNamespace="http://www.melvefen.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long DeleteContent(long userId, System.Guid sessionId, long webReference) {
            object[] results = this.Invoke("DeleteContent", new object[] {
                        userId,
                        sessionId,
                        webReference});
            return ((long)(results[0]));
        }
        
        public void DeleteContentAsync(long userId, System.Guid sessionId, long webReference, object userState) {
            if ((this.DeleteContentOperationCompleted == null)) {
                this.DeleteContentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteContentOperationCompleted);
            }
            this.InvokeAsync("DeleteContent", new object[] {
                        userId,
                        sessionId,
                        webReference}, this.DeleteContentOperationCompleted, userState);
        }
        
        private void OnDeleteContentOperationCompleted(object arg) {
            if ((this.DeleteContentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteContentCompleted(this, new DeleteContentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvefen.com/GetUserContent", RequestNamespace="http://www.melvefen.com", ResponseNamespace="http://www.melvefen.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Content[] GetUserContent(long userId, System.Guid sessionId) {
            object[] results = this.Invoke("GetUserContent", new object[] {
                        userId,
                        sessionId});
            return ((Content[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvefen.com/GetContentTypes", RequestNamespace="http://www.melvefen.com", ResponseNamespace="http://www.melvefen.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ContentType[] GetContentTypes() {
            object[] results = this.Invoke("GetContentTypes", new object[0]);
            return ((ContentType[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvefen.com/GetContentRatings", RequestNamespace="http://www.melvefen.com", ResponseNamespace="http://www.melvefen.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ContentRating[] GetContentRatings() {
            object[] results = this.Invoke("GetContentRatings", new object[0]);
            return ((ContentRating[])(results[0]));
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.melvefen.com")]
    public partial class Content {
        
        public long WebReference;
        
        public System.Guid UniqueID;
        
        public long UserID;
        
        public string Username;
        
        public System.Guid LocationID;
        
        public string Type;
        
        public string Title;
        
        public string Headline;
        
        public string Description;
        
        public string[] Tags;
        
        public ContentType ContentType;
        
        public ContentRating ContentRating;
        
        public string Filename;
        
        public string FileExtension;
        
        public long FileSize;
        
        public System.DateTime CreateDate;
        
        public System.DateTime ExpiryDate;
        
        public bool Published;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.melvefen.com")]
    public partial class ContentType {
        
        public byte ID;
        
        public string Description;
        
        public string Type;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.melvefen.com")]
    public partial class ContentRating {
        
        public byte ID;
        
        public string Description;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void PublishContentCompletedEventHandler(object sender, PublishContentCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PublishContentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal PublishContentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public long Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((long)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void UpdateContentCompletedEventHandler(object sender, UpdateContentCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class UpdateContentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal UpdateContentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public long Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((long)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void DeleteContentCompletedEventHandler(object sender, DeleteContentCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DeleteContentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal DeleteContentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public long Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((long)(this.results[0]));
            }
        }
    }
}
