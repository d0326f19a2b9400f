using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using nmProjInfo;
using Tests;
using Xunit;

public class nmProjInfoGraphPropertyAndSafeFileTests
{
    // The MUI library is found as nmProjInfoTests sets up.
    static nmProjInfoGraphPropertyAndSafeFileTests() => RuntimeHelpers.RunClassConstructor(typeof(nmProjInfoTests).TypeHandle);

    [Fact]
    public void CriteriaGraphDrawsAnIntegerValueAndLeavesTheTransformReset()
    {
        using (Bitmap bmp = new Bitmap(400, 300))
        using (Graphics g = Graphics.FromImage(bmp))
        {
            Crtiteria c = new Crtiteria { sName = "Mass", dMinVal = 0, dMaxVal = 120, cmmType = CrtiteriaMinMax.Min, sFormat = "" };
            new nmGraph3().Draw(g, new Rectangle(0, 0, 400, 300), "x", "y", 0, 100, 0, 100, new[] { c }, new ArrayList { 30 });
            Assert.True(g.Transform.IsIdentity);
        }
    }

    [Fact]
    public void PairedAxesFollowTheManualRangeOfLeftAndBottom()
    {
        using (Bitmap bmp = new Bitmap(400, 300))
        using (Graphics g = Graphics.FromImage(bmp))
        {
            nmGraph2 graph = new nmGraph2();
            double[] x = { 1, 2, 3 }, y = { 1, 2, 3 };
            graph.Draw(g, new Rectangle(0, 0, 400, 300), "x", "y", 0, 10, 0, 10, -1, x, null, y, false, true, false, null);
            // The user sets a manual range on the left and bottom axes.
            nmGraphAxis axes = graph.Axises;
            axes.nmaLeft.ResizingMode = axes.nmaBottom.ResizingMode = nmGraphResizingMode.Manual;
            axes.nmaLeft.dManualMinValue = axes.nmaBottom.dManualMinValue = 0.3;
            axes.nmaLeft.dManualMaxValue = axes.nmaBottom.dManualMaxValue = 7.7;
            graph.Draw(g, new Rectangle(0, 0, 400, 300), "x", "y", 0, 10, 0, 10, -1, x, null, y, false, true, false, null);
            Assert.Equal((0.3, 7.7, axes.nmaLeft.DivisionMajor.iAutomaticalDivNum), (axes.nmaRight.MinValue, axes.nmaRight.MaxValue, axes.nmaRight.DivisionMajor.iAutomaticalDivNum));
            Assert.Equal((0.3, 7.7, axes.nmaBottom.DivisionMajor.iAutomaticalDivNum), (axes.nmaTop.MinValue, axes.nmaTop.MaxValue, axes.nmaTop.DivisionMajor.iAutomaticalDivNum));
        }
    }

    [Fact]
    public void RowNumberColumnRangeOfThreeRowsIsOneToThree()
    {
        nmProtocolPointCln prot = new nmProtocolPointCln();
        for (int i = 0; i < 3; i++)
            prot.Add(new nmProtocolPoint { InParams = new object[] { 0.5 * i }, OutParams = new object[0] });
        double[] min = null, max = null; uint[] ids = null;
        nmProjInfoHelper.CalcMinMaxSet(prot, null, 2, new System.Collections.Generic.List<int> { 0, 1, 2 }, ref min, ref max, ref ids);
        Assert.Equal((1.0, 3.0), (min[0], max[0]));
    }

    [Fact]
    public void PropertiesDescriptionWithABlankLineIsRead()
    {
        ValuePropertyHelper h = new ValuePropertyHelper("main#fast#Fast#bool#yes|no\r\n   \r\nmain#cpu#CPU#int#-", "fast=yes");
        Assert.True(h.GetValueAsBool("fast"));
    }

    [Fact]
    public void ShiftingCallIndexesUpKeepsEveryStoredFile()
    {
        string dir = Run.TempDir();
        nmProjInfoTests.MakeProject(dir, "beam.exe", "in.txt", "out.txt").SafeFileCreateFolderPerCallIndex = true;
        string[] names = { "09998", "09999", "10000", "10001" };
        foreach (string n in names)
        {
            Directory.CreateDirectory(Path.Combine(dir, n));
            File.WriteAllText(Path.Combine(dir, n, "out.txt"), n);
        }

        nmModelSafeFileInfo.ChangeCallIndexPaths(dir, 9998, 1);

        foreach (string n in names)
            Assert.Equal(n, File.ReadAllText(Path.Combine(dir, (int.Parse(n) + 1).ToString("00000"), "out.txt")));
    }
}
