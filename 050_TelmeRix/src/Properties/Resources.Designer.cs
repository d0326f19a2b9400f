namespace TelmeRix.Properties {

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("TelmeRix.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   The solver script template (lornetroRunAll.cmd).
        /// </summary>
        internal static string lornetroRunAll {
            get { return ResourceManager.GetString("lornetroRunAll", resourceCulture); }
        }

        /// <summary>
        ///   The post-processor script template (lornetroRunPost.cmd).
        /// </summary>
        internal static string lornetroRunPost {
            get { return ResourceManager.GetString("lornetroRunPost", resourceCulture); }
        }
    }
}
