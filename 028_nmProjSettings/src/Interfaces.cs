/*
 * Declares the contracts for elements that draw themselves on a Graphics and answer click tests by
 * coordinates, and for the parameter properties dialog. IDrawElement and IDrawElementAlg declare
 * the same methods, and the Alg variant adds in and out connector points. The dialog interfaces
 * are internal to the assembly. They layer vertical and horizontal position members under a base
 * interface, then a full dialog interface that adds format and link members.
 */
using System.Drawing;
using System.Windows.Forms;

using nmProjInfo;
using nmTextView;

namespace nmProjSettings
{
	#region interface IDrawElement
	public interface IDrawElement
	{
		Rectangle Bound { get; }
		nmModelInfo HostModel { get; set; }
		uint ModelID { get; }
		Point Position { get; set; }
		bool IsSelected { get; }

		void ClearFocus();
		void ClearSelect();
		void Draw(Graphics gr);
		bool IsElemClick(int elem, int x, int y);
		bool IsMenuClick(int x, int y);
		Point NodeCoorPosition();
		void Select();
		/// <summary>
		/// This overload takes coordinates and sits beside the parameterless Select, so
		/// implementers must supply both.
		/// </summary>
		void Select(int x, int y);
		void SetFocus(int x, int y);
	}
	#endregion //interface IDrawElement

	#region interface IDrawElementAlg
	public interface IDrawElementAlg
	{
		Rectangle Bound { get; }
		nmModelInfo HostModel { get; set; }
		uint ModelID { get; }
		Point Position { get; set; }
		/// <summary>
		/// This is settable here, whereas IDrawElement exposes only a getter named IsSelected, so
		/// one interface cannot stand in for the other.
		/// </summary>
		bool Selected { get; set; }
		Point In_Connector { get; set; }
		Point Out_Connector { get; set; }

		void ClearFocus();
		void ClearSelect();
		void Draw(Graphics gr);
		bool IsElemClick(int elem, int x, int y);
		bool IsMenuClick(int x, int y);
		Point NodeCoorPosition();
		void Select();
		void Select(int x, int y);
		void SetFocus(int x, int y);
	}
	#endregion //interface IDrawElementAlg

	#region Интерфейсы диалога свойств параметра модели
	internal interface IStandardModelParamPropsDlgVerticalPosition
	{
		int ParamRefPointArrIndex { get; set; }
		int ParamLineNumber { get; set; }

		void ParamRefPointsUpdate(nmRefPointCln nmrpCln);
	}

	internal interface IStandardModelParamPropsDlgHorisontalPosition
	{
		nmFileParamPosType ParamPosType { get; set; }
		int ParamFieldNumber { get; set; }
		string ParamSeparator { get; set; }
		int ParamStartColumn { get; set; }
	}

	internal interface IStandardModelParamPropsDlgBase : IStandardModelParamPropsDlgVerticalPosition,
		IStandardModelParamPropsDlgHorisontalPosition
	{
		uint ParamID { get; set; }
		string ParamName { get; set; }
		string ParamDesc { get; set; }
		nmFileParamType ParamType { get; set; }
		nmFileParamFormatType ParamTypeFormat { get; set; }

		void InitAfterLoad();
		bool SelectParam();
	}

	/// <summary>
	/// Listing the vertical and horizontal interfaces again adds no members, since
	/// IStandardModelParamPropsDlgBase already inherits them, and an implementer still writes each
	/// member once. IDisposable requires a Dispose method, which lets instances be used in a using
	/// block.
	/// </summary>
	internal interface IStandardModelParamPropsDlg : System.IDisposable, IStandardModelParamPropsDlgBase,
		IStandardModelParamPropsDlgVerticalPosition, IStandardModelParamPropsDlgHorisontalPosition
	{
		bool ParamTrimField { get; set; }
		int ParamTypeFormatLength { get; set; }
		int ParamTypeFormatPrecision { get; set; }
		bool ParamTypeFormatLeftJustify { get; set; }
		bool ParamTypeFormatLeadingPlus { get; set; }
		uint ParamRefID { get; set; }
		nmFileParamLinkType ParamLinkType { get; set; }

		void ParamsForTransferLinkUpdate(nmModelInfo nmmiCur, nmDataFileInfo nmdfiCur, nmFileParamInfo nmfpiCur,
			ImageList imgListMain, nmTextViewer rtbRichTextBox);
	}
	#endregion //Интерфейсы диалога свойств параметра модели
}
