// PdfReporter: the project report. CreateReportDocument builds it as a WPF FlowDocument (project file,
// models with their files and parameters, the task, the current point, the user's description, the
// chart); SavePdfFromFlowDocument writes the text of a FlowDocument as a plain PDF (Helvetica, A4
// pages). Its callers: nmProjInfoCls.SaveReport / SaveToOpmxFile, 011 nmMain.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Documents;
using System.Windows.Forms;
using iosoLog;

namespace nmProjInfo
{
    public class PdfReporter
    {
        private readonly nmLog _log;

        public PdfReporter(nmLog log)
        {
            _log = log;
        }

        public FlowDocument CreateReportDocument(nmProjInfoCls proj, Bitmap projChartImage, FlowDocument reportUserDescription,
            iosoProjectDataPoint currentPoint = null, PlmParamLinkList plmParamLinks = null)
        {
            FlowDocument doc = new FlowDocument();
            doc.Blocks.Add(new Paragraph(new Run("Project: " + proj.Name + "  (" + proj.ProjFilePath + ")")) { FontSize = 18 });
            foreach (nmModelInfo m in proj.Models)
            {
                doc.Blocks.Add(new Paragraph(new Run("Model: " + m.Name + "  (" + m.LocalPath + ")")) { FontSize = 14 });
                foreach (nmDataFileInfo f in m.InFiles)
                    AddFile(doc, "Input file", f);
                foreach (nmDataFileInfo f in m.OutFiles)
                    AddFile(doc, "Output file", f);
            }
            nmTaskInfo task = proj.Tasks.Count > 0 ? proj.Tasks.SelectedTask : null;
            if (task != null)
                doc.Blocks.Add(new Paragraph(new Run("Task: " + task.Name + ", inputs " + task.InParams.Count + ", outputs " + task.OutParams.Count)));
            if (currentPoint != null)
                doc.Blocks.Add(new Paragraph(new Run("Current point: " + currentPoint.GetDefinition(proj))));
            if (plmParamLinks != null)
                doc.Blocks.Add(new Paragraph(new Run("PLM parameter links: " + plmParamLinks.Count)));
            if (reportUserDescription != null)
            {
                string text = new TextRange(reportUserDescription.ContentStart, reportUserDescription.ContentEnd).Text;
                doc.Blocks.Add(new Paragraph(new Run(text)));
            }
            if (projChartImage != null)
                doc.Blocks.Add(new Paragraph(new Run(string.Format("Chart: {0} x {1}", projChartImage.Width, projChartImage.Height))));
            return doc;
        }

        private static void AddFile(FlowDocument doc, string kind, nmDataFileInfo f)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(kind).Append(": ").Append(f.Name).Append("  (").Append(f.LocalPath).Append(')');
            foreach (nmFileParamInfo p in f.Params)
                sb.Append("\n    ").Append(p.Name).Append(" = ").Append(nmShared.nmConverter.DefaultToStringValue(p.defaultValue));
            doc.Blocks.Add(new Paragraph(new Run(sb.ToString())));
        }

        public bool SavePdfFromFlowDocument(Control owner, FlowDocument document, string path)
        {
            try
            {
                string text = document == null ? "" : new TextRange(document.ContentStart, document.ContentEnd).Text;
                WritePdf(path, text.Replace("\r\n", "\n").Split('\n'));
                return true;
            }
            catch (Exception e)
            {
                if (_log != null) _log.Add("PdfReporter.SavePdfFromFlowDocument: " + path, e, false);
                return false;
            }
        }

        // A4 pages of 60 lines in Helvetica 10; characters outside Latin-1 are written as '?'.
        private static void WritePdf(string path, string[] lines)
        {
            const int linesPerPage = 60;
            List<string> pages = new List<string>();
            for (int i = 0; i < Math.Max(1, lines.Length); i += linesPerPage)
            {
                StringBuilder c = new StringBuilder("BT /F1 10 Tf 40 800 Td 13 TL\n");
                for (int j = i; j < Math.Min(lines.Length, i + linesPerPage); j++)
                    c.Append('(').Append(Escape(lines[j])).Append(") '\n");
                c.Append("ET");
                pages.Add(c.ToString());
            }
            List<string> objs = new List<string>();
            objs.Add("<< /Type /Catalog /Pages 2 0 R >>");
            StringBuilder kids = new StringBuilder();
            for (int p = 0; p < pages.Count; p++) kids.Append(4 + 2 * p).Append(" 0 R ");
            objs.Add("<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>");
            objs.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int p = 0; p < pages.Count; p++)
            {
                objs.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * p) + " 0 R >>");
                objs.Add("<< /Length " + Encoding.GetEncoding(1252).GetByteCount(pages[p]) + " >>\nstream\n" + pages[p] + "\nendstream");
            }
            Encoding enc = Encoding.GetEncoding(1252);
            using (MemoryStream ms = new MemoryStream())
            {
                List<long> offsets = new List<long>();
                Action<string> write = s => { byte[] b = enc.GetBytes(s); ms.Write(b, 0, b.Length); };
                write("%PDF-1.4\n");
                for (int i = 0; i < objs.Count; i++)
                {
                    offsets.Add(ms.Position);
                    write((i + 1) + " 0 obj\n" + objs[i] + "\nendobj\n");
                }
                long xref = ms.Position;
                write("xref\n0 " + (objs.Count + 1) + "\n0000000000 65535 f \n");
                foreach (long o in offsets) write(o.ToString("D10") + " 00000 n \n");
                write("trailer\n<< /Size " + (objs.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                File.WriteAllBytes(path, ms.ToArray());
            }
        }

        private static string Escape(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in s)
            {
                if (ch == '(' || ch == ')' || ch == '\\') sb.Append('\\').Append(ch);
                else if (ch < 32) sb.Append(' ');
                else sb.Append(ch < 256 ? ch : '?');
            }
            return sb.ToString();
        }
    }
}
