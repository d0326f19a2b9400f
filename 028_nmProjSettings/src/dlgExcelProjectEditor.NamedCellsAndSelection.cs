// Members of dlgExcelProjectEditor: parameters for the named cells of the workbook, and the editors for a
// cell selected in the workbook.
using System.Collections.Generic;
using Excel = Microsoft.Office.Interop.Excel;

namespace nmProjSettings
{
	public partial class dlgExcelProjectEditor
	{
		/// <summary>
		/// Adds a parameter for each named cell of the workbook that has none at its cell yet (named
		/// after it, the cell's value as the default value).
		/// </summary>
		private bool Synhronize(List<Excel.Name> names, nmShared.nmExcelParams excelParams)
		{
			foreach (Excel.Name name in names)
			{
				Excel.Range range = name.RefersToRange;
				string sSheetName = range.Worksheet.Name;
				string sAddress = range.Address;
				if (null == excelParams.GetParamByCoor(sSheetName, sAddress))
					excelParams.AddNewParam(sSheetName, sAddress, name.Name, 0, range.Value2 ?? "");
			}
			return true;
		}

		/// <summary>
		/// A cell selected in the workbook: the parameter at that cell, or a new one there.
		/// </summary>
		private void _ExcelBook_SheetSelectionChangeSafe(Excel.Range Target)
		{
			nmShared.nmExcelFile excelFile = GetCurrentExcelFile();
			if (null == (object)excelFile)
				return;
			string sSheetName = Target.Worksheet.Name;
			string sAddress = Target.Address;
			nmShared.nmExcelParam param = excelFile.InParams.GetParamByCoor(sSheetName, sAddress);
			bool bIsInParam = null != param;
			if (!bIsInParam)
				param = excelFile.OutParams.GetParamByCoor(sSheetName, sAddress);
			if (null != param)
			{
				InitExcelEditorsToOldParam(bIsInParam, param);
				SelectParamInLV(bIsInParam, param);
			}
			else
			{
				object value = Target.Value2;
				InitExcelEditorsToNewParam(sSheetName, sAddress, null == value ? "" : value.ToString());
			}
		}
	}
}
