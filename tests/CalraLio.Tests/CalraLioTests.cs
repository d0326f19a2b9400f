using System.Text;
using COMNtwrkHlprLibLib;
using Tests;
using WelvoFen;
using Xunit;

public class CalraLioTests
{
    // The server runs in the foreground and listens on its licence port; while the licence engine has not
    // accepted its activation, every request of a licence client gets the refusal as an error message.
    [Fact]
    public void LicencePortRefusesRequestsWhileNotActivated()
    {
        using (new LicServerProcess())
        {
            byte type = sigmaSimpleLicNetPacketTypes.packetGetActivation;
            byte[] answer = sigmaNetworkHelper.SendRequestAndGetAnswer("127.0.0.1", LicServerProcess.LicPort, ref type, new byte[] { 1, 2, 3 });

            Assert.Equal(sigmaSimpleLicNetPacketTypes.packetAnswerErrMsg, type);
            Assert.Equal("License Server not activated.", Encoding.UTF8.GetString(answer));
        }
    }
}
