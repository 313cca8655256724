namespace LorraRa.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute(".localhost:3004/")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string URLPath {
            get {
                return ((string)(this["URLPath"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("LIVE")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Environment {
            get {
                return ((string)(this["Environment"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:3003/Help.htm")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string HelpURL {
            get {
                return ((string)(this["HelpURL"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:3003/ForgottenPassword.htm")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ForgottenPassWordURL {
            get {
                return ((string)(this["ForgottenPassWordURL"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:3003/NewAccount.htm")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string NewAccountURL {
            get {
                return ((string)(this["NewAccountURL"]));
            }
        }
        
        [global::System.Configuration.SpecialSetting(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:3003/MelvefenAuthenticationService/MelvefenServiceAuthentication.asmx")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string LorraRa_AuthorisationService_MelvefenServiceAuthentication {
            get {
                return ((string)(this["LorraRa_AuthorisationService_MelvefenServiceAuthentication"]));
            }
        }
        
        [global::System.Configuration.SpecialSetting(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:3003/MelvefenUtilityService/AppUtilityService.asmx")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string LorraRa_VersionControlService_AppUtilityService {
            get {
                return ((string)(this["LorraRa_VersionControlService_AppUtilityService"]));
            }
        }
        
        [global::System.Configuration.SpecialSetting(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:3003/MelvefenPublishingService/PublishingService.asmx")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string LorraRa_PublishingService_PublishingService {
            get {
                return ((string)(this["LorraRa_PublishingService_PublishingService"]));
            }
        }
    }
}
