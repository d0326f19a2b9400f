// Stand-in for System.Windows.Documents of WPF's PresentationFramework (not present under Mono): a
// document as a list of paragraphs of text runs, and the text of a range of it. Only the members that
// nmProjInfo (PdfReporter, nmProjInfoCls.SaveReport/SaveToOpmxFile) uses.
using System.Collections.Generic;
using System.Text;

namespace System.Windows.Documents
{
    public abstract class TextElement
    {
        public double FontSize { get; set; } = 12;
    }

    public abstract class Block : TextElement
    {
        internal abstract void AppendText(StringBuilder sb);
    }

    public abstract class Inline : TextElement
    {
        internal abstract string Text_ { get; }
    }

    public class Run : Inline
    {
        public Run() { }
        public Run(string text) { Text = text; }
        public string Text { get; set; } = "";
        internal override string Text_ { get { return Text; } }
    }

    public class Paragraph : Block
    {
        public Paragraph() { }
        public Paragraph(Inline inline) { Inlines.Add(inline); }
        public List<Inline> Inlines { get; } = new List<Inline>();
        internal override void AppendText(StringBuilder sb)
        {
            foreach (Inline i in Inlines) sb.Append(i.Text_);
            sb.Append("\r\n");
        }
    }

    public class BlockCollection : List<Block> { }

    public class TextPointer
    {
        internal readonly FlowDocument Document;
        internal readonly bool IsEnd;
        internal TextPointer(FlowDocument document, bool isEnd) { Document = document; IsEnd = isEnd; }
    }

    public class FlowDocument
    {
        public BlockCollection Blocks { get; } = new BlockCollection();
        public TextPointer ContentStart { get { return new TextPointer(this, false); } }
        public TextPointer ContentEnd { get { return new TextPointer(this, true); } }
    }

    public class TextRange
    {
        private readonly FlowDocument _doc;
        public TextRange(TextPointer position1, TextPointer position2) { _doc = position1.Document; }
        public string Text
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (Block b in _doc.Blocks) b.AppendText(sb);
                return sb.ToString();
            }
        }
    }
}
