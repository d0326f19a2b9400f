using System;
using System.Windows.Forms;
using nmShared;

namespace nmGraphs
{
	/// <summary>
	/// Выбор параметров осей графика: списки хранят GraphParam, а в графике запоминается индекс
	/// колонки протокола (GraphParam.ArrIndex) выбранного параметра.
	/// </summary>
	public partial class nmGraphCtl
	{
		/// <summary>
		/// Position in the combo of the parameter of protocol column colIndex, or -1 when the list
		/// has no such parameter.
		/// </summary>
		private static int ColToComboIndex(ComboBox combo, int colIndex)
		{
			for (int i = 0; i < combo.Items.Count; i++)
			{
				if (combo.Items[i] is GraphParam && ((GraphParam)combo.Items[i]).ArrIndex == colIndex)
					return i;
			}
			return -1;
		}

		private static int ComboToColIndex(ComboBox combo)
		{
			return combo.SelectedItem is GraphParam ? ((GraphParam)combo.SelectedItem).ArrIndex : 0;
		}

		private void SetYCb2FirstCritIndex(int colIndex)
		{
			m_iCurYParamSelectedIndex = colIndex;
			SetCmbSelIndex(cbYParams, ColToComboIndex(cbYParams, colIndex));
		}

		private void SetXCb2SecondCritIndex(int colIndex)
		{
			m_iCurXParamSelectedIndex = colIndex;
			SetCmbSelIndex(cbXParams, ColToComboIndex(cbXParams, colIndex));
		}

		private void cbXParams_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_iCurXParamSelectedIndex = ComboToColIndex(cbXParams);
			AfterComboXYChanged();
		}

		private void cbYParams_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_iCurYParamSelectedIndex = ComboToColIndex(cbYParams);
			AfterComboXYChanged();
		}

		private void cbHistXPar_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_iCurHistXParamsSelectedIndex = ComboToColIndex(cbHistXPar);
			if (m_IsLoading || !IsInited)
				return;
			LockProjInfo();
			try
			{
				if (chbHistrAutoRedraw.Checked)
					UpdatePlot(false);
				else
					GraphPainterRedrawBackGroundOnly = true;
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		/// <summary>
		/// While loading or before the lists are filled only the index is kept; otherwise the plot
		/// follows at once with auto redraw, or waits for the apply button.
		/// </summary>
		private void AfterComboXYChanged()
		{
			if (m_IsLoading || !IsInited)
				return;
			LockProjInfo();
			try
			{
				if (chbXYAutoRedraw.Checked)
					UpdateAfterComboXYChanged();
				else
					GraphPainterRedrawBackGroundOnly = true;
			}
			finally
			{
				UnlockProjInfo();
			}
		}
	}
}
