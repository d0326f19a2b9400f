using System;
using System.Runtime.InteropServices;
using COMNtwrkHlprLibLib;
using Xunit;

public class COMNtwrkHlprLibLibTests
{
    [Fact]
    public void MathParserEvaluatesAFormula()
    {
        IMathParser mp = new MathParserClass();
        bool bError = true;
        Assert.Equal(11.5, mp.ParseExpression("(2.5)*SIN(PI/2)+MAX(1;3)^2", ref bError), 10);
        Assert.False(bError);
    }

    [Theory]
    [InlineData("2*(3")]
    [InlineData("VI1+1")]
    [InlineData("1+")]
    public void MathParserFlagsATextItCannotParse(string formula)
    {
        IMathParser mp = new MathParserClass();
        bool bError = false;
        mp.ParseExpression(formula, ref bError);
        Assert.True(bError);
    }

    [Fact]
    public void LicenceClassesRefuse()
    {
        const int CLASS_E_NOTLICENSED = unchecked((int)0x80040112);
        Assert.Equal(CLASS_E_NOTLICENSED, Assert.Throws<COMException>(() => new nmLicenseClass().Init(new byte[] { 1 })).ErrorCode);
        int hWnd = 0, iRetCode = 0;
        Assert.Equal(CLASS_E_NOTLICENSED, Assert.Throws<COMException>(() => new DllFuncCallHpr().ManageNetLicense(ref hWnd, "", 0, 0, ref iRetCode)).ErrorCode);
        Assert.Equal(CLASS_E_NOTLICENSED, Assert.Throws<COMException>(() => new sigmaLicClientCoreClass()).ErrorCode);
    }
}
