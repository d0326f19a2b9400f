using System;
using System.IO;
using System.Reflection;
using nmMathParser;
using nmProjInfo;
using nmShared;
using Tests;
using Xunit;

public class nmMathParserTests : IDisposable
{
    static nmMathParserTests()
    {
        // The programs load the language module from MUI\<language>\.
        AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
        {
            string path = Path.Combine(Run.BinDir, "MUI", "English", new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        };
    }

    public nmMathParserTests()
    {
        // Message boxes are answered without showing, and the last one is kept.
        lornetroExternalManagement.Started = true;
        lornetroExternalManagement.Visible = false;
        lornetroExternalManagement.ReportFileCurrent = Path.Combine(Run.TempDir(), "report.txt");
        lornetroExternalManagement.LastMessage = null;
    }

    public void Dispose()
    {
        lornetroExternalManagement.Started = false;
        lornetroExternalManagement.Visible = true;
    }

    static nmTaskInfo TaskWithSynthetic(string stringId)
    {
        var task = new nmTaskInfo();
        task.SyntheticParams.Add(new nmSyntheticTaskParamInfo { StringID = stringId });
        return task;
    }

    [Fact]
    public void SyntheticFormulaIsAcceptedByTheParser()
    {
        Assert.True(nmMathParserUI.ParseFormulaSynthetic(null, TaskWithSynthetic("VS1"), "2*SIN(PI/2)+MAX(VS1;3)^2", "VS2", null));
        Assert.Null(lornetroExternalManagement.LastMessage);
    }

    [Fact]
    public void FormulaTheParserCannotParseIsRejected()
    {
        Assert.False(nmMathParserUI.ParseFormulaSynthetic(null, TaskWithSynthetic("VS1"), "2*(VS1+3", "VS2", null));
        Assert.Equal(nmMUI.nmMUISupport.nmMathParserUIInvalidSyntax, lornetroExternalManagement.LastMessage.Message);
    }

    [Fact]
    public void EnumTextIsSortedAndNeedsTwoNumbers()
    {
        Assert.Equal(new[] { 1.0, 2.0, 3.0 }, nmMathParserUI.EnumFromString("3; 1,2"));
        Assert.Null(nmMathParserUI.EnumFromString("5"));
        Assert.Null(nmMathParserUI.EnumFromString("1,x"));
    }

    [Fact]
    public void FractionalEnumTextReadsBackUnderACommaCulture()
    {
        var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        try
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
            Assert.Equal(new[] { 0.5, 1.5 }, nmMathParserUI.EnumFromString(nmMathParserUI.EnumToString(new[] { 0.5, 1.5 })));
        }
        finally
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void BoundsTextGivesNameBoundsAndTheBoundsItHas()
    {
        double lower, upper;
        nmTaskParamLimitType limitType;
        Assert.Equal("x", nmMathParserUI.BoundsFromString("0 <= x <= 10", out lower, out upper, out limitType));
        Assert.Equal(new[] { 0.0, 10.0 }, new[] { lower, upper });
        Assert.Equal(nmTaskParamLimitType.MinMaxLimited, limitType);
        Assert.Equal("x", nmMathParserUI.BoundsFromString("x <= 10", out lower, out upper, out limitType));
        Assert.Equal(10.0, upper);
        Assert.Equal(nmTaskParamLimitType.MaxLimited, limitType);
    }
}
