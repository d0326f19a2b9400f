// The strongly typed resources of nmMain (nmMain.Properties.Resources), which its files read and no file
// holds: the images of Properties/Resources.resx (blank placeholders), written as the designer writes them.
namespace nmMain.Properties {
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("nmMain.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static global::System.Drawing.Bitmap _1 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_1", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _10 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_10", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _11 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_11", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _12 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_12", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _14 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_14", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _15 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_15", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _16 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_16", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _17 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_17", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _18 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_18", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _19 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_19", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _2 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_2", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _20 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_20", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _21 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_21", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _22 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_22", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _23 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_23", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _24 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_24", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _25 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_25", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _26 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_26", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _27 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_27", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _28 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_28", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _29 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_29", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _3 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_3", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _30 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_30", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _31 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_31", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _32 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_32", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _33 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_33", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _34 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_34", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _35 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_35", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _36 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_36", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _37 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_37", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _38 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_38", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _39 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_39", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _4 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_4", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _40 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_40", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _41 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_41", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _42 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_42", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _43_v2 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_43_v2", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _43_v2_off {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_43_v2_off", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _44 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_44", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _46 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_46", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _48 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_48", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _49 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_49", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _5 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_5", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _50 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_50", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _51 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_51", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _52 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_52", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _53 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_53", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _54 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_54", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _55 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_55", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _56 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_56", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _57 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_57", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _6 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_6", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _7 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_7", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _8 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_8", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap _9 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_9", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap black_loop {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("black_loop", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap delete {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("delete", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap error {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("error", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap find_replace_black_24 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("find_replace_black_24", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ok {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ok", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap plm2 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("plm2", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap upload {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("upload", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap warning {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("warning", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap старт_параметрии_24_3 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("старт_параметрии_24_3", resourceCulture))); }
        }
    }
}
