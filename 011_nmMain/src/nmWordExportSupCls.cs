// The export of a print document (nmPrintSupport.nmPrintDocument) to a Word document, which
// nmMainCtl.ExportDocumentToWord calls:
// the document is written as RTF (a .doc that Word opens): its header, then its elements in order,
// texts as a bold header and a body, tables as rows of cells, images as PNG pictures.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using nmPrintSupport;
using nmShared;

namespace nmWordExportSupport
{
    public class nmWordExportSupCls
    {
        public bool LogIsLocked;

        public void GenerateProjectSettingDocument(ref nmPrintDocument document, string fileName)
        {
            var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\fs22" + "\n");
            if (!string.IsNullOrEmpty(document.HeaderText))
                rtf.Append(@"{\pard\qc\b\fs28 ").Append(Escape(document.HeaderText)).Append(@"\par}" + "\n");
            foreach (object element in document.DocumentElements)
            {
                if (element is PrintedText text)
                {
                    if (!string.IsNullOrWhiteSpace(text.m_sHeaderText))
                        rtf.Append(@"{\pard\b ").Append(Escape(text.m_sHeaderText)).Append(@"\par}" + "\n");
                    if (!string.IsNullOrWhiteSpace(text.m_sTextBody))
                        rtf.Append(@"{\pard ").Append(Escape(text.m_sTextBody)).Append(@"\par}" + "\n");
                }
                else if (element is PrintedTable table && table.ValueArr != null)
                    AppendTable(rtf, table.ValueArr);
                else if (element is PrintedImage image && image.m_bmpImage != null)
                    AppendImage(rtf, image.m_bmpImage);
            }
            rtf.Append("}");
            File.WriteAllText(fileName, rtf.ToString(), Encoding.ASCII);
            if (!LogIsLocked)
                SharedLog.AddToLog("nmWordExportSupCls: " + fileName);
        }

        static void AppendTable(StringBuilder rtf, object[,] values)
        {
            int rows = values.GetLength(0), cols = values.GetLength(1);
            if (cols == 0)
                return;
            int cellWidth = Math.Max(600, 9600 / cols);
            for (int r = 0; r < rows; r++)
            {
                rtf.Append(@"\trowd\trgaph60");
                for (int c = 1; c <= cols; c++)
                    rtf.Append(@"\clbrdrt\brdrs\clbrdrl\brdrs\clbrdrb\brdrs\clbrdrr\brdrs\cellx").Append(c * cellWidth);
                for (int c = 0; c < cols; c++)
                    rtf.Append(@"\pard\intbl ").Append(Escape(Convert.ToString(values[r, c]))).Append(@"\cell");
                rtf.Append(@"\row" + "\n");
            }
            rtf.Append(@"\pard\par" + "\n");
        }

        static void AppendImage(StringBuilder rtf, Bitmap bmp)
        {
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                rtf.Append(@"{\pard{\pict\pngblip\picw").Append(bmp.Width).Append(@"\pich").Append(bmp.Height)
                   .Append(@"\picwgoal").Append(bmp.Width * 15).Append(@"\pichgoal").Append(bmp.Height * 15).Append(" ");
                foreach (byte b in ms.ToArray())
                    rtf.Append(b.ToString("x2"));
                rtf.Append(@"}\par}" + "\n");
            }
        }

        static string Escape(string s)
        {
            var sb = new StringBuilder();
            foreach (char ch in s ?? "")
            {
                if (ch == '\\' || ch == '{' || ch == '}')
                    sb.Append('\\').Append(ch);
                else if (ch == '\n')
                    sb.Append(@"\line ");
                else if (ch == '\r')
                    continue;
                else if (ch > 127)
                    sb.Append(@"\u").Append((int)(short)ch).Append('?');
                else
                    sb.Append(ch);
            }
            return sb.ToString();
        }
    }
}
