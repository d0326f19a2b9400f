using System.Windows.Forms;
using nmGrid;
using nmGridProtocol;
using nmProjInfo;
using nmWinControls;

namespace nmStatus
{
	/// <summary>
	/// Расширение ячеек гриджей.
	/// </summary>
	internal static class DataGridViewColumnEx
	{
		//Получение информации о столбце гриджа.
		internal static dlgApproximationCompare.ColumnInfo Info(this DataGridViewColumn col)
		{
			// Returns null when the Tag is null or holds another type, so callers must check
			// before use.
			return col.Tag is dlgApproximationCompare.ColumnInfo ? (dlgApproximationCompare.ColumnInfo)col.Tag : null;
		}
	}

	/// <summary>
	/// Расширение строк гриджей.
	/// </summary>
	internal static class DataGridViewRowEx
	{
		//Получение информации о строке гриджа.
		internal static dlgApproximationCompare.ModelsProtocolRow Info(this DataGridViewRow row)
		{
			// Same rule here: null unless the row's Tag holds a ModelsProtocolRow.
			return row.Tag is dlgApproximationCompare.ModelsProtocolRow ? (dlgApproximationCompare.ModelsProtocolRow)row.Tag : null;
		}
	}
}
