/*
 * Integer codes that tag UDP packet kinds, with requests paired with answers, and numeric status
 * codes for UDP path-record answers.
 */
#define LOG

namespace nmNetworkTools
{
   public class nmUDPPacketType
   {
      public const int ptEmpty = 0x0000;
      public const int ptUnknown = 0x0001;
      //ping
      public const int ptAgentPingBroadcastRequest = 0x0002;
      public const int ptAgentPingBroadcastAnswer = 0x0003;
      public const int ptPathRecordRequest = 0x0004;
      public const int ptPathRecordAnswer = 0x0005;
      public const int ptByParentPathRecordsRequest = 0x0006;
      public const int ptByParentPathRecordsAnswer = 0x0007;
      public const int ptRemoteControlGUIUnloadRequest = 201;
      public const int ptAgentSSLStateRequest =  0x0008;
      public const int ptAgentSSLStateAnswer =   0x0009;
   }
   /// <summary>
   /// ERROR_OK is the success status given to answer packets; the other values are failure codes.
   /// </summary>
   public class nmUDPErrors
   {
      public static int ERROR_OK = 0;
      public static int ERROR_PATH_RECORD_NOT_FOUND = 100;
      public static int ERROR_UDP_ANSWER_TIMEOUT = 1000;

   }

}
