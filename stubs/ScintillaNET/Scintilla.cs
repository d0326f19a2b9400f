// Stand-in for ScintillaNET's Scintilla editor: a plain multi-line text box. Styles, margins,
// markers, lexer, keywords and folding are kept as settings and not drawn; the text, undo and redo
// work as in a text box. Only the members that the callers use.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ScintillaNET
{
    public enum Lexer { Null, Python }

    public enum MarginType { Number, Symbol }

    public enum MarkerSymbol { BoxPlus, BoxMinus, BoxPlusConnected, BoxMinusConnected, TCorner, LCorner, VLine }

    [System.Flags]
    public enum AutomaticFold { None = 0, Show = 1, Click = 2, Change = 4 }

    public enum WhitespaceMode { Invisible, VisibleAlways }

    public class Style
    {
        public const int Default = 32;
        public const int LineNumber = 33;

        public static class Python
        {
            public const int Default = 0, CommentLine = 1, Number = 2, String = 3, Character = 4, Word = 5, Triple = 6,
                TripleDouble = 7, ClassName = 8, DefName = 9, Operator = 10, CommentBlock = 12, StringEol = 13, Word2 = 14, Decorator = 15;
        }

        public string Font { get; set; }
        public int Size { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool FillLine { get; set; }
    }

    public class Margin
    {
        public int Width { get; set; }
        public MarginType Type { get; set; }
        public uint Mask { get; set; }
        public bool Sensitive { get; set; }
    }

    public class Marker
    {
        public const uint MaskFolders = 0xFE000000;
        public const int FolderEnd = 25, FolderOpenMid = 26, FolderMidTail = 27, FolderTail = 28, FolderSub = 29, Folder = 30, FolderOpen = 31;

        public MarkerSymbol Symbol { get; set; }
        public Color ForeColor { get; private set; }
        public Color BackColor { get; private set; }
        public void SetForeColor(Color color) { ForeColor = color; }
        public void SetBackColor(Color color) { BackColor = color; }
    }

    /// <summary>Items made on first use, one per index.</summary>
    public class ItemCollection<T> where T : new()
    {
        private readonly Dictionary<int, T> _items = new Dictionary<int, T>();
        public T this[int index] { get { T t; if (!_items.TryGetValue(index, out t)) _items[index] = t = new T(); return t; } }
    }

    public class Scintilla : TextBox
    {
        private readonly Stack<string> _undo = new Stack<string>();
        private readonly Stack<string> _redo = new Stack<string>();
        private string _last = "";
        private bool _restoring;

        public Scintilla()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Both;
            WordWrap = false;
            AcceptsTab = true;
            Font = new Font(FontFamily.GenericMonospace, 9f);
        }

        public ItemCollection<Style> Styles { get; } = new ItemCollection<Style>();
        public ItemCollection<Margin> Margins { get; } = new ItemCollection<Margin>();
        public ItemCollection<Marker> Markers { get; } = new ItemCollection<Marker>();
        public Lexer Lexer { get; set; }
        public AutomaticFold AutomaticFold { get; set; }
        public WhitespaceMode ViewWhitespace { get; set; }
        public bool UseTabs { get; set; }

        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();
        private readonly Dictionary<int, string> _keywords = new Dictionary<int, string>();

        public void SetProperty(string name, string value) { _properties[name] = value; }
        public void SetKeywords(int set, string keywords) { _keywords[set] = keywords; }
        public void SetWhitespaceForeColor(bool use, Color color) { }
        public void StyleResetDefault() { }
        public void StyleClearAll() { }

        protected override void OnTextChanged(System.EventArgs e)
        {
            if (!_restoring && Text != _last)
            {
                _undo.Push(_last);
                _redo.Clear();
            }
            _last = Text;
            base.OnTextChanged(e);
        }

        public new bool CanUndo { get { return _undo.Count > 0; } }
        public bool CanRedo { get { return _redo.Count > 0; } }

        public new void Undo()
        {
            if (_undo.Count == 0) return;
            _redo.Push(Text);
            Restore(_undo.Pop());
        }

        public void Redo()
        {
            if (_redo.Count == 0) return;
            _undo.Push(Text);
            Restore(_redo.Pop());
        }

        public void EmptyUndoBuffer()
        {
            _undo.Clear();
            _redo.Clear();
            _last = Text;
        }

        private void Restore(string text)
        {
            _restoring = true;
            try { Text = text; _last = text; }
            finally { _restoring = false; }
        }
    }
}
