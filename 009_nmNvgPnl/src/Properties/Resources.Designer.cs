namespace nmNvgPnl.Properties {
    /// <summary>
    ///   Trida pro rozliseni prostredku silne typovanych podle jmen atd.
    /// </summary>
    // Trida byla vygenerovana automaticky tridou StronglyTypedResourceBuilder
    // pomoci nastroje, jako je ResGen nebo Visual Studio.
    // Chcete-li pridat nebo odebrat clena, upravte soubor .ResX a pak znovu spustte vstupni nastroj ResGen
    // s argumentem /str, nebo znovu sestavte sadu Visual Studio.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Vraci tridu ResourceManager pouzitou touto tridou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("nmNvgPnl.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Potlaci vlastnost CurrentUICulture aktualniho vlakna pro vsechna
        ///   vyhledani prostredku pomoci teto silne typovane tridy prostredku.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap icon_3 {
            get {
                object obj = ResourceManager.GetObject("icon_3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap icon_3_lock {
            get {
                object obj = ResourceManager.GetObject("icon_3_lock", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap icon_3n {
            get {
                object obj = ResourceManager.GetObject("icon_3n", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap icon_3n_lock {
            get {
                object obj = ResourceManager.GetObject("icon_3n_lock", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        
        internal static System.Drawing.Bitmap icon_4 {
            get {
                object obj = ResourceManager.GetObject("icon_4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_4n {
            get {
                object obj = ResourceManager.GetObject("icon_4n", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_5 {
            get {
                object obj = ResourceManager.GetObject("icon_5", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_5n {
            get {
                object obj = ResourceManager.GetObject("icon_5n", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_6 {
            get {
                object obj = ResourceManager.GetObject("icon_6", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_6n {
            get {
                object obj = ResourceManager.GetObject("icon_6n", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_7 {
            get {
                object obj = ResourceManager.GetObject("icon_7", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_7n {
            get {
                object obj = ResourceManager.GetObject("icon_7n", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_8 {
            get {
                object obj = ResourceManager.GetObject("icon_8", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_8n {
            get {
                object obj = ResourceManager.GetObject("icon_8n", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_PS {
            get {
                object obj = ResourceManager.GetObject("icon_PS", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap status_anim {
            get {
                object obj = ResourceManager.GetObject("status_anim", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
