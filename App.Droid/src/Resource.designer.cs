#pragma warning disable 1591

namespace App.Droid {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.1.0.11")]
    public partial class Resource {
        
        static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
        
        public partial class Style {
            
            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
        
        public partial class Styleable {
            
            private Styleable() {
            }
        }
        
        public partial class Xml {
            
            public const int image_share_filepaths = 2131820544;
            public const int standalone_badge = 2131820545;
            public const int standalone_badge_gravity_bottom_end = 2131820546;
            public const int standalone_badge_gravity_bottom_start = 2131820547;
            public const int standalone_badge_gravity_top_start = 2131820548;
            public const int standalone_badge_offset = 2131820549;
            public const int xamarin_essentials_fileprovider_file_paths = 2131820550;
            
            static Xml() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Xml() {
            }
        }
    }
}
#pragma warning restore 1591
