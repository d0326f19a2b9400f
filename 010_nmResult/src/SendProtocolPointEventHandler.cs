/*
 * Declares a void delegate taking a sender, an nmProtocolPoint and an integer call index.
 */
namespace nmResult
{
    public delegate void SendProtocolPointEventHandler(object sender, nmProjInfo.nmProtocolPoint p, int callIndex);
}
