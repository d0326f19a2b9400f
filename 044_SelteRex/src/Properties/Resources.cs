// The images of SelteRex's buttons: blank placeholders of the buttons' size, made once each.
using System.Drawing;

namespace SelteRex.Properties
{
    internal static class Resources
    {
        static Bitmap Blank(int size) { return new Bitmap(size, size); }

        static Bitmap _Fx_k;
        internal static Bitmap Fx_k { get { return _Fx_k ?? (_Fx_k = Blank(16)); } }
        static Bitmap _UncheckedParamsInvisible;
        internal static Bitmap UncheckedParamsInvisible { get { return _UncheckedParamsInvisible ?? (_UncheckedParamsInvisible = Blank(16)); } }
        static Bitmap _UncheckedParamsVisible;
        internal static Bitmap UncheckedParamsVisible { get { return _UncheckedParamsVisible ?? (_UncheckedParamsVisible = Blank(16)); } }
        static Bitmap _copy;
        internal static Bitmap copy { get { return _copy ?? (_copy = Blank(16)); } }
        static Bitmap _edit;
        internal static Bitmap edit { get { return _edit ?? (_edit = Blank(16)); } }
        static Bitmap _formula;
        internal static Bitmap formula { get { return _formula ?? (_formula = Blank(16)); } }
        static Bitmap _formula2;
        internal static Bitmap formula2 { get { return _formula2 ?? (_formula2 = Blank(16)); } }
        static Bitmap _open;
        internal static Bitmap open { get { return _open ?? (_open = Blank(16)); } }
        static Bitmap _paste;
        internal static Bitmap paste { get { return _paste ?? (_paste = Blank(16)); } }
        static Bitmap _redo24;
        internal static Bitmap redo24 { get { return _redo24 ?? (_redo24 = Blank(24)); } }
        static Bitmap _redo24disabled;
        internal static Bitmap redo24disabled { get { return _redo24disabled ?? (_redo24disabled = Blank(24)); } }
        static Bitmap _refresh;
        internal static Bitmap refresh { get { return _refresh ?? (_refresh = Blank(16)); } }
        static Bitmap _settings_appr;
        internal static Bitmap settings_appr { get { return _settings_appr ?? (_settings_appr = Blank(16)); } }
        static Bitmap _tmp;
        internal static Bitmap tmp { get { return _tmp ?? (_tmp = Blank(16)); } }
        static Bitmap _undo24;
        internal static Bitmap undo24 { get { return _undo24 ?? (_undo24 = Blank(24)); } }
        static Bitmap _undo24disabled;
        internal static Bitmap undo24disabled { get { return _undo24disabled ?? (_undo24disabled = Blank(24)); } }
    }
}
