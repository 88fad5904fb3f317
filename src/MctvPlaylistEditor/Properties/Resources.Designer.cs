namespace MctvPlaylistEditor.Properties {
    
    
    /// <summary>
    ///  A strongly-typed resource class for resource lookups.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///  Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("MctvPlaylistEditor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///  Overrides the current thread's CurrentUICulture property for all
        ///  resource lookups using this strongly typed resource class.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        internal static System.Drawing.Bitmap aditeya {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("aditeya", resourceCulture))); }
        }
        internal static System.Drawing.Bitmap Default {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Default", resourceCulture))); }
        }
        internal static System.Drawing.Bitmap film {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("film", resourceCulture))); }
        }
        internal static System.Drawing.Bitmap film_go {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("film_go", resourceCulture))); }
        }
        internal static System.Drawing.Bitmap Green {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Green", resourceCulture))); }
        }
        internal static System.Drawing.Bitmap m3u {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("m3u", resourceCulture))); }
        }
        internal static System.Drawing.Bitmap recsrv {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("recsrv", resourceCulture))); }
        }
        internal static System.Drawing.Bitmap si {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("si", resourceCulture))); }
        }
        internal static System.Drawing.Bitmap xspflogo {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("xspflogo", resourceCulture))); }
        }
    }
}
