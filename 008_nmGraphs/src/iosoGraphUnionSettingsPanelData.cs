using System;

namespace nmGraphs
{
    /// <summary>
    /// Снимок состояния панели настроек объединения графиков (iosoGraphUnionSettingsPanelCore.Data):
    /// выбранные пункты списков, состояния переключателей и тексты полей.
    /// </summary>
    [Serializable]
    public class iosoGraphUnionSettingsPanelData
    {
        public int Index_cbXParams;
        public int Index_cbYParams;
        public int Index_cbHistXPar;

        public bool Checked_rbLinX;
        public bool Checked_rbLinY;
        public bool Checked_rbShowAll;
        public bool Checked_rbShowFiltered;
        public bool Checked_rbXYShowRangeAll;
        public bool Checked_rbXYShowRangeParetoOnly;
        public bool Checked_rbPercent;
        public bool Checked_rbNumberPnt;
        public bool Checked_rbLogX;
        public bool Checked_rbLogY;
        public bool Checked_chbHistrAutoRedraw;
        public bool Checked_chbxDetalization;
        public bool Checked_chBoxDrawLabel;
        public bool Checked_chbXYAutoRedraw;

        public string Text_tbLabelXValue;
        public string Text_tbLabelYValue;
        public string Text_tbAxisX;
        public string Text_tbAxisXVal;
        public string Text_tbAxisY;
        public string Text_tbAxisYVal;
        public string Text_tbParameters;
        public string Text_tbRowNum;
        public string Text_lblPictureFileSelected;
    }
}
