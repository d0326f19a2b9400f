/*
 * Wraps one picture-plot settings object. Drawing, coordinate conversion and zoom are all passed
 * straight to it, and Clear blanks the inherited cached bitmap. A call to Draw may also replace
 * the picture file that the settings object then draws.
 */
using nmProjInfo;
using System.Drawing;

namespace nmGraphs
{
  internal class PicturePlot : nmBasePlot
  {
    internal nmGraph4 _plotSettings = new nmGraph4();

    public PicturePlot()
    {
    }

    public void Clear(Color clrToClear)
    {
      using (Graphics graphics = Graphics.FromImage((Image) this._bmpCashedGraphImage))
        graphics.Clear(clrToClear);
    }

    public void Draw(Graphics g, Rectangle rRealBox, string pictureFile)
    {
      // A null or empty path keeps the picture file set before, so callers can redraw without
      // repeating it.
      if (!string.IsNullOrEmpty(pictureFile))
        this._plotSettings.PictureFile = pictureFile;
      this._plotSettings.Draw(g, rRealBox);
    }

    public double WinX2Real(double x) => this._plotSettings.WinX2Real(x);

    public double WinY2Real(double y) => this._plotSettings.WinY2Real(y);

    public bool ZoomOutIsEnabled => this._plotSettings.ZoomOutIsEnabled;

    public bool ZoomInIsEnabled => this._plotSettings.ZoomInIsEnabled;

    public SizeF ZoomIn() => this._plotSettings.ZoomIn();

    public SizeF ZoomOut() => this._plotSettings.ZoomOut();

    public SizeF ZoomReset(double dW, double dH) => this._plotSettings.ZoomReset(dW, dH);

    public SizeF ZoomResetPhysical(double dW, double dH) => this._plotSettings.ZoomResetPhysical(dW, dH);

    public SizeF ZoomResetPhysicalPic(double dW, double dH) => this._plotSettings.ZoomResetPhysicalPic(dW, dH);
  }
}
