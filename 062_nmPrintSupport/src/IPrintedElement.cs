/*
 * Defines what every printable element provides, so the page loop can identify, measure, draw,
 * reset and release it.
 */
using System;
using System.Drawing;

namespace nmPrintSupport
{
	public interface IPrintedElement
	{
		PrintedElementType GetElementType();
		PrintedElementRetInfo PrintElem(RectangleF rfPageBounds, System.Drawing.Printing.PrintPageEventArgs e, Boolean bOnlySize, float fCurPrintedHeight, float fMaxPrintedHeght);
		string GetElementIDName();
		Boolean GetAlignStatus(Boolean bRetValign);
		void Init();
		void Clear();
	}
}
