// Stand-in for the document classes of WPF's PresentationFramework (System.Windows.Documents) under Mono: the
// flow document of paragraphs of text runs that the project report builds (029 PdfReporter), the text range over
// a whole document that reads its text, and loads (the report's comments, from RTF: 040 GetFlowDocument) or
// saves it (RTF or plain text). Only the members those callers use.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace System.Windows.Documents
{
    public abstract class TextElement
    {
        public double FontSize { get; set; }

        internal abstract string PlainText { get; }
    }

    public abstract class Inline : TextElement
    {
    }

    public abstract class Block : TextElement
    {
    }

    public class Run : Inline
    {
        public Run(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        internal override string PlainText => Text ?? "";
    }

    public class Paragraph : Block
    {
        readonly List<Inline> _inlines = new List<Inline>();

        public Paragraph(Inline inline)
        {
            if (inline != null)
                _inlines.Add(inline);
        }

        internal override string PlainText
        {
            get
            {
                var sb = new StringBuilder();
                foreach (Inline i in _inlines)
                    sb.Append(i.PlainText);
                return sb.ToString();
            }
        }
    }

    public class TextElementCollection<TextElementType> : IEnumerable<TextElementType> where TextElementType : TextElement
    {
        internal readonly List<TextElementType> Items = new List<TextElementType>();

        public void Add(TextElementType item)
        {
            Items.Add(item);
        }

        public IEnumerator<TextElementType> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => Items.GetEnumerator();
    }

    public class BlockCollection : TextElementCollection<Block>
    {
    }

    public partial class FlowDocument
    {
        public BlockCollection Blocks { get; } = new BlockCollection();

        public TextPointer ContentStart => new TextPointer(this);

        public TextPointer ContentEnd => new TextPointer(this);
    }

    public class TextPointer
    {
        internal readonly FlowDocument Document;

        internal TextPointer(FlowDocument document)
        {
            Document = document;
        }
    }

    /// <summary>The range over the whole document of its pointers: its text is one line a paragraph.</summary>
    public class TextRange
    {
        readonly FlowDocument _document;

        public TextRange(TextPointer position1, TextPointer position2)
        {
            _document = position1.Document;
        }

        public string Text
        {
            get
            {
                var sb = new StringBuilder();
                foreach (Block b in _document.Blocks)
                    sb.Append(b.PlainText).Append("\r\n");
                return sb.ToString();
            }
        }

        /// <summary>Replaces the document's paragraphs with the lines of the stream, read as RTF when the format names it.</summary>
        public void Load(Stream stream, string dataFormat)
        {
            string data = new StreamReader(stream, Encoding.Default).ReadToEnd();
            string text = IsRtf(dataFormat) ? RtfToText(data) : data;
            _document.Blocks.Items.Clear();
            foreach (string line in text.Replace("\r\n", "\n").TrimEnd('\n').Split('\n'))
                _document.Blocks.Add(new Paragraph(new Run(line)));
        }

        /// <summary>Writes the document's text, as RTF when the format names it.</summary>
        public void Save(Stream stream, string dataFormat)
        {
            string text = Text;
            if (IsRtf(dataFormat))
            {
                var sb = new StringBuilder("{\\rtf1\\ansi ");
                foreach (char c in text.Replace("\r\n", "\n").TrimEnd('\n'))
                {
                    if (c == '\n') sb.Append("\\par ");
                    else if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
                    else if (c > 127) sb.Append("\\u").Append((int)(short)c).Append('?');
                    else sb.Append(c);
                }
                text = sb.Append('}').ToString();
            }
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        static bool IsRtf(string dataFormat) =>
            dataFormat != null && (dataFormat == "Rich Text Format" || dataFormat.Equals("Rtf", StringComparison.OrdinalIgnoreCase));

        /// <summary>The text of an RTF document: groups of destinations (font and colour tables, \* groups) are
        /// skipped, \par and \line end lines, \'hh and \uN give characters.</summary>
        static string RtfToText(string rtf)
        {
            var sb = new StringBuilder();
            var skip = new Stack<bool>();
            bool skipping = false;
            int ucSkip = 0;
            for (int i = 0; i < rtf.Length; i++)
            {
                char c = rtf[i];
                if (c == '{') { skip.Push(skipping); continue; }
                if (c == '}') { skipping = skip.Count > 0 && skip.Pop(); continue; }
                if (c == '\r' || c == '\n') continue;
                if (c != '\\')
                {
                    if (ucSkip > 0) { ucSkip--; continue; }
                    if (!skipping) sb.Append(c);
                    continue;
                }
                if (++i >= rtf.Length) break;
                c = rtf[i];
                if (c == '\\' || c == '{' || c == '}') { if (!skipping) sb.Append(c); continue; }
                if (c == '*') { skipping = true; continue; }
                if (c == '\'')
                {
                    if (i + 2 < rtf.Length && !skipping)
                        sb.Append(Encoding.Default.GetString(new[] { Convert.ToByte(rtf.Substring(i + 1, 2), 16) }));
                    i += 2;
                    continue;
                }
                int start = i;
                while (i < rtf.Length && char.IsLetter(rtf[i])) i++;
                string word = rtf.Substring(start, i - start);
                int numStart = i;
                if (i < rtf.Length && (rtf[i] == '-' || char.IsDigit(rtf[i]))) { i++; while (i < rtf.Length && char.IsDigit(rtf[i])) i++; }
                string num = rtf.Substring(numStart, i - numStart);
                if (i >= rtf.Length || rtf[i] != ' ') i--; // the space after a control word belongs to it
                switch (word)
                {
                    case "fonttbl": case "colortbl": case "stylesheet": case "info": case "pict":
                        skipping = true; break;
                    case "par": case "line":
                        if (!skipping) sb.Append('\n'); break;
                    case "tab":
                        if (!skipping) sb.Append('\t'); break;
                    case "u":
                        if (!skipping && num.Length > 0) sb.Append((char)(ushort)short.Parse(num));
                        ucSkip = 1; break;
                }
            }
            return sb.ToString();
        }
    }
}
