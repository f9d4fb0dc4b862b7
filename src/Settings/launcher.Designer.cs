//------------------------------------------------------------------------------
// The user settings of the Launcher, in the form the Settings designer writes. Their values come
// from the userSettings section of Launcher.dll.config (src/App.config).
//------------------------------------------------------------------------------

namespace Launcher.Settings {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class launcher : global::System.Configuration.ApplicationSettingsBase {
        
        private static launcher defaultInstance = ((launcher)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new launcher())));
        
        public static launcher Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Directory {
            get {
                return ((string)(this["Directory"]));
            }
            set {
                this["Directory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("core.dat")]
        public string FileName {
            get {
                return ((string)(this["FileName"]));
            }
            set {
                this["FileName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseConnect {
            get {
                return ((bool)(this["UseConnect"]));
            }
            set {
                this["UseConnect"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseOldIcons {
            get {
                return ((bool)(this["UseOldIcons"]));
            }
            set {
                this["UseOldIcons"] = value;
            }
        }
    }
}
