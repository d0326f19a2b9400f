/*
 * Shows a modal dialog for a failed point. It turns a message structured by newlines and tabs,
 * plus optional named logs, into an HTML table, writes that table to a windows-1251 file in the
 * user's local app-data folder, and loads the file into the embedded browser. The argument
 * constructor first runs designer setup and localization through this(), then Init. After the
 * dialog closes, the caller reads DialogResult (Yes, No or Retry from the buttons; Yes or No from
 * Enter or Escape) and DontConfirmAgain.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using nmProtocol;
using nmCore;
using nmWinControls;
using System.Linq;

using iosoLog;

using nmProjSettings;
using nmProjInfo;



namespace nmMain
{
    public partial class dlgConfirmAbnormalPoint : nmForm
    {
        /// <summary>
        /// Backing field for MinimalGUI; the property setter also applies the panel visibility.
        /// </summary>
        private bool _minimalGUI;

        #region Constructors
        public dlgConfirmAbnormalPoint()
        {
            // Must run before the two Init methods, because they write to controls this call
            // creates.
            InitializeComponent();

            // Localized texts replace the designer's captions; the help step also replaces the
            // designer's HelpNamespace with the current language's path.
            InitTextValuesnmMaindlgConfirmAbnormalPoint();
            InitHelpTextValuesnmMaindlgConfirmAbnormalPoint();
        }

        public dlgConfirmAbnormalPoint(string sCaption, string sMessage, Dictionary<string, string> logs, bool minimalGUI = false)
            : this()
        {
            // sMessage is passed by ref to the constructor's own parameter, so Init's rewriting
            // never reaches the caller's string.
            Init(sCaption, ref sMessage, logs, minimalGUI);
        }
        #endregion Constructors

        #region Methods
        #region Private Methods
        /// <summary>
        /// инициализация объекта
        /// </summary>
        /// <param name="minimalGUI">если истина, то не отображать cbxDontConfirmAgain, pbYes, pbNo и панели сверху и снизу</param>
        private void Init(string sCaption, ref string sMessage, Dictionary<string, string> logs, bool minimalGUI)
        {
            this.Text = sCaption;
            // Going through the property rather than the field makes the panels hide at once when
            // minimalGUI is true.
            this.MinimalGUI = minimalGUI;

            // Критическая ошибка модели о связи с процессом вычисления/вычислением/остановом
            string m = nmProjInfoHelper.CrashInfoMsgExtract(sMessage);
            // Retry is enabled only when the extracted crash text starts with the critical-error
            // prefix. The check runs on the message before normalization.
            pbRetry.Enabled = (m.StartsWith(nmMUI.nmMUISupport.csModelCriticalErrorPrefix));
            // Первоначальное оформление сообщения
            sMessage = sMessage.Replace("\r\n\r\n", "\n");
            sMessage = sMessage.Replace("\r\n", "\n");
            sMessage = sMessage.Replace("\t\t\t\t", "\t");
            sMessage = sMessage.Replace("\t\t", "\t");

            string[] dim = { "\n" };
            string[] lrg = sMessage.Split(dim, StringSplitOptions.RemoveEmptyEntries);

            // An empty or all-separator message returns here, so no file is written and the
            // browser is never navigated.
            if (lrg == null || lrg.Length == 0)
                return;

            // Полномасштабное оформление сообщения в тэги <table> и <font>
            System.Text.StringBuilder sb = new StringBuilder();

            sb.Append("<style type=\"text / css\" style=\"border: 1px solid #C0C0C0; padding-left: 4px; padding-right: 4px; padding-top: 1px; padding-bottom: 1px\">   TABLE {    border-collapse: collapse; }   TH, TD {    border: 1px solid black; padding: 4px;}  </style>");

            sb.Append("<table border=\"1\" width=\"100%\" topmargin=\"0\" leftmargin=\"0\" bordercolor=\"#C0C0C0\" style=\"border-style:solid; border-color:#C0C0C0; font-family: Segoe UI\">");

            // Each line becomes one table row and each tab-separated piece one cell. The first
            // piece is a right-aligned grey label.
            for (int i = 0; i < lrg.Length; i++)
            {
                string[] dim2 = { "\t" };
                string[] smll = lrg[i].Split(dim2, StringSplitOptions.RemoveEmptyEntries);

                if (smll == null || smll.Length == 0)
                    continue;

                // When the label contains the trimmed error-body marker, the row's later cells
                // take the dark red colour, unless an earlier branch applies.
                bool isErrMsg = (smll[0].Trim().IndexOf(nmMUI.nmMUISupport.csErrBodyBegin.Trim()) == -1 ? false : true);

                sb.Append("<tr>");
                for (int j = 0; j < smll.Length; j++)
                {
                    if (j == 0)
                    {
                        sb.Append("<td valign=\"top\" align=\"right\" style=\" border - style: none; border - width: medium\"> <font size=2 color=\"#808080\">");
                        sb.Append(WebUtility.HtmlEncode(smll[j]));
                        sb.Append("</font></td>");
                    }
                    else                        //j == 1
                    {
                        // Имя и путь в скобках
                        char[] dim3 = { '(', ')' };
                        string[] digit = smll[j].Split(dim3, StringSplitOptions.RemoveEmptyEntries);
                        // Needs "(" and ")" past index 0 and at least two pieces. For "Model
                        // (C:\x\m.dat)" the pieces are "Model " and "C:\x\m.dat". Any text after
                        // the closing bracket is not output.
                        bool hasBrackets = smll[j].IndexOf("(") > 0 && smll[j].IndexOf(")") > 0 && digit != null && digit.Length >= 2;

                        if (hasBrackets && IsPath(digit[1]))
                        {
                            sb.Append("<td valign=\"top\" style=\" border - style: none; border - width: medium\">");
                            sb.Append("<font size = 2 color = \"#333333\">");
                            sb.Append("<b>" + WebUtility.HtmlEncode(digit[0]) + "</b>");
                            sb.Append("&nbsp;<i>(" + WebUtility.HtmlEncode(digit[1]) + ")</i>");
                            sb.Append("</font></td>");
                        }
                        else if (!hasBrackets && i == 0)
                        {
                            sb.Append("<td valign=\"top\" style=\" border - style: none; border - width: medium\"> <font size=2 color = \"#333333\">");
                            sb.Append(WebUtility.HtmlEncode(smll[j]));
                            sb.Append("</font></td>");
                        }
                        else
                        {
                            if (isErrMsg)
                            {
                                sb.Append("<td valign=\"top\" style=\" border - style: none; border - width: medium\"> <font size=2 color = \"#990000\">");
                                sb.Append(WebUtility.HtmlEncode(smll[j]));
                                sb.Append("</font></td>");
                            }
                            else if (smll[j].IndexOf("[i_f_m]") != -1)
                            {
                                sb.Append("<td valign=\"top\" style=\" border - style: none; border - width: medium\"> <font size=2 color = \"#000080\">");

                                string[] dim4 = { "[i_f_m]" };
                                // "[i_f_m]" separates items; each item goes on its own line, with
                                // path-like items in italics.
                                foreach (string sItem in smll[j].Split(dim4, StringSplitOptions.RemoveEmptyEntries))
                                {
                                    if (IsPath(sItem))
                                        sb.Append("<i>" + WebUtility.HtmlEncode(sItem) + "</i>");
                                    else
                                        sb.Append(WebUtility.HtmlEncode(sItem));
                                    sb.Append("<br>");
                                }
                                sb.Append("</font></td>");
                            }
                            else
                            {
                                sb.Append("<td valign=\"top\" style=\" border - style: none; border - width: medium\"> <font size=2 color = \"#000080\">");
                                sb.Append(WebUtility.HtmlEncode(smll[j]));
                                sb.Append("</font></td>");
                            }
                        }
                    }
                }
                sb.Append("</tr>");
            }
            // вывод логов
            if (logs != null && logs.Count > 0)
            {
                // Each non-empty log becomes an extra row labelled "Лог:", with the key in italics
                // above the HTML-encoded text.
                foreach (var item in logs.Keys.ToList())
                {
                    var txt = logs[item];
                    if (string.IsNullOrEmpty(txt))
                        continue;
                    sb.Append("<tr>");
                    sb.Append("<td valign=\"top\" align=\"right\" style=\" border - style: none; border - width: medium\"> <font size=2 color=\"#808080\">");
                    sb.Append("Лог:");
                    sb.Append("</font></td>");
                    sb.Append("<td valign=\"top\" style=\" border - style: none; border - width: medium\"> <font size=2 color = \"#000080\">");
                    sb.Append("<i>" + WebUtility.HtmlEncode(item) + "</i>:<br>");
                    sb.Append(WebUtility.HtmlEncode(txt));
                    sb.Append("</font></td>");
                    sb.Append("</tr>");
                }
            }
            // конец вывода логов
            sb.Append("</table>");

            // Сохранение на диск и вывод на экран
            string strRes = "<html>\r\n<head><META HTTP-EQUIV=\"Content-Type\" content=\"text/html; charset=windows-1251\"></head>\r\n<body>\r\n" + sb.ToString() + "</font></body></html>";

            // The same file name is reused on every call, and append is false, so each dialog
            // overwrites the previous file. The charset in the meta tag matches the writer's
            // encoding.
            string sFileName = nmMUI.nmMUISupport.nmMainCtlTmpHTMLFileName;
            string strHTMLFile = Application.LocalUserAppDataPath + "\\" + sFileName;
            StreamWriter Writer = new StreamWriter(strHTMLFile, false, Encoding.GetEncoding("windows-1251"));
            Writer.Write(strRes);
            Writer.Close();

            object URL = (object)strHTMLFile;  //указываем, что перейти нужно на файл, только что сгенерированный
            object Empty = null;
            // Navigate2 takes its arguments by ref as objects, so the URL and null placeholders
            // are boxed in locals.
            wbMsg.Navigate2(ref URL, ref Empty, ref Empty, ref Empty, ref Empty);
        }

        /// <summary>
        /// проверяет является ли test_path корректным путем
        /// </summary>
        private bool IsPath(string test_path)
        {
            // Returns true only when FileInfo accepts the text and the text has an extension.
            // Existence is not checked, so "C:\a\b.log" and even "v1.2" pass, while "report"
            // fails.
            FileInfo fi = null;
            try
            {
                fi = new System.IO.FileInfo(test_path);
            }
            catch (ArgumentException) { }
            catch (System.IO.PathTooLongException) { }
            catch (NotSupportedException) { }
            if (fi == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(System.IO.Path.GetExtension(test_path)))
            {
                return false;
            }
            return true;
        }
        #endregion Private Methods

        #region Protected Methods
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // When the browser has focus, F1 opens the help file at the keyword assigned to wbMsg,
            // and returning true stops further handling of the key.
            if (wbMsg == ActiveControl &&
                keyData == Keys.F1)
            {
                Help.ShowHelp(null, helpProvider.HelpNamespace, helpProvider.GetHelpKeyword(wbMsg));
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion Protected Methods

        #region Event Handling
        private void dlgConfirmAbnormalPoint_KeyDown(object sender, KeyEventArgs e)
        {
            // The form's KeyPreview makes this fire for every child control. Only unmodified Enter
            // and Escape are handled, and setting DialogResult closes the modal dialog.
            if (!e.Alt && !e.Control && !e.Shift)
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        DialogResult = DialogResult.Yes;
                        break;
                    case Keys.Escape:
                        DialogResult = DialogResult.No;
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion Event Handling
        #endregion Methods

        #region Properties
        /// <summary>
        /// управление видимостью cbxDontConfirmAgain, pbYes, pbNo и панелей сверху и снизу
        /// true - не отображается
        /// </summary>
        private bool MinimalGUI
        {
            get
            {
                return _minimalGUI;
            }
            set
            {
                // True hides the top message panel, the checkbox panel and the button panel; the
                // browser panel stays visible and fills the space.
                _minimalGUI = value;
                pnlTop.Visible = !_minimalGUI;
                pnlCbxBase.Visible = !_minimalGUI;
                pnlButtonsBase.Visible = !_minimalGUI;
            }
        }

        public bool DontConfirmAgain
        {
            get
            {
                // Reflects the checkbox directly, so in minimal mode it keeps whatever value the
                // caller set, since the user cannot see the checkbox.
                return cbxDontConfirmAgain.Checked;
            }
            set
            {
                cbxDontConfirmAgain.Checked = value;
            }
        }
        #endregion Properties
    }
}
