/*
 * Keeps one small arrow picture per task parameter floating over the output and synthetic grids:
 * an up arrow for on-top types, a down arrow for other types, and hidden for None.
 * ParamArrowsRecreate builds the pictures from the selected task's parameter lists,
 * ParamArrowsUpdate sets each picture's image and visibility, and ParamArrowsMove places each
 * picture in its grid row. The _arrowsOut and _arrowsSyn lists are indexed by parameter position,
 * so their counts must match the task's lists. When updating or moving throws, the pictures are
 * rebuilt without an update.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using nmGrid;
using nmMathParser;
using nmMUISupport;
using nmProjInfo;
using nmProjSettings;
using nmShared;
using nmWinControls;
using nmRegMUIConst;
using nmTaskSetting.Properties;

namespace nmTaskSetting;

public partial class nmTaskSettingCtl : UserControl, IDetailControl
{
	/// <summary>
	/// Both grids are cleared before the selection checks, so they lose their arrows even when no
	/// task is selected. With update false, the new pictures stay hidden until ParamArrowsUpdate
	/// runs.
	/// </summary>
	private void ParamArrowsRecreate(bool update)
	{
		ParamArrowsClear(grdOutput);
		ParamArrowsClear(grdSynthetic);

		if (m_ProjInfo == null) return;
		if (!m_ProjInfo.Tasks.SelectedExists) return;
		nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;

		if (task.OutParams != null)
		{
			// The loop variable is unused; one picture is added per parameter so that list
			// position i pairs with parameter i.
			foreach (nmOutTaskParamInfo param in task.OutParams)
				ParamArrowCreate(grdOutput, _arrowsOut);
		}

		if (task.SyntheticParams != null)
		{
			foreach (nmSyntheticTaskParamInfo param in task.SyntheticParams)
				ParamArrowCreate(grdSynthetic, _arrowsSyn);
		}

		if (update) ParamArrowsUpdate();
	}

	private void ParamArrowCreate(nmGridCtl grid, List<nmPictureBox> list)
	{
		var pbx = new nmPictureBox();
		pbx.SizeMode = PictureBoxSizeMode.StretchImage;
		pbx.Visible = false;
		pbx.BackColor = grid.GridBackColor;

		// Adding the picture to the grid's Controls and bringing it to the front draws it over the
		// grid cells.
		grid.Controls.Add(pbx);
		pbx.Parent = grid;
		pbx.BringToFront();
		list.Add(pbx);
	}

	private void ParamArrowsUpdate()
	{
		if (m_ProjInfo == null) return;
		if (!m_ProjInfo.Tasks.SelectedExists) return;

		// Any failure calls ParamArrowsRecreate(false); passing false keeps the rebuild from
		// calling back into this method.
		try
		{
			nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;

			for (int i = 0; i < _arrowsOut.Count; i++)
			{
				var pic = _arrowsOut[i];
				// Item(i) relies on the picture count matching OutParams.
				var param = task.OutParams.Item(i);		
				pic.Visible = param.Type != nmOutTaskParamType.nmOTPTNone;
				if (param.Type == nmOutTaskParamType.nmOTPTNone)
				{
					pic.Image = null;
					continue;
				}

				pic.Image = param.Type == nmOutTaskParamType.nmOTPTOntop
					            ? Resources.up_6282
					            : Resources.down_6282;
			}
			
			for (int i = 0; i < _arrowsSyn.Count; i++)
			{
				var pic = _arrowsSyn[i];
				var param = task.SyntheticParams.Item(i);		
				pic.Visible = param.Type != nmSyntheticTaskParamType.nmSTPTNone;
				if (param.Type == nmSyntheticTaskParamType.nmSTPTNone)
				{
					pic.Image = null;
					continue;
				}

				pic.Image = param.Type == nmSyntheticTaskParamType.nmSTPTOntop
					            ? Resources.up_6282
					            : Resources.down_6282;
			}

			ParamArrowsMove();
		}
		catch (Exception)
		{
			// one of the tasks must have changed
			ParamArrowsRecreate(false);
		}
	}

	private void ParamArrowsMove()
	{
		if (m_ProjInfo == null) return;
		if (!m_ProjInfo.Tasks.SelectedExists) return;
		
		try
		{
			int i = -1;
			// Row 0 is skipped, and arrows are placed only when the remaining rows equal the
			// picture count.
			if (grdOutput.RowCount - 1 == _arrowsOut.Count)
				for (int r = 1; r < grdOutput.RowCount; r++)
				{
					// Column 0 holds the 1-based parameter number, so a row showing 3 gets
					// _arrowsOut[2] whatever the row order.
					i = (int) grdOutput.ValueFromCell(r, 0) - 1;   // get param index from grid
					ParamArrowMove(_arrowsOut[i], grdOutput, r, grdOutput.ColumnArr[5].GridIndex);
				}
			
			if (grdSynthetic.RowCount - 1 != _arrowsSyn.Count) return;
			i = -1;
			if (grdSynthetic.RowCount == _arrowsSyn.Count + 1)
				for (int r = 1; r < grdSynthetic.RowCount; r++)
				{
					i = (int) grdSynthetic.ValueFromCell(r, 0) - 1;   // get param index from grid
					ParamArrowMove(_arrowsSyn[i], grdSynthetic, r, grdSynthetic.ColumnArr[4].GridIndex);
				}
		}
		catch (Exception)
		{
			// one of the tasks must have changed
			ParamArrowsRecreate(false);
		}
	}

	private void ParamArrowMove(PictureBox pic, nmGridCtl grid, int rowIndex, int colIndex)
	{
		var col = grid.GridToVisibleColIndex(colIndex);
		var colW = grid.GridGetColWidth(col);
		var colL = grid.GridGetColLeft(col);

		var rowH = grid.GridGetRowHeight(rowIndex);
		var rowT = grid.GridGetRowTop(rowIndex);

		// For example, a cell 40 wide and 20 high gives a 16 by 16 picture at colL + 22, rowT + 2,
		// right-aligned with a 2-pixel margin and centred vertically. A cell narrower than 18 uses
		// its full width instead.
		var sizeL = colW < 18 ? colW : 16;
		var sizeH = rowH < 18 ? rowH : 16;

		pic.SetBounds(colL + colW - sizeL - 2, rowT + (rowH - sizeH) / 2, sizeL, sizeH);
	}

	protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            nmParameters.Dispose();
            if (components != null) components.Dispose();
        }

        base.Dispose(disposing);
    }
}
