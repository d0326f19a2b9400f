using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using nmProjInfo;
using nmShared;
using nmMUI;
using Microsoft.Win32;
using nmThreadCore;
using nmTextView;
using nmGrid;

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : UserControl, IDetailControl
    {
        /// <summary>
        /// Marks the selected parameter or output array in the data file text view and syncs the
        /// grids. Other node kinds, unresolved elements and a missing owning file clear the text
        /// selection. A parameter whose LinkType is not File returns with the selection and grids
        /// left as they were.
        /// </summary>
        protected void SelectCurrentNodeInStandartTextFile()
        {
            TreeNode ndCur = trvMain.SelectedNode;
            if (!nmTvMainHelper.IsParam(ndCur) && !nmTvMainHelper.IsArrayOut(ndCur))
            {
                dfFileTextClearSelection();
                return;
            }
            object curElem = m_ProjInfo.ElemFromID(ndCur.Tag);
            if (curElem == null)
            {
                SharedLog.AddToLogAssert("nmProjSettingsAuto.SelectCurrentNodeInStandartTextFile: элемент не получен по узлу дерева '" + ndCur.Text + ".'");
                dfFileTextClearSelection();
                return;
            }
            if(curElem is nmFileParamInfo && ((nmFileParamInfo)curElem).LinkType != nmFileParamLinkType.File)
            {
                return;
            }
            // вычислим нужный узел из листа файлов и внесем его в TextView
            nmDataFileInfo datFileCur = (nmDataFileInfo)m_ProjInfo.ElemFromID(TvNodeChainToFileFromNode(ndCur).Tag);
            if (datFileCur == null)
            {

                SharedLog.AddToLogAssert("nmProjSettingsAuto.SelectCurrentNodeInStandartTextFile: файл не найден по узлу дерева '" + ndCur.Text + "'.");
                dfFileTextClearSelection();
                return;
            }
            // This is skipped while the text view itself is changing selection, so a change that
            // started there is not pushed back into it. Grid sync below still runs.
            if (!dfFileText_SelectionChanged_InProcess)
            {
                // сформируем объект-пустышку, куда перенесем найденное
                nmElemTextPos ep = new nmElemTextPos();
                try
                {
                    // The position lookup only decides whether to select, because Select is given
                    // the element itself. If the lookup throws, the error is logged and ep keeps
                    // the empty object created above, whose fields then decide the check below.
                    ep = (curElem is nmFileParamInfo) ? 
                        nmRichEditHelper.ParamPosGet(dfFileText, datFileCur, (nmFileParamInfo)curElem) : 
                        nmRichEditHelper.ArrayPosGet(dfFileText, datFileCur, (nmArrayInfo)curElem);
                    SharedLog.AddToLogAssertIf("nmProjSettingsAuto.SelectCurrentNodeInStandartTextFile: не был получен элемент для TextView по найденному объекту.", ep == null);
                }
                catch (Exception ex)
                {
                    SharedLog.AddToLog("nmProjSettingsAuto.SelectCurrentNodeInStandartTextFile", ex, true);
                }

                if (ep != null && ep.iSelStart >= 0 && ep.iSelLen >= 0)
                {
                    dfFileText.Select(curElem, true, true);
                }
            }
            // Only parameters are passed on to the grids; output arrays are not.
            if (curElem is nmFileParamInfo)
            {
                SelectParamCurrentToGrids((nmFileParamInfo)curElem);
            }
        }

        /// <summary>
        /// Builds the input list table, with headers in row 0 and then one row per distinct
        /// parameter name across the input files of all models. Two passes are needed because the
        /// row count must be known before the array is allocated.
        /// </summary>
#if false // repeat of nmProjSettingsAuto.ListGrids.cs
        protected void FillInputListGrid()
        {
            // объект axCollection.Collection -  это 'общий для всех список элементов', точно, как в VB
            // он нам понадобится позже. Пока создадим его сразу.
            nmCollection clnAllParamNames = new nmCollection();
            // теперь узнаем все входные параметры, включая ссылочные из выходных
            int i;
            // An outLink input is listed only when its target resolves to an outFile parameter. A
            // missing target, or one of another type, is skipped, and the second pass below must
            // skip the same ones. Names are kept in first-seen order by linear search, so the cost
            // grows with the square of the parameter count.
            foreach (nmModelInfo curModel in m_ProjInfo.Models)
            {
                // просмотрим входные файлы модели
                foreach (nmDataFileInfo nmdfiModelInFile in curModel.InFiles)
                {
                    // переберем теперь все параметры, которых нет в списке
                    foreach (nmFileParamInfo nmfpiCurInParam in nmdfiModelInFile.Params)
                    {
                        // тут запросто может оказаться ссылка на выходной параметр :-)
                        if (nmFileParamType.outLink == nmfpiCurInParam.Type)
                        {
                            // получим на него ссылку
                            nmFileParamInfo nmfpiModelOutParam = (nmFileParamInfo)m_ProjInfo.ElemFromID(nmfpiCurInParam.RefID);
                            // проверим, что это был файловый параметр, иначе пропустим его нафиг
                            if (nmfpiModelOutParam == null || nmFileParamType.outFile != nmfpiModelOutParam.Type)
                                continue;
                        }
                        // проверим, есть ли такой параметр в списке
                        for (i = 0; i < clnAllParamNames.Count && !m_ProjInfo.ParamGetName(nmfpiCurInParam).Equals(clnAllParamNames.Item(i).ToString()); i++);
                        // если не было - надо добавить
                        if (i == clnAllParamNames.Count)
                            clnAllParamNames.Add(m_ProjInfo.ParamGetName(nmfpiCurInParam));
                    } // цикл по параметрам в списке входных файлов данной модели
                } // цикл по спискам входных файлов моделей
            }
            // теперь известны все имена параметров, заполним таблицу
            int iMaxRow = clnAllParamNames.Count + 1;
            // The columns are 0 ID, 1 name, 2 module, 3 input file, 4 description and 5 initial
            // value.
            object[,] axValueArr = new object[iMaxRow, 6];
            axValueArr[0, 0] = "ID";
            axValueArr[0, 1] = nmMUISupport.nmProjSettingsAutoFillInputListGridName;
            axValueArr[0, 2] = nmMUISupport.nmProjSettingsAutoFillInputListGridModule;
            axValueArr[0, 3] = nmMUISupport.nmProjSettingsAutoFillInputListGridInputFile;
            axValueArr[0, 4] = nmMUISupport.nmProjSettingsAutoFillInputListGridDescriprion;
            axValueArr[0, 5] = nmMUISupport.nmProjSettingsAutoFillInputListGridInitValue;
            
            for (i = 1; i < iMaxRow; i++)
                axValueArr[i, 1] = clnAllParamNames.Item(i - 1);

            // теперь перебираем известные параметры и выискиваем их идентификаторы,
            // модули и входные файлы
            foreach (nmModelInfo nmmiCurModel in m_ProjInfo.Models)
            {
                string sModule = nmmiCurModel.Name;
                foreach (nmDataFileInfo nmdfiModelInFile in nmmiCurModel.InFiles)
                {
                    string sFile = nmdfiModelInFile.Name;
                    foreach (nmFileParamInfo nmfpiCurInParam in nmdfiModelInFile.Params)
                    {
                        // тут запросто может оказаться ссылка на выходной параметр :-)
                        if (nmFileParamType.outLink == nmfpiCurInParam.Type)
                        {
                            // получим на него ссылку
                            nmFileParamInfo nmfpiModelOutParam = (nmFileParamInfo)m_ProjInfo.ElemFromID(nmfpiCurInParam.RefID);
                            // проверим, что это был файловый параметр, иначе пропустим его нафиг
                            if (nmfpiModelOutParam == null || nmFileParamType.outFile != nmfpiModelOutParam.Type)
                                continue;
                        }

                        // идентификатор
                        string sCurName = m_ProjInfo.ParamGetName(nmfpiCurInParam);
                        // теперь надо найти строку для данного параметра
                        for (i = 1; i < iMaxRow && !sCurName.Equals(axValueArr[i, 1]); i++) ;
                        // The row lookup just above relies on the first pass having collected this
                        // name under the same outLink filter. If the two filters ever differ, i
                        // reaches iMaxRow and this write goes out of range. innerParam parameters
                        // get an empty ID cell.
                        axValueArr[i, 0] = nmFileParamFormatType.innerParam == nmfpiCurInParam.Format.FormatType ?
                            "" : m_ProjInfo.GetStringID(nmfpiCurInParam); // идентификатор
                        // A name used in several models gets a single row. The module, file and
                        // description of each occurrence are joined with line breaks, so T in
                        // models A and B shows "A\r\nB" as its module.
                        axValueArr[i, 2] = axValueArr[i, 2] == null ? sModule : axValueArr[i, 2].ToString() + "\r\n" + sModule;
                        axValueArr[i, 3] = axValueArr[i, 3] == null ? sFile : axValueArr[i, 3].ToString() + "\r\n" + sFile;
                        axValueArr[i, 4] = axValueArr[i, 4] == null ? nmfpiCurInParam.Description : axValueArr[i, 4].ToString() + "\r\n" + nmfpiCurInParam.Description;
                        // The ID and initial value cells are overwritten, so for a shared name the
                        // last occurrence wins.
                        axValueArr[i, 5] = nmConverter.DefaultToCellValue(nmfpiCurInParam.defaultValue);
                    } // цикл по параметрам в списке входных файлов данной модели
                } // цикл по спискам входных файлов моделей
            } // цикл по моделям
            // перезаполним и редуцируем представление
            bool bRedrawOld = grdInput.Redraw;
            grdInput.Redraw = false;
            try
            {
                grdInput.Grid.WordWrap = true;
                grdInput.ValueArr = axValueArr;

                // The current tree parameter is reselected after ValueArr has replaced the rows.
                SelectParamCurrentToGrids(nmTvMainHelper.ToParamInfo(m_ProjInfo, trvMain.SelectedNode));

                if (m_ProjInfo.GridSettings == null)
                    m_ProjInfo.GridSettings = new nmProjInfoGridStoredSettings();
                if (m_ProjInfo.GridSettings.InList.ColumnArr == null)
                {
                    // создаем ColumnArr, если его на самом деле нет
                    nmGridColumnInfo[] nmgcInd = new nmGridColumnInfo[6];
                    for (int j = 0; j < 6; j++)
                    {
                        nmgcInd[j] = new nmGridColumnInfo(false);
                        // Only the description column (4) is editable, and not even that when the
                        // panel is password protected.
                        nmgcInd[j].ReadOnly = this.PasswordProtected || j != 4;
                        nmgcInd[j].Default = false;
                        nmgcInd[j].Format = "G";
                        nmgcInd[j].TextAlign = nmGridAlingnment.nmgaHorzWide | nmGridAlingnment.nmgaVertWide;

                    } // цикл по столбцам, формируя надписи
                    m_ProjInfo.GridSettings.InList.ColumnArr = CorrectSaveColumnArr(nmgcInd, 6);
                }
                else if (m_ProjInfo.GridSettings.InList.ColumnArr.Length < 5)
                {
                    // в этой чудесной схеме никто не мог отследить факта появления нового столбца (High vs Low value)
                    // поэтому фиксим на горячу ругу
                    List<nmGridColumnInfo> axColl = new List<nmGridColumnInfo>(m_ProjInfo.GridSettings.InList.ColumnArr);
                    // Stored layouts with fewer than 5 entries are padded up to 6 by copying the
                    // last stored column. For example, 3 stored columns get copies at indices 3, 4
                    // and 5. The copies are read-only only when password protected.
                    for (int j = m_ProjInfo.GridSettings.InList.ColumnArr.Length; j <= 5; j++)
                    {
                        nmGridColumnInfo nmgciCur = m_ProjInfo.GridSettings.InList.ColumnArr[m_ProjInfo.GridSettings.InList.ColumnArr.Length - 1].CreateCopy();
                        nmgciCur.TextAlign = nmGridAlingnment.nmgaHorzWide | nmGridAlingnment.nmgaVertWide;
                        nmgciCur.ReadOnly = this.PasswordProtected;
                        axColl.Add(nmgciCur);
                    }
                    m_ProjInfo.GridSettings.InList.ColumnArr = axColl.ToArray();
                }

                foreach (nmGridColumnInfo curCol in m_ProjInfo.GridSettings.InList.ColumnArr)
                {
                    // Format is forced to "G" on every fill, including for layouts taken from
                    // stored settings.
                    curCol.Format = "G";
                }


                // Columns are rebuilt from stored settings only while the flag is set. Once it is
                // cleared, later refills leave the grid's columns as they are.
                if (m_bRecreateGridColumns_InParam)
                {
                    grdInput.ColumnArr = CorrectLoadColumnArr(m_ProjInfo.GridSettings.InList.ColumnArr, 6);
                }
                m_bRecreateGridColumns_InParam = false;
                // This is applied on every fill, so a change in password protection reaches the
                // description column even when the columns were not rebuilt.
                grdInput.ColumnArr[4].ReadOnly = this.PasswordProtected;
            }
            finally
            {
                // Redraw is restored in finally, so a failure while filling does not leave the
                // grid with drawing turned off.
                grdInput.Redraw = bRedrawOld;
            }
        }

        protected void FillInputListGridIfSelected()
        {
        }
        //------------------------> Процедура заполнения списка выходных параметров
        protected void FillOutputListGrid()
        {
            int i;
            // объект axCollection.Collection -  это 'общий для всех список элементов', точно, как в VB
            // он нам понадобится позже. Пока создадим его сразу.
            nmCollection clnAllParamNames = new nmCollection();
            // теперь узнаем все выходные параметры
            foreach (nmModelInfo nmmiCurModel in m_ProjInfo.Models)
            {
                // просмотрим выходные файлы модели
                foreach (nmDataFileInfo nmdfiModelOutFile in nmmiCurModel.OutFiles)
                {
                    // переберем теперь все параметры, которых нет в списке
                    foreach (nmFileParamInfo nmfpiCurOutParam in nmdfiModelOutFile.Params)
                    {
                        // проверим, есть ли такой параметр в списке выхоных параметров
                        for (i = 0; i < clnAllParamNames.Count && !m_ProjInfo.ParamGetName(nmfpiCurOutParam).Equals(clnAllParamNames.Item(i).ToString()); i++) ;
                        // если не было - надо добавить
                        if (i == clnAllParamNames.Count)
                            clnAllParamNames.Add(m_ProjInfo.ParamGetName(nmfpiCurOutParam));
                    } // цикл по параметрам в списке выходных файлов данной модели
                } // цикл по спискам выходных файлов моделей
            }

            // теперь известны все имена параметров, заполним таблицу
            int iMaxRow = clnAllParamNames.Count + 1;
            // All output parameters are listed here, with no link filter. The columns are 0 ID, 1
            // name, 2 module, 3 output file, 4 and 5 the modules and input files that take the
            // value, 6 description and 7 initial value.
            object[,] axValueArr = new object[iMaxRow, 8];
            axValueArr[0, 0] = "ID";
            axValueArr[0, 1] = nmMUISupport.nmProjSettingsAutoFillOutputListGridName;
            axValueArr[0, 2] = nmMUISupport.nmProjSettingsAutoFillOutputListGridModule;
            axValueArr[0, 3] = nmMUISupport.nmProjSettingsAutoFillOutputListGridOutputFile;
            axValueArr[0, 4] = nmMUISupport.nmProjSettingsAutoFillOutputListGridTransferModule;
            axValueArr[0, 5] = nmMUISupport.nmProjSettingsAutoFillOutputListGridTransferFile;
            axValueArr[0, 6] = nmMUISupport.nmProjSettingsAutoFillOutputListGridDescriprion;
            axValueArr[0, 7] = nmMUISupport.nmProjSettingsAutoFillOutputListGridInitValue;

            for (i = 1; i < iMaxRow; i++)
                axValueArr[i, 1] = clnAllParamNames.Item(i - 1);

            // теперь перебираем известные параметры и выискиваем их идентификаторы,
            // модули и выходные файлы
            foreach (nmModelInfo nmmiCurModel in m_ProjInfo.Models)
            {
                string sModule = nmmiCurModel.Name;
                foreach (nmDataFileInfo nmdfiModelOutFile in nmmiCurModel.OutFiles)
                {
                    string sFile = nmdfiModelOutFile.Name;
                    foreach (nmFileParamInfo nmfpiCurOutParam in nmdfiModelOutFile.Params)
                    {
                        string sCurName = m_ProjInfo.ParamGetName(nmfpiCurOutParam);
                        // теперь надо найти строку для данного параметра
                        for (i = 1; i < iMaxRow && !sCurName.Equals(axValueArr[i, 1]); i++);
                        axValueArr[i, 0] = m_ProjInfo.GetStringID(nmfpiCurOutParam); // идентификатор
                        axValueArr[i, 2] = axValueArr[i, 2] == null ? sModule : axValueArr[i, 2].ToString() + "\r\n" + sModule;
                        axValueArr[i, 3] = axValueArr[i, 3] == null ? sFile : axValueArr[i, 3].ToString() + "\r\n" + sFile;
                        axValueArr[i, 6] = axValueArr[i, 6] == null ? nmfpiCurOutParam.Description : axValueArr[i, 6].ToString() + "\r\n" + nmfpiCurOutParam.Description;
                        axValueArr[i, 7] = nmConverter.DefaultToCellValue(nmfpiCurOutParam.defaultValue);
                        // а теперь будем заполнять ссылочки - это безопасно, т.к. заполнять пойдем только известных генералов
                        foreach (nmModelInfo nmmiCurModel1 in m_ProjInfo.Models)
                        {
                            string sModule1 = nmmiCurModel1.Name;
                            foreach (nmDataFileInfo nmdfiModelOutFile1 in nmmiCurModel1.InFiles)
                            {
                                string sFile1 = nmdfiModelOutFile1.Name;
                                foreach (nmFileParamInfo nmfpiCurOutParam1 in nmdfiModelOutFile1.Params)
                                {
                                    // Every outLink input parameter whose RefID equals this
                                    // output's ID adds its model and file to the transfer columns.
                                    // This scan over all inputs of all models runs once per output
                                    // parameter, so the cost is outputs times inputs.
                                    if(nmFileParamType.outLink == nmfpiCurOutParam1.Type && nmfpiCurOutParam.ID == nmfpiCurOutParam1.RefID)
                                    {
                                        axValueArr[i, 4] = axValueArr[i, 4] == null ? sModule1 : axValueArr[i, 4].ToString() + "\r\n" + sModule1;
                                        axValueArr[i, 5] = axValueArr[i, 5] == null ? sFile1 : axValueArr[i, 5].ToString() + "\r\n" + sFile1;
                                    }
                                } // цикл по параметрам в списке входных файлов данной модели
                            } // цикл по спискам входных файлов моделей
                        } // цикл по моделям
                        axValueArr[i, 6] = nmfpiCurOutParam.Description;
                    } // цикл по параметрам в списке выходных файлов данной модели
                } // цикл по спискам выходных файлов моделей
            } // цикл по моделям
            // перезаполним и редуцируем представление
            bool bRedrawOld = grdOutput.Redraw;
            grdOutput.Redraw = false;
            try
            {
                grdOutput.Grid.WordWrap = true;
                grdOutput.ValueArr = axValueArr;

                SelectParamCurrentToGrids(nmTvMainHelper.ToParamInfo(m_ProjInfo, trvMain.SelectedNode));

                if (m_ProjInfo.GridSettings == null)
                    m_ProjInfo.GridSettings = new nmProjInfoGridStoredSettings();
                if (m_ProjInfo.GridSettings.OutList.ColumnArr == null)
                {
                    // создаем ColumnArr, если его на самом деле нет
                    nmGridColumnInfo[] nmgcInd = new nmGridColumnInfo[8];
                    for (i = 0; i < 8; i++)
                    {
                        nmgcInd[i] = new nmGridColumnInfo(false);
                        // Only the description column (6) is editable, and not even that when the
                        // panel is password protected.
                        nmgcInd[i].ReadOnly = this.PasswordProtected || i != 6;
                        nmgcInd[i].Default = false;
                        nmgcInd[i].Format = "G";
                        nmgcInd[i].TextAlign = nmGridAlingnment.nmgaHorzWide | nmGridAlingnment.nmgaVertWide;
                    } // цикл по столбцам, формируя надписи
                    m_ProjInfo.GridSettings.OutList.ColumnArr = CorrectSaveColumnArr(nmgcInd, 8);
                }
                else if (m_ProjInfo.GridSettings.OutList.ColumnArr.Length < 7)
                {
                    // в этой чудесной схеме никто не мог отследить факта появления нового столбца (High vs Low value)
                    // поэтому фиксим на горячу ругу
                    List<nmGridColumnInfo> axColl = new List<nmGridColumnInfo>(m_ProjInfo.GridSettings.OutList.ColumnArr);
                    // This is the same padding as in the input list: fewer than 7 stored entries
                    // are extended to 8 by copying the last one.
                    for (i = m_ProjInfo.GridSettings.OutList.ColumnArr.Length; i <= 7; i++)
                    {
                        nmGridColumnInfo nmgciCur = m_ProjInfo.GridSettings.OutList.ColumnArr[m_ProjInfo.GridSettings.OutList.ColumnArr.Length - 1].CreateCopy();
                        nmgciCur.TextAlign = nmGridAlingnment.nmgaHorzWide | nmGridAlingnment.nmgaVertWide;
                        nmgciCur.ReadOnly = this.PasswordProtected;
                        axColl.Add(nmgciCur);
                    }
                    m_ProjInfo.GridSettings.OutList.ColumnArr = axColl.ToArray();
                }

                foreach (nmGridColumnInfo curCol in m_ProjInfo.GridSettings.OutList.ColumnArr)
                {
                    curCol.Format = "G";
                }

                if (m_bRecreateGridColumns_OutParam)
                {
                    grdOutput.ColumnArr = CorrectLoadColumnArr(m_ProjInfo.GridSettings.OutList.ColumnArr, 8);
                }
                m_bRecreateGridColumns_OutParam = false;
                grdOutput.ColumnArr[6].ReadOnly = this.PasswordProtected;
            }
            finally
            {
                grdOutput.Redraw = bRedrawOld;
            }
        }

        private void FillOutputListGridIfSelected()
        {
        }

        private void FillAllParamsListIfSelected()
        {
            // This flag is set while the all-parameters grid is being changed from elsewhere, so a
            // refill does not run in the middle of that change.
            if (_grdAllParams_IgnoreUpdating)
                return;

            if (tabMain.SelectedTab == tbpAllParams)
            {
                // A model or data file node is its own filter, and an executable file or parameter
                // node uses its parent. Any other node means no filter, and 0 is passed below.
                TreeNode nd = trvMain.SelectedNode;
                if (nmTvMainHelper.IsModel(nd) || nmTvMainHelper.IsFileDat(nd))
                    _ndAllParamsCurFilter = nd;
                else if (nmTvMainHelper.IsFileExe(nd))
                    _ndAllParamsCurFilter = nd.Parent;
                else if (nmTvMainHelper.IsParam(nd))
                    _ndAllParamsCurFilter = nd.Parent;
                else
                    _ndAllParamsCurFilter = null;

                this.m_RedrawDriver.SetRedraw(false);
                try
                {
                    // For an executable file node the model is looked up from its parent's Tag,
                    // otherwise from the node's own Tag. The left panel is shown only for the two
                    // model types checked here.
                    nmModelInfo mi = nd == null || nd.Tag == null ? null : nmTvMainHelper.IsFileExe(nd) ? this.m_ProjInfo.IdToModel((uint)nd.Parent.Tag) : this.m_ProjInfo.IdToModel((uint)nd.Tag);
                    splitContainerAllParams.Panel1Collapsed = mi == null || nmModelTypeGuides.standartModel != mi.ModelTypeGuid && nmModelTypeGuides.MathcadModel != mi.ModelTypeGuid;
                    pbSplitContainerAllParamsPanelsChange.Enabled = !splitContainerAllParams.Panel1Collapsed;

                    this.grdAllParams.SetProjInfo(this.m_ProjInfo, _ndAllParamsCurFilter == null ? 0 : Convert.ToUInt32(_ndAllParamsCurFilter.Tag));
                    if (nmTvMainHelper.IsParam(nd))
                        this.grdAllParams.SelectParam(nmTvMainHelper.ToParamInfo(m_ProjInfo, nd));

                }
                catch (Exception)
                {
                }

                // Redraw is turned back on after the catch, so a swallowed failure still leaves
                // drawing enabled.
                this.m_RedrawDriver.SetRedraw(true);
            }
        }

        /// <summary>
        /// Builds model items and links for the transfer link editor and selects the item that
        /// matches the tree selection. It runs only while its tab is active.
        /// </summary>
        private void FillTransferLinksIfSelected()
        {
            if (_transLinkEditor_IgnoreUpdating)
                return;

            if (tabMain.SelectedTab != tbpTransferLinks)
                return;

            this.SetRedraw(false);

            //если уже присутствует, то выходим, чтобы не было рекурсивного вызова     
            bool ignore = _transLinkEditor_IgnoreUpdating;
            _transLinkEditor_IgnoreUpdating = true;

            try
            {
                var models = new List<nmTransferLinkEditor.Model>();
                var links = new List<nmTransferLinkEditor.Link>();

                //заполним входы и ссылки
                if (m_ProjInfo != null)
                {
                    foreach (var curModel in m_ProjInfo.SortModels())
                    {
                        var m = curModel.Value;

                        var model = new nmTransferLinkEditor.Model();
                        model.Id = (int)m.ID;
                        model.Name = m.Name;

                        foreach (nmDataFileInfo inFile in m.InFiles)
                        {
                            // File items and file-to-file links are added only for standard
                            // models, while parameter items are added for every model type.
                            if (nmModelTypeGuides.standartModel == m.ModelTypeGuid)
                            {
                                var item = new nmTransferLinkEditor.Model.Item(model.Id, (int)inFile.ID, inFile.Name, nmTransferLinkEditor.Model.Item.DataDirections.Input, nmTransferLinkEditor.Model.Item.DataTypes.File);
                                model.Inputs.Add(item.Id, item);

                                if (null != inFile.nmdfiTransferFile)
                                    links.Add(new nmTransferLinkEditor.Link((int)inFile.nmdfiTransferFile.ID, (int)inFile.ID));
                            }
                            foreach (nmFileParamInfo param in inFile.Params)
                            {
                                // innerParam inputs get no item. An outLink input adds a link from
                                // the referenced output to this parameter.
                                if (param.Format.FormatType != nmFileParamFormatType.innerParam)
                                {
                                    var item = new nmTransferLinkEditor.Model.Item(model.Id, (int)param.ID, m_ProjInfo.IdToFileParamName(param.ID), nmTransferLinkEditor.Model.Item.DataDirections.Input, nmTransferLinkEditor.Model.Item.DataTypes.Parameter);
                                    model.Inputs.Add(item.Id, item);
                                    if (param.Type == nmFileParamType.outLink)
                                        links.Add(new nmTransferLinkEditor.Link((int)param.RefID, (int)param.ID));
                                }
                            }
                        }
                        foreach (nmDataFileInfo outFile in m.OutFiles)
                        {
                            if (nmModelTypeGuides.standartModel == m.ModelTypeGuid)
                            {
                                var item = new nmTransferLinkEditor.Model.Item(model.Id, (int)outFile.ID, outFile.Name, nmTransferLinkEditor.Model.Item.DataDirections.Output, nmTransferLinkEditor.Model.Item.DataTypes.File);
                                model.Outputs.Add(item.Id, item);
                            }

                            foreach (nmFileParamInfo param in outFile.Params)
                            {
                                var item = new nmTransferLinkEditor.Model.Item(model.Id, (int)param.ID, m_ProjInfo.IdToFileParamName(param.ID), nmTransferLinkEditor.Model.Item.DataDirections.Output, nmTransferLinkEditor.Model.Item.DataTypes.Parameter);
                                model.Outputs.Add(item.Id, item);
                            }
                        }
                        models.Add(model);
                    }
                }

                transLinkEditor.UpdateData(models, links);

                // The value stays -1 when no project or no node is selected. A parameter node uses
                // the parameter's ID, and any other node uses the ID of the model found from the
                // selected element.
                int idInEditor = -1;
                TreeNode ndTreeSelected = trvMain.SelectedNode;
                if (m_ProjInfo != null && ndTreeSelected != null)
                {
                    nmProjInfoElemIndex ei = SelectedElem(true);
                    if (nmTvMainHelper.IsParam(ndTreeSelected))
                    {
                        idInEditor = (int)m_ProjInfo.IdFromIndex(ei);
                    }
                    else
                    {
                        nmModelInfo model = m_ProjInfo.ModelFromIndex(ei);
                        if (null != model)
                        {
                            idInEditor = (int)model.ID;
                        }
                    }

                }

                transLinkEditor.SelectedItemId = idInEditor;

            }
            catch (Exception)
            {
            }

            _transLinkEditor_IgnoreUpdating = ignore;

            this.SetRedraw(true);
        }

        protected nmGridCtl CurrentGrid
        {
            get
            {
                // Only the input and output list tabs have a grid, and callers return on null.
                if (tabMain.SelectedTab == tbpInputList)
                    return grdInput;
                else if (tabMain.SelectedTab == tbpOutputList)
                    return grdOutput;
                else
                    return null;
            }
        }

        protected void CurrentGridSort(nmGridSortDirection nmgsDirection)
        {
            nmGridCtl grdCur = CurrentGrid;
            if (grdCur == null)
                return;

            grdCur.Resort(grdCur.Grid.Col, nmgsDirection);
        }

        protected void CurrentGridChangeColWidth(int iColWidthDelta)
        {
            nmGridCtl grdCur = CurrentGrid;
            if (grdCur == null)
                return;
            int iCurCol = grdCur.Grid.Col;
            if (iCurCol < 0 || iCurCol >= grdCur.Grid.Cols)
                return;

            grdCur.CellAutoWidth = false;
            // The delta is scaled by 14.4 and truncated, so a delta of 10 adds 144 and a delta of
            // 1 adds 14. A result of 144 or less is ignored, so the width never drops to 144 or
            // below. Auto width is still switched off even when the new width is rejected.
            int iCurCellWidth = grdCur.Grid.ColWidth[iCurCol] + (int)(iColWidthDelta * 14.4);
            if (iCurCellWidth > 144)
                grdCur.Grid.ColWidth[iCurCol] = iCurCellWidth;
        }

        protected void CurrentGridChangeRowHeight(int iRowHeightDelta)
        {
            nmGridCtl grdCur = CurrentGrid;
            if (grdCur == null)
                return;
            int iCurRow = grdCur.Grid.Row;
            if (iCurRow < 0 || iCurRow >= grdCur.Grid.Rows)
                return;

            // This uses the same scaling and lower bound as the column width: a height of 144 or
            // less is not applied.
            int iCurCellHeight = grdCur.Grid.RowHeight[iCurRow] + (int)(iRowHeightDelta * 14.4);
            if (iCurCellHeight > 144)
                grdCur.Grid.RowHeight[iCurRow] = iCurCellHeight;
        }

        /// <summary>
        /// Subkeys are named after the controls' Name properties. RegLoadSettings opens most of
        /// them by literal names, so renaming a control leaves its saved values unread.
        /// </summary>
        public void RegSaveSettings(RegistryKey regKey)
        {
            _regKey = regKey;

            RegistryKey regKeyTrv = regKey.CreateSubKey(trvMain.Name);
            regKeyTrv.SetValue("Width", trvMain.Width);
            regKeyTrv.SetValue("Height", trvMain.Height);

            RegistryKey regKey2 = regKey.CreateSubKey(trvTemplates.Name);
            regKey2.SetValue("Visible", _visibleTemplates ? 1 : 0);
            // When a panel is hidden, the stored field's height is written instead of the
            // control's current height.
            regKey2.SetValue("Height", _visibleTemplates ? trvTemplates.Height : _elemHeight2);

            RegistryKey regKey3 = regKey.CreateSubKey(lvModelTypes.Name);
            regKey3.SetValue("Visible", _visibleModelTypes ? 1 : 0);
            regKey3.SetValue("Height", _visibleModelTypes ? lvModelTypes.Height : _elemHeight1);

            RegistryKey regKey4 = regKey.CreateSubKey(pnlRefPoints.Name);
            regKey4.SetValue("Height", pnlRefPoints.Height);

            regKey.CreateSubKey("spltTemplatesBase").SetValue("SplitPosition", spltTemplatesBase.SplitPosition);

        }

        /// <summary>
        /// Values are read back with an (int) cast. That holds for the DWORD values SetValue writes
        /// for an int, but a value of another type under these names makes the cast throw. Defaults
        /// apply when a value is absent: Visible 1, heights 40 and 160, split position 100.
        /// CreateSubKey also creates any missing key here.
        /// </summary>
        public void RegLoadSettings(RegistryKey regKey)
        {
            _regKey = regKey;

            RegistryKey regKeyTrv = regKey.CreateSubKey("trvMain");
            trvMain.Width = (int)regKeyTrv.GetValue("Width", trvMain.Width);
            trvMain.Height = (int)regKeyTrv.GetValue("Height", trvMain.Height);

            RegistryKey regKey1 = regKey.CreateSubKey("trvTemplates");
            _visibleTemplates = (int)regKey1.GetValue("Visible", 1) != 0;
            _elemHeight2 = (int)regKey1.GetValue("Height", 40);

            RegistryKey regKey2 = regKey.CreateSubKey("lvModelTypes");
            _visibleModelTypes = (int)regKey2.GetValue("Visible", 1) != 0;
            _elemHeight1 = (int)regKey2.GetValue("Height", 160);

            RegistryKey regKey3 = regKey.CreateSubKey("spltTemplatesBase");
            // The split position only goes into a cached field here; this method does not apply it
            // to the splitter.
            _spltTemplatesBase_SplitPosition_cached = (int)regKey3.GetValue("SplitPosition", 100);

            RegistryKey regKey4 = regKey.CreateSubKey(pnlRefPoints.Name);
            pnlRefPoints.Height = (int)regKey4.GetValue("Height", pnlRefPoints.Height);
        }

        /// <summary>
        /// The flag marks an update in progress. Exceptions from the image list refresh or the
        /// update are swallowed, so the flag is always cleared afterwards.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfo.nmProjInfoCls nmpiProj)
        {
            _projInfoUpdateLoaded = true;
            try
            {
                // Image lists are refreshed from the model library before the project contents are
                // loaded.
                nmProjInfo.iosoCAPIModelLibrary.UpdateImageListsFromMdlLib(ref this.imageListBig, ref this.imgListMain);
                ProjInfoUpdateInternal(ref nmpiProj);
            }
            catch (Exception)
            {
            }
            _projInfoUpdateLoaded = false;
        }
#endif
    }
}
