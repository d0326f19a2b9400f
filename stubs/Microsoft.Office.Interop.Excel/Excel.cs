// Stand-in for Microsoft.Office.Interop.Excel, the interop of Excel (a host reached through COM); not
// the spreadsheet program. Only the members that the callers use. A workbook is this stand-in's own
// text file:
//   [<sheet name>]                      starts a sheet
//   <cell> = <number or text>           a value, e.g.  A1 = 2
//   <cell> = =<formula>                 a formula of cells (A1, Sheet2!B3) and numbers, e.g.  C1 = =A1*B1+1
//   macro <name>: <cell> = <formula>    a macro; running it stores the formula's value in the cell
//   name <name> = <sheet>!<cell>          a named cell
// Reading Value2 of a formula cell computes it from the current cells. Cell formats (fill colour, borders, bold)
// are kept in memory only; the file holds the values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Vbe.Interop;

namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        bool Visible { get; set; }
        bool DisplayAlerts { get; set; }
        string StartupPath { get; }
        AddIns AddIns { get; }
        Workbooks Workbooks { get; }
        object Run(object Macro, object Arg1, object Arg2, object Arg3, object Arg4, object Arg5, object Arg6, object Arg7, object Arg8, object Arg9, object Arg10,
            object Arg11, object Arg12, object Arg13, object Arg14, object Arg15, object Arg16, object Arg17, object Arg18, object Arg19, object Arg20,
            object Arg21, object Arg22, object Arg23, object Arg24, object Arg25, object Arg26, object Arg27, object Arg28, object Arg29, object Arg30);
        void Quit();
    }

    public class ApplicationClass : Application
    {
        internal readonly List<Workbook> Open = new List<Workbook>();
        internal readonly List<VBProject> Projects = new List<VBProject>();
        internal readonly VBE Vbe;

        public ApplicationClass()
        {
            Vbe = new VBE(new VBProjects(Projects));
            Workbooks = new Workbooks(this);
            AddIns = new AddIns(this);
        }

        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }
        /// <summary>The add-in folder: XLSTART beside this assembly.</summary>
        public string StartupPath { get { return Path.Combine(Path.GetDirectoryName(typeof(ApplicationClass).Assembly.Location), "XLSTART"); } }
        public AddIns AddIns { get; }
        public Workbooks Workbooks { get; }

        /// <summary>Runs "'book'!macro" (or "macro" of the active workbook).</summary>
        public object Run(object Macro, object Arg1, object Arg2, object Arg3, object Arg4, object Arg5, object Arg6, object Arg7, object Arg8, object Arg9, object Arg10,
            object Arg11, object Arg12, object Arg13, object Arg14, object Arg15, object Arg16, object Arg17, object Arg18, object Arg19, object Arg20,
            object Arg21, object Arg22, object Arg23, object Arg24, object Arg25, object Arg26, object Arg27, object Arg28, object Arg29, object Arg30)
        {
            string name = Convert.ToString(Macro);
            Workbook book = ActiveWorkbook;
            int bang = name.LastIndexOf('!');
            if (bang >= 0)
            {
                string file = name.Substring(0, bang).Trim('\'');
                book = Open.FirstOrDefault(b => string.Equals(Path.GetFileName(b.FullName), file, StringComparison.OrdinalIgnoreCase));
                name = name.Substring(bang + 1);
            }
            if (book == null) throw new ArgumentException("Cannot run the macro '" + Macro + "'.");
            book.RunMacro(name);
            return null;
        }

        internal Workbook ActiveWorkbook;

        public void Quit() { Open.Clear(); Projects.Clear(); }
    }

    public class Workbooks
    {
        readonly ApplicationClass _app;
        internal Workbooks(ApplicationClass app) { _app = app; }

        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null, object WriteResPassword = null,
            object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null, object Editable = null, object Notify = null, object Converter = null,
            object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            var book = new Workbook(_app, Path.GetFullPath(Filename));
            _app.Open.Add(book);
            _app.Projects.Add(book.VBProject);
            _app.ActiveWorkbook = book;
            return book;
        }

        /// <summary>A new workbook of one empty sheet, Sheet1.</summary>
        public Workbook Add(object Template)
        {
            var book = new Workbook(_app);
            _app.Open.Add(book);
            _app.Projects.Add(book.VBProject);
            _app.ActiveWorkbook = book;
            return book;
        }
    }

    public class AddIns
    {
        readonly ApplicationClass _app;
        readonly List<AddIn> _list = new List<AddIn>();
        internal AddIns(ApplicationClass app) { _app = app; }
        public int Count { get { return _list.Count; } }
        /// <summary>1-based, as in Excel.</summary>
        public AddIn this[object Index] { get { return _list[Convert.ToInt32(Index) - 1]; } }
        public AddIn Add(string Filename, object CopyFile)
        {
            if (!File.Exists(Filename)) throw new FileNotFoundException("Add-in not found", Filename);
            var a = new AddIn(Path.GetFileName(Filename)) { FullName = Path.GetFullPath(Filename) };
            _list.Add(a);
            return a;
        }
    }

    public class AddIn
    {
        internal AddIn(string name) { Name = name; }
        public string Name { get; }
        public bool Installed { get; set; }
        public string FullName { get; internal set; }
    }

    public interface _Workbook
    {
        void Close(object SaveChanges, object Filename, object RouteWorkbook);
    }

    /// <summary>A named cell of the workbook.</summary>
    public interface Name
    {
        string Name { get; }
        Range RefersToRange { get; }
    }

    class NameClass : Name
    {
        internal NameClass(string name, Range refersTo) { _name = name; RefersToRange = refersTo; }
        readonly string _name;
        string Name.Name { get { return _name; } }
        public Range RefersToRange { get; }
    }

    public class Names : IEnumerable<Name>
    {
        internal readonly List<Name> List = new List<Name>();
        public int Count { get { return List.Count; } }
        public IEnumerator<Name> GetEnumerator() { return List.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return List.GetEnumerator(); }
    }

    public class Workbook : _Workbook
    {
        readonly ApplicationClass _app;
        internal readonly Dictionary<string, Worksheet> SheetsByName = new Dictionary<string, Worksheet>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, KeyValuePair<string, string>> _macros = new Dictionary<string, KeyValuePair<string, string>>(StringComparer.OrdinalIgnoreCase);
        readonly List<string> _order = new List<string>();

        internal Workbook(ApplicationClass app, string path)
        {
            _app = app;
            FullName = path;
            VBProject = new VBProject(app.Vbe);
            Worksheet sheet = null;
            var names = new List<KeyValuePair<string, string>>();
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.StartsWith("[") && line.EndsWith("]")) { sheet = AddSheet(line.Substring(1, line.Length - 2)); continue; }
                int eq = line.IndexOf('=');
                string left = line.Substring(0, eq).Trim(), right = line.Substring(eq + 1).Trim();
                if (left.StartsWith("name "))
                {
                    names.Add(new KeyValuePair<string, string>(left.Substring(5).Trim(), right));
                    continue;
                }
                if (left.StartsWith("macro "))
                {
                    int colon = left.IndexOf(':');
                    _macros[left.Substring(6, colon - 6).Trim()] = new KeyValuePair<string, string>(left.Substring(colon + 1).Trim(), right);
                }
                else (sheet ?? AddSheet("Sheet1")).CellText[left.ToUpperInvariant()] = right;
            }
            Worksheets = new Sheets(this);
            foreach (var n in names)
            {
                int bang = n.Value.IndexOf('!');
                Worksheet s = bang < 0 ? SheetAt(1) : SheetsByName[n.Value.Substring(0, bang)];
                Names.List.Add(new NameClass(n.Key, s.Range[n.Value.Substring(bang + 1)]));
            }
            VBProject.VBComponents.AddModule("Module1", _macros.Keys);
        }

        internal Workbook(ApplicationClass app)
        {
            _app = app;
            FullName = "Book1";
            VBProject = new VBProject(app.Vbe);
            AddSheet("Sheet1");
            Worksheets = new Sheets(this);
        }

        Worksheet AddSheet(string name)
        {
            var s = new Worksheet(this, name);
            SheetsByName[name] = s;
            _order.Add(name);
            return s;
        }

        internal Worksheet SheetAt(int i) { return SheetsByName[_order[i - 1]]; }
        internal int SheetCount { get { return _order.Count; } }

        public string FullName { get; }
        public Sheets Worksheets { get; }
        public Names Names { get; } = new Names();
        public Application Application { get { return _app; } }
        public VBProject VBProject { get; }
        public void Activate() { _app.ActiveWorkbook = this; }

        /// <summary>Saves the workbook (cells, macros, names) back into its file when SaveChanges is true.</summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            if (SaveChanges is bool && (bool)SaveChanges) File.WriteAllLines(FullName, FileLines());
            _app.Open.Remove(this);
            _app.Projects.Remove(VBProject);
        }

        /// <summary>Writes the workbook (cells, macros, names) into Filename, in the workbook file format.</summary>
        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended,
            object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage,
            object TextVisualLayout, object Local)
        {
            File.WriteAllLines(Convert.ToString(Filename), FileLines());
        }

        /// <summary>The workbook file: its sheets with their cells, its macros and its named cells.</summary>
        List<string> FileLines()
        {
            var lines = new List<string>();
            foreach (string n in _order)
            {
                lines.Add("[" + n + "]");
                lines.AddRange(SheetsByName[n].CellText.Select(c => c.Key + " = " + c.Value));
            }
            lines.AddRange(_macros.Select(m => "macro " + m.Key + ": " + m.Value.Key + " = " + m.Value.Value));
            lines.AddRange(Names.Select(n => "name " + n.Name + " = " + n.RefersToRange.Worksheet.Name + "!" + n.RefersToRange.Address.Replace("$", "")));
            return lines;
        }

        internal void RunMacro(string name)
        {
            KeyValuePair<string, string> m;
            if (!_macros.TryGetValue(name, out m)) throw new ArgumentException("Macro not found: " + name);
            Worksheet sheet = SheetAt(1);
            string cell = m.Key;
            int bang = cell.IndexOf('!');
            if (bang >= 0) { sheet = SheetsByName[cell.Substring(0, bang)]; cell = cell.Substring(bang + 1); }
            sheet.CellText[cell.ToUpperInvariant()] = Convert.ToString(sheet.Eval(m.Value, new HashSet<string>()), CultureInfo.InvariantCulture);
        }
    }

    public class Sheets
    {
        readonly Workbook _book;
        internal Sheets(Workbook book) { _book = book; }
        public int Count { get { return _book.SheetCount; } }
        /// <summary>By name, or by 1-based number.</summary>
        public dynamic this[object Index]
        {
            get { return Index is int ? _book.SheetAt((int)Index) : _book.SheetsByName[Convert.ToString(Index)]; }
        }
    }

    public class Worksheet
    {
        internal readonly Workbook Book;
        internal readonly Dictionary<string, string> CellText = new Dictionary<string, string>();
        internal readonly Dictionary<string, object> Formats = new Dictionary<string, object>();
        internal Worksheet(Workbook book, string name) { Book = book; Name = name; Range = new RangeIndexer(this); }
        public string Name { get; }
        public void Activate() { Book.Activate(); }
        /// <summary>All cells of the sheet; Cells[row, column] is one cell (1-based).</summary>
        public Range Cells { get { return new Range(this, 1, 1, 1048576, 16384); } }
        /// <summary>Range["A1"], Range["A1:B2"] (a field, so that get_Range below, the interop's other
        /// form of the same indexed property, can stand beside it).</summary>
        public readonly RangeIndexer Range;
        public Range get_Range(object Cell1, object Cell2 = null) { return Range[Cell1, Cell2]; }

        public class RangeIndexer
        {
            readonly Worksheet _sheet;
            internal RangeIndexer(Worksheet sheet) { _sheet = sheet; }
            public Range this[object Cell1, object Cell2 = null]
            {
                get
                {
                    string a = Convert.ToString(Cell1).Replace("$", "");
                    if (Cell2 != null && !(Cell2 is System.Reflection.Missing)) a += ":" + Convert.ToString(Cell2).Replace("$", "");
                    string[] ends = a.Split(':');
                    int r1, c1, r2, c2;
                    Excel.Parse(ends[0], out r1, out c1);
                    if (ends.Length > 1) Excel.Parse(ends[1], out r2, out c2); else { r2 = r1; c2 = c1; }
                    return new Range(_sheet, r1, c1, r2 - r1 + 1, c2 - c1 + 1);
                }
            }
        }

        /// <summary>The value of a cell: a number, a text, or its formula computed.</summary>
        internal object Value(string cell, HashSet<string> path)
        {
            string v;
            if (!CellText.TryGetValue(cell, out v) || v.Length == 0) return null;
            if (v.StartsWith("=")) return Eval(v.Substring(1), path);
            double d;
            return double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (object)d : v;
        }

        internal double Eval(string formula, HashSet<string> path)
        {
            return StandIn.Formula.Eval(formula, n =>
            {
                Worksheet s = this;
                string cell = n.Replace("$", "").ToUpperInvariant();
                int bang = cell.IndexOf('!');
                if (bang >= 0) { s = Book.SheetsByName[n.Substring(0, bang).Trim('\'')]; cell = cell.Substring(bang + 1); }
                string key = s.Name + "!" + cell;
                if (!path.Add(key)) throw new InvalidOperationException("Circular reference at " + key);
                object v = s.Value(cell, path);
                path.Remove(key);
                return v == null ? 0 : Convert.ToDouble(v, CultureInfo.InvariantCulture);
            });
        }
    }

    public class Range
    {
        readonly Worksheet _sheet;
        readonly int _row, _col, _rows, _cols;
        internal Range(Worksheet sheet, int row, int col, int rows, int cols)
        { _sheet = sheet; _row = row; _col = col; _rows = rows; _cols = cols; Resize = new ResizeIndexer(this); }

        public Worksheet Worksheet { get { return _sheet; } }
        /// <summary>The absolute address, "$A$1" or "$A$1:$B$2".</summary>
        public string Address
        {
            get
            {
                string a = "$" + Excel.Name(_row, _col).Insert(Excel.Name(_row, _col).IndexOfAny("0123456789".ToCharArray()), "$");
                if (_rows == 1 && _cols == 1) return a;
                string b = Excel.Name(_row + _rows - 1, _col + _cols - 1);
                return a + ":$" + b.Insert(b.IndexOfAny("0123456789".ToCharArray()), "$");
            }
        }
        public Range Cells { get { return this; } }
        public int Count { get { return _rows * _cols; } }
        /// <summary>Whether the top left cell holds a formula.</summary>
        public dynamic HasFormula
        {
            get { string v; return _sheet.CellText.TryGetValue(Excel.Name(_row, _col), out v) && v.StartsWith("="); }
        }
        public object Select() { _sheet.Activate(); return true; }

        /// <summary>Resize[rows, columns] from the top left cell.</summary>
        public ResizeIndexer Resize { get; }

        /// <summary>The cell at RowIndex, ColumnIndex (1-based) counted from the top left cell.</summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get { return new Range(_sheet, _row + Convert.ToInt32(RowIndex) - 1, _col + Convert.ToInt32(ColumnIndex) - 1, 1, 1); }
        }

        public Interior Interior { get { return new Interior(this); } }
        public Borders Borders { get { return new Borders(this, null); } }
        public Font Font { get { return new Font(this); } }

        /// <summary>A format of the top left cell (null when unset); setting it formats every cell.</summary>
        internal object GetFormat(string name)
        {
            object v;
            return _sheet.Formats.TryGetValue(Excel.Name(_row, _col) + "|" + name, out v) ? v : null;
        }

        internal void SetFormat(string name, object value)
        {
            for (int r = 0; r < _rows; r++)
                for (int c = 0; c < _cols; c++)
                    _sheet.Formats[Excel.Name(_row + r, _col + c) + "|" + name] = value;
        }

        public class ResizeIndexer
        {
            readonly Range _r;
            internal ResizeIndexer(Range r) { _r = r; }
            public Range this[object RowSize, object ColumnSize]
            {
                get { return new Range(_r._sheet, _r._row, _r._col, Convert.ToInt32(RowSize), Convert.ToInt32(ColumnSize)); }
            }
        }

        /// <summary>One cell: its value; several: a 1-based object[,]. Setting takes a value or an array.</summary>
        public object Value2
        {
            get
            {
                if (_rows == 1 && _cols == 1) return _sheet.Value(Excel.Name(_row, _col), new HashSet<string>());
                var a = (object[,])Array.CreateInstance(typeof(object), new[] { _rows, _cols }, new[] { 1, 1 });
                for (int r = 0; r < _rows; r++)
                    for (int c = 0; c < _cols; c++)
                        a[r + 1, c + 1] = _sheet.Value(Excel.Name(_row + r, _col + c), new HashSet<string>());
                return a;
            }
            set
            {
                var a = value as object[,];
                for (int r = 0; r < _rows; r++)
                    for (int c = 0; c < _cols; c++)
                    {
                        object v = a == null ? value : a[a.GetLowerBound(0) + r, a.GetLowerBound(1) + c];
                        _sheet.CellText[Excel.Name(_row + r, _col + c)] = v == null ? "" : Convert.ToString(v, CultureInfo.InvariantCulture);
                    }
            }
        }
    }

    public class Interior
    {
        readonly Range _r;
        internal Interior(Range r) { _r = r; }
        public object ColorIndex { get { return _r.GetFormat("Interior.ColorIndex"); } set { _r.SetFormat("Interior.ColorIndex", value); } }
    }

    public class Font
    {
        readonly Range _r;
        internal Font(Range r) { _r = r; }
        public object Bold { get { return _r.GetFormat("Font.Bold"); } set { _r.SetFormat("Font.Bold", value); } }
    }

    /// <summary>The four edges of the cells (Index null), or one edge.</summary>
    public class Borders
    {
        readonly Range _r;
        readonly XlBordersIndex? _index;
        internal Borders(Range r, XlBordersIndex? index) { _r = r; _index = index; }
        public Border this[XlBordersIndex Index] { get { return new Border(new Borders(_r, Index)); } }
        public object LineStyle { get { return Get("LineStyle"); } set { Set("LineStyle", value); } }
        public object Weight { get { return Get("Weight"); } set { Set("Weight", value); } }

        static readonly XlBordersIndex[] Edges = { XlBordersIndex.xlEdgeLeft, XlBordersIndex.xlEdgeTop, XlBordersIndex.xlEdgeBottom, XlBordersIndex.xlEdgeRight };
        internal object Get(string what) { return _r.GetFormat("Borders." + (_index ?? XlBordersIndex.xlEdgeLeft) + "." + what); }
        internal void Set(string what, object value)
        {
            foreach (XlBordersIndex e in _index.HasValue ? new[] { _index.Value } : Edges) _r.SetFormat("Borders." + e + "." + what, value);
        }
    }

    public class Border
    {
        readonly Borders _b;
        internal Border(Borders b) { _b = b; }
        public object LineStyle { get { return _b.Get("LineStyle"); } set { _b.Set("LineStyle", value); } }
        public object Weight { get { return _b.Get("Weight"); } set { _b.Set("Weight", value); } }
    }

    public enum XlBordersIndex { xlEdgeLeft = 7, xlEdgeTop = 8, xlEdgeBottom = 9, xlEdgeRight = 10 }
    public enum XlLineStyle { xlContinuous = 1, xlLineStyleNone = -4142 }
    public enum XlBorderWeight { xlThin = 2, xlMedium = -4138, xlThick = 4 }
    public enum XlSaveAsAccessMode { xlNoChange = 1, xlShared = 2, xlExclusive = 3 }

    static class Excel
    {
        internal static void Parse(string cell, out int row, out int col)
        {
            Match m = Regex.Match(cell.ToUpperInvariant(), @"^([A-Z]+)(\d+)$");
            if (!m.Success) throw new ArgumentException("Bad cell address " + cell);
            col = m.Groups[1].Value.Aggregate(0, (n, ch) => n * 26 + ch - 'A' + 1);
            row = int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
        }

        internal static string Name(int row, int col)
        {
            string s = "";
            for (; col > 0; col = (col - 1) / 26) s = (char)('A' + (col - 1) % 26) + s;
            return s + row.ToString(CultureInfo.InvariantCulture);
        }
    }
}
