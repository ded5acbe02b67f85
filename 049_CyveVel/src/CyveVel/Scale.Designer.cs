#pragma warning disable 1591

namespace CyveVel {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed partial class Scale : global::System.Configuration.ApplicationSettingsBase {
        
        private static Scale defaultInstance = ((Scale)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Scale())));
        
        public static Scale Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int OnlineCount {
            get {
                return ((int)(this["OnlineCount"]));
            }
            set {
                this["OnlineCount"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CheckLock {
            get {
                return ((bool)(this["CheckLock"]));
            }
            set {
                this["CheckLock"] = value;
            }
        }
    }
}

#pragma warning restore 1591
