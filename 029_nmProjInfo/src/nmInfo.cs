/*
 * Produces HTML for two views: a summary of the selected task, which Reset assigns to a
 * WebBrowser, and project and model pages for a data editor. The editor pages come from template
 * files in the user's local application-data folder. These are loaded into static fields of
 * nmMUISupport, and placeholders of the form key_Name# are replaced with HTML-encoded values. Each
 * Build method reloads its templates, assembles row fragments, inserts them into the page
 * template, and writes the page to a fixed file in the same folder before returning it.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

using nmWinControls;
using nmShared;

namespace nmProjInfo
{
    /// <summary>
    /// Has only static members and keeps no per-instance state.
    /// </summary>
    public class nmInfo
    {
        /// <summary>
        /// The text is inserted unencoded, so callers pass HtmlEncode results or ready markup.
        /// Example: (5, "1") yields a centered cell with width="5%" holding "1", followed by a line
        /// break.
        /// </summary>
        protected static string HtmGetTableCell(int iColWidthOPercent, string sText)
        {
            return "\t<TD align=center width=\"" + iColWidthOPercent.ToString() + "%\"><font face=\"Arial\" size=1>" + sText + "</font></TD>\r\n";
        }

        public static string GetCurrentTaskAsHTMLText(nmProjInfoCls nmpiProj)
        {
            string sRetVal = nmMUI.nmMUISupport.nmInfoResetInitialTextValue;
            // Returns an empty string for a missing project or when no task is selected; Reset
            // treats empty text as nothing to show.
            if (nmpiProj == null)
            {
                return "";
            }
            sRetVal = "";
            nmTaskInfo nmtiCurrentTask = nmpiProj.Tasks.SelectedTask;
            if (nmtiCurrentTask == null)
            {
                return "";
            }
            nmCollection nmcInputParams;
            nmCollection nmcParams;
            nmCollection nmcOutput;
            nmCollection nmcCustomOutput;
            // Fills the four parameter collections and returns the constraint count that is
            // printed in the dimensionality section.
            int iConstraints = nmpiProj.GetSortedParamsFullDefinition(out nmcInputParams, out nmcParams, out nmcOutput, out nmcCustomOutput);

            int iMaxIter = nmtiCurrentTask.ExecLimit.Iterations;
            string sMaxTime = nmtiCurrentTask.ExecLimit.Days.ToString() + nmMUI.nmMUISupport.nmInfoResetDays
                              + nmtiCurrentTask.ExecLimit.Hours.ToString() + nmMUI.nmMUISupport.nmInfoResetHours
                              + nmtiCurrentTask.ExecLimit.Minutes.ToString() + nmMUI.nmMUISupport.nmInfoResetMinutes;
            // Casting to decimal makes ToString print plain digits, so a double of 1E-05 prints as
            // "0.00001". A NaN or out-of-range double makes the cast throw OverflowException.
            decimal decResOfSol = (decimal)nmtiCurrentTask.AccuracyOfSolution;
            decimal decResOfCon = (decimal)nmtiCurrentTask.AccuracyOfConstraintsObjective;
            int iParNum = nmtiCurrentTask.ParetoPointNumber;

            string sTmpString = "";
            // The row count is the longest of the four columns; Item(i) is expected to return null
            // past a column's end, and such cells show as &nbsp;.
            int iForCount = nmcParams.Count;
            if (iForCount < nmcInputParams.Count)
                iForCount = nmcInputParams.Count;
            if (iForCount < nmcOutput.Count)
                iForCount = nmcOutput.Count;
            if (iForCount < nmcCustomOutput.Count)
                iForCount = nmcCustomOutput.Count;
            // Row i shows nmcParams, nmcInputParams, nmcOutput and nmcCustomOutput in that order,
            // under the header cells built below. Each row ends with "</TR><TR>", so the next row
            // or the table's final "</TR>" closes it.
            for (int i = 0; i < iForCount; i++)
            {
                sTmpString += HtmGetTableCell(5, (i + 1).ToString())
                  + HtmGetTableCell(20, (nmcParams.Item(i) == null) ? "&nbsp;" : System.Net.WebUtility.HtmlEncode(nmcParams.Item(i).ToString()))
                  + HtmGetTableCell(20, (nmcInputParams.Item(i) == null) ? "&nbsp;" : System.Net.WebUtility.HtmlEncode(nmcInputParams.Item(i).ToString()))
                  + HtmGetTableCell(20, (nmcOutput.Item(i) == null) ? "&nbsp;" : System.Net.WebUtility.HtmlEncode(nmcOutput.Item(i).ToString()))
                  + HtmGetTableCell(20, (nmcCustomOutput.Item(i) == null) ? "&nbsp;" : System.Net.WebUtility.HtmlEncode(nmcCustomOutput.Item(i).ToString()))
                  + "</TR><TR>\r\n";
            }

            // The header cells are localized strings inserted unencoded; their order decides how
            // the four collections above are labeled.
            string sHTMLParamTable = "<TABLE width=\"100%\" border=1 cellspacing=0 cellpadding=2>\r\n"
                                      + "<TBODY><TR>\r\n"
                                      + HtmGetTableCell(5, nmMUI.nmMUISupport.nmInfoResetN)
                                      + HtmGetTableCell(20, nmMUI.nmMUISupport.nmInfoResetIndependendVariables)
                                      + HtmGetTableCell(20, nmMUI.nmMUISupport.nmInfoResetDependendVariables)
                                      + HtmGetTableCell(20, nmMUI.nmMUISupport.nmInfoResetObjectives)
                                      + HtmGetTableCell(20, nmMUI.nmMUISupport.nmInfoResetConstraints)
                                      + "</TR><TR>\r\n"
                                      + sTmpString
                                      + "</TR></TBODY>\r\n</TABLE>";

            // Only the task description is HTML-encoded; the numbers and localized labels go in as
            // they are.
            sRetVal +=
              "<b ><font face=\"Arial\" size=1>" + nmMUI.nmMUISupport.nmInfoResetDescription + "</b><br>\r\n" + System.Net.WebUtility.HtmlEncode(nmtiCurrentTask.Description) + "</font><br><br>\r\n\r\n"
              + "<b>" + nmMUI.nmMUISupport.nmInfoResetTaskDimesionality + "</b><br>\r\n"
              + nmMUI.nmMUISupport.nmInfoResetIndependentVariablesText + nmcParams.Count.ToString() + "<br>\r\n"
              + nmMUI.nmMUISupport.nmInfoResetObjectivesText + nmcOutput.Count.ToString() + "<br>\r\n"
              + nmMUI.nmMUISupport.nmInfoResetConstraintsText + iConstraints.ToString() + "<br><br>\r\n\r\n"
              + "<font face=\"Arial\" size=1><b>" + nmMUI.nmMUISupport.nmInfoResetOptimizationAlgorithmParameters + "</font></b><br>\r\n"
              + nmMUI.nmMUISupport.nmInfoResetMaximulNumberOfIterations + iMaxIter.ToString() + "<br>\r\n"
              + nmMUI.nmMUISupport.nmInfoResetMaximulTimeOfSolution + sMaxTime + "<br>\r\n"
              + nmMUI.nmMUISupport.nmInfoResetAccuracyOfSolution + decResOfSol.ToString() + "<br>\r\n"
              + nmMUI.nmMUISupport.nmInfoResetAccuracyOfConstraintsObservation + decResOfCon.ToString() + "<br>\r\n"
              + nmMUI.nmMUISupport.nmInfoResetDisiredNumberOfParetoOptionalPoints + iParNum.ToString() + "<br><br>\r\n\r\n"
              + sHTMLParamTable;

            // Wraps the body in a full page whose script cancels selectstart and dragstart, so
            // text in the browser control cannot be selected or dragged.
            sRetVal =
            "<html>\r\n<head><META HTTP-EQUIV=\"Content-Type\" content=\"text/html; charset=windows-1251\"></head>\r\n<body>" +
            "<script language=javaScript>document.onselectstart=new Function(\"return false\");document.ondragstart=new Function(\"return false\");</script>" +
            "<font face=\"Arial\" size=1>\r\n" + sRetVal + "</font></body></html>";
            return sRetVal;
        }

        public static string SaveHTMLToTMPPath(string pathToHtmlFile, string sHTMLContent)
        {
            // The file name is appended to the per-user local application-data folder with a
            // backslash. Any existing content is overwritten, and the text is written with
            // Encoding.Default.
            string sPathToHtml = Application.LocalUserAppDataPath + "\\" + pathToHtmlFile;
            try
            {
                System.IO.StreamWriter stmrHTM = new StreamWriter(sPathToHtml, false, Encoding.Default);
                stmrHTM.Write(sHTMLContent);
                stmrHTM.Close();
            }
            catch (Exception exc)
            {
                // On any failure the user sees the path and the error message, and the method
                // returns the literal "Error!" instead of a path, so callers must check for it
                // before using the result.
                nmMessageBox.Show(Form.ActiveForm, sPathToHtml + "\r\n" + exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                sPathToHtml = "Error!";
            }
            return sPathToHtml;
        }

        public static void Reset(nmProjInfoCls nmpiProj, System.Windows.Forms.WebBrowser wbInfo)
        {
            Reset(GetCurrentTaskAsHTMLText(nmpiProj), wbInfo);
        }

        /// <summary>
        /// Leaves the browser content unchanged when there is no text or no browser.
        /// </summary>
        private static void Reset(string sHtmlContent, System.Windows.Forms.WebBrowser wbInfo)
        {
            if ((sHtmlContent == null) || (sHtmlContent == ""))
            {
                return;
            }
            if(wbInfo == null)
            {
                return;
            }
            wbInfo.DocumentText = sHtmlContent;
        }
        // Begin Project Editor 2024-01-15
        private static string ProjectDataEditorHtmlImageEditBase64 = iosoImages.ImageToBase64(Properties.Resources.edit16);
        /// <summary>
        /// Reads the file only if it exists. Otherwise the ref target keeps whatever value it had,
        /// and false is returned. The loaders below ignore that result, so a missing file silently
        /// keeps the previous template.
        /// </summary>
        private static bool LoadFileTemplate(string fileName, ref string template)
        {
            string fullFilePath = Path.Combine(Application.LocalUserAppDataPath, fileName);
            bool result = File.Exists(fullFilePath);
            if(result)
            {
                template = File.ReadAllText(fullFilePath, Encoding.Default);
            }
            return result;
        }
        public static void LoadProjectDataEditorHtmlTemplates()
        {
            // BuildProjectDataEditorHtml calls this itself, so these three fields are loaded
            // before their placeholders are replaced.
            LoadFileTemplate("ProjectTemplate.htm", ref nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_Project);
            LoadFileTemplate("ProjectModelRowTemplate.htm", ref nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_ProjectModelRow);
            LoadFileTemplate("ProjectModelRowSpecialTemplate.htm", ref nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_ProjectModelRowSpecial);
        }

        public static void LoadModelDataEditorHtmlTemplates()
        {
            LoadFileTemplate("ModelTemplate.htm", ref nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_Model);
            LoadFileTemplate("ModelInFileRowTemplate.htm", ref nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_ModelInFileRow);
            LoadFileTemplate("ModelOutFileRowTemplate.htm", ref nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_ModelOutFileRow);
            LoadFileTemplate("ModelSafeFileRowTemplate.htm", ref nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_ModelSafeFileRow);
            LoadFileTemplate("ModelInParamRowTemplate.htm", ref nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_ModelInParamRow);
            LoadFileTemplate("ModelOutParamRowTemplate.htm", ref nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_ModelOutParamRow);
        }

        private static string FormatModelTimeLimitHtml(nmModelInfo m)
        {
            // Shows a non-breaking space when no time limit is set. Otherwise TimeSpan normalizes
            // the parts: 0 days, 1 hour, 90 minutes and 5 seconds print as "02:30:05", and 1 day,
            // 2 hours, 3 minutes and 4 seconds as "1.02:03:04".
            if(!m.bTimeCalcTopLimit)
            {
                return "&nbsp;";
            }
            return new TimeSpan(m.Days, m.Hours, m.Minutes, m.Secunds).ToString();
        }
        public static string BuildProjectDataEditorHtml(nmProjInfoCls projInfo)
        {
            // Reloaded on every call, so edits to the template files take effect on the next
            // build.
            LoadProjectDataEditorHtmlTemplates();
            string templateKey = nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplateKey;

            StringBuilder sbModelRowsHtml = new StringBuilder();
            foreach (KeyValuePair<uint, nmModelInfo> kv in projInfo.SortModels())
            {
                nmModelInfo m = kv.Value;
                // Standard models use the regular row template and every other model type uses the
                // special one; both receive the same placeholders.
                string rowTemplate = nmModelTypeGuides.standartModel == m.ModelTypeGuid ? nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_ProjectModelRow : nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_ProjectModelRowSpecial;
                // Every value is HTML-encoded except the time limit, which is either &nbsp; or
                // TimeSpan text.
                sbModelRowsHtml.AppendLine(
                    rowTemplate.
                    Replace($"{templateKey}_ModelName#", System.Net.WebUtility.HtmlEncode(m.Name)).
                    Replace($"{templateKey}_ModelType#", System.Net.WebUtility.HtmlEncode(m.TypeName)).
                    Replace($"{templateKey}_ModelConnection#", System.Net.WebUtility.HtmlEncode(m.connectionSettingsUID)).
                    Replace($"{templateKey}_ModelExePath#", System.Net.WebUtility.HtmlEncode(m.LocalPath)).
                    Replace($"{templateKey}_ModelRunType#", System.Net.WebUtility.HtmlEncode(m.ExeTypeName)).
                    Replace($"{templateKey}_ModelTimeLimit#", FormatModelTimeLimitHtml(m))
                );
            }
            string modelRowsHtml = sbModelRowsHtml.ToString();

            List<string> tasksList = new List<string>();
            foreach (nmTaskInfo ti in projInfo.Tasks)
            {
                tasksList.Add(ti.Name);
            }
            // The task names are joined with "; " and the whole list is encoded once. On the page
            // below, the password shows as "****" whenever it is non-null, even if empty. The date
            // uses the current culture's format, and autosave uses the localized on/off text.
            string tasks = System.Net.WebUtility.HtmlEncode(String.Join("; ", tasksList));

            // build localized by project template
            string projectHtml = nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_Project.
                Replace($"{templateKey}_ImageEdit#", ProjectDataEditorHtmlImageEditBase64).
                Replace($"{templateKey}_ProjName#", System.Net.WebUtility.HtmlEncode(projInfo.Name)).
                Replace($"{templateKey}_ProjDesc#", System.Net.WebUtility.HtmlEncode(projInfo.Description)).
                Replace($"{templateKey}_ProjDate#", projInfo.Date.ToString()).
                Replace($"{templateKey}_ProjPassword#", projInfo.Password != null ? "****" : "").
                Replace($"{templateKey}_ProjAutosave#", projInfo.bAutoSave ? nmMUI.nmMUISupport.ProjectDataEditorHtml_ParamOn : nmMUI.nmMUISupport.ProjectDataEditorHtml_ParamOff).
                Replace($"{templateKey}_ModelRows#", modelRowsHtml).
                Replace($"{templateKey}_TaskCount#", projInfo.Tasks.Count.ToString()).
                Replace($"{templateKey}_Tasks#", tasks).
                Replace($"{templateKey}_ProtocolPointCount#", projInfo.CalcProtocol.Count.ToString());

            // Each call replaces tmpProjectTest.htm with the page in UTF-8. File errors here
            // propagate to the caller, unlike in SaveHTMLToTMPPath.
            string fileForTest = Path.Combine(Application.LocalUserAppDataPath, "tmpProjectTest.htm");
            if (File.Exists(fileForTest))
            {
                File.Delete(fileForTest);
            }
            File.WriteAllText(fileForTest, projectHtml, Encoding.UTF8);
            return projectHtml;
        }

        /// <summary>
        /// The display name comes from the project and the path from the file's local path;
        /// fileType is inserted unencoded.
        /// </summary>
        private static string FormatModelFileRowsHtml(nmProjInfoCls projInfo, nmDataFileInfoCln files, string template, string fileType)
        {
            string templateKey = nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplateKey;
            StringBuilder sbRowsHtml = new StringBuilder();
            foreach (nmDataFileInfo fileInfo in files)
            {
                sbRowsHtml.AppendLine(
                    template.
                    Replace($"{templateKey}_FileName#", System.Net.WebUtility.HtmlEncode(projInfo.FileGetDisplayName(fileInfo))).
                    Replace($"{templateKey}_FileType#", fileType).
                    Replace($"{templateKey}_FilePath#", System.Net.WebUtility.HtmlEncode(fileInfo.LocalPath))
                );
            }
            return sbRowsHtml.ToString();
        }

        /// <summary>
        /// Saved files show the file-name part of Destination (dir\run.log gives run.log), with
        /// Source as the path.
        /// </summary>
        private static string FormatModelFileRowsHtml(nmModelSafeFileInfo[] files, string template, string fileType)
        {
            string templateKey = nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplateKey;
            StringBuilder sbRowsHtml = new StringBuilder();
            foreach (nmModelSafeFileInfo fileInfo in files)
            {
                sbRowsHtml.AppendLine(
                    template.
                    Replace($"{templateKey}_FileName#", System.Net.WebUtility.HtmlEncode(System.IO.Path.GetFileName(fileInfo.Destination))).
                    Replace($"{templateKey}_FileType#", fileType).
                    Replace($"{templateKey}_FilePath#", System.Net.WebUtility.HtmlEncode(fileInfo.Source))
                );
            }
            return sbRowsHtml.ToString();
        }

        /// <summary>
        /// The row index runs across all files without restarting: two files with 3 and 2
        /// parameters give indices 1 to 5.
        /// </summary>
        private static string FormatModelParamRowsHtml(nmProjInfoCls projInfo, nmDataFileInfoCln files, string template)
        {
            string templateKey = nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplateKey;
            StringBuilder sbRowsHtml = new StringBuilder();
            int index = 1;
            foreach (nmDataFileInfo fileInfo in files)
            {
                foreach(nmFileParamInfo paramInfo in fileInfo.Params)
                {
                    object cellValue = nmConverter.DefaultToCellValue(paramInfo.defaultValue);
                    // A missing default shows as &nbsp; and is left unencoded so that it stays an
                    // entity.
                    if (cellValue == null)
                    {
                        cellValue = "&nbsp;";
                    }
                    else
                    {
                        double val;
                        // Values that parse as a double under the current culture are rounded by
                        // nmMathHelper.SmartRound before encoding; other text is encoded as it is.
                        if(Double.TryParse(cellValue.ToString(), out val))
                        {
                            cellValue = nmMathHelper.SmartRound(val, 999, 4);
                        }
                        cellValue = System.Net.WebUtility.HtmlEncode(cellValue.ToString());
                    }
                    // Text parameters get &nbsp; in the string-ID column instead of an ID lookup.
                    sbRowsHtml.AppendLine(
                        template.
                        Replace($"{templateKey}_ParamIndex#", index.ToString()).
                        Replace($"{templateKey}_ParamName#", System.Net.WebUtility.HtmlEncode(projInfo.ParamGetDisplayName(paramInfo.ID, true))).
                        Replace($"{templateKey}_ParamStrID#", paramInfo.isText ? "&nbsp;" : System.Net.WebUtility.HtmlEncode(projInfo.GetStringID(paramInfo.ID))).
                        Replace($"{templateKey}_ParamDesc#", System.Net.WebUtility.HtmlEncode(paramInfo.Description)).
                        Replace($"{templateKey}_ParamVal#", cellValue.ToString())
                    );
                    ++index;
                }
            }
            return sbRowsHtml.ToString();
        }

        public static string BuildModelDataEditorHtml(nmProjInfoCls projInfo, nmModelInfo m)
        {
            // Reloads the six model templates. File rows are then built in the order input,
            // output, saved and joined by line breaks; their type labels are fixed Russian
            // literals rather than nmMUISupport strings.
            LoadModelDataEditorHtmlTemplates();

            // model files
            string fileRows = String.Join("\r\n",
                FormatModelFileRowsHtml(projInfo, m.InFiles, nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_ModelInFileRow, "Входной"),
                FormatModelFileRowsHtml(projInfo, m.OutFiles, nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_ModelOutFileRow, "Выходной"),
                FormatModelFileRowsHtml(m.SafeFiles, nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_ModelSafeFileRow, "Сохраняемый")
            );

            // model params
            string inParamRows = FormatModelParamRowsHtml(projInfo, m.InFiles,nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_ModelInParamRow);
            // Parameter rows come only from input and output files, and the output numbering
            // restarts at 1 because each call counts on its own; saved files add no parameter
            // rows.
            string outParamRows = FormatModelParamRowsHtml(projInfo, m.OutFiles,nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_ModelOutParamRow);

            // build localized by model template
            string templateKey = nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplateKey;
            // The approximation placeholder gets the localized on or off text, depending on
            // ApproximationModel.Use.
            string modelHtml = nmMUI.nmMUISupport.ProjectDataEditorHtmlTemplate_Model.
                Replace($"{templateKey}_ImageEdit#", ProjectDataEditorHtmlImageEditBase64).
                Replace($"{templateKey}_ModelName#", System.Net.WebUtility.HtmlEncode(m.Name)).
                Replace($"{templateKey}_ModelDesc#", System.Net.WebUtility.HtmlEncode(m.Description)).
                Replace($"{templateKey}_ModelConnection#", System.Net.WebUtility.HtmlEncode(m.connectionSettingsUID)).
                Replace($"{templateKey}_ModelExePath#", System.Net.WebUtility.HtmlEncode(m.LocalPath)).
                Replace($"{templateKey}_ModelRunType#", System.Net.WebUtility.HtmlEncode(m.ExeTypeName)).
                Replace($"{templateKey}_ModelTimeLimit#", FormatModelTimeLimitHtml(m)).
                Replace($"{templateKey}_ModelApproximation#", m.ApproximationModel.Use ? nmMUI.nmMUISupport.ProjectDataEditorHtml_ParamOn : nmMUI.nmMUISupport.ProjectDataEditorHtml_ParamOff).
                Replace($"{templateKey}_FileRows#", fileRows).
                Replace($"{templateKey}_InParamRows#", inParamRows).
                Replace($"{templateKey}_OutParamRows#", outParamRows);

            // As with the project page, replaces tmpModelTest.htm with the UTF-8 page and lets
            // file errors propagate.
            string fileForTest = Path.Combine(Application.LocalUserAppDataPath, "tmpModelTest.htm");
            if (File.Exists(fileForTest))
            {
                File.Delete(fileForTest);
            }
            File.WriteAllText(fileForTest, modelHtml, Encoding.UTF8);
            return modelHtml;
        }

        // End Project Editor 2024-01-15
    }
}
