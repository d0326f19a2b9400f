/*
 * Connects a desktop client to a license server on localhost over TCP and turns the server's
 * packets into C# events. LicServerClient is a thin front: each public call goes to the nested
 * DataExchangeManagerServerClient, which owns the TcpClient and TcpClientManager, builds
 * PacketObjects keyed by EventIds and checks each reply. Packets pushed by the server reach
 * PacketObjectHandler, which checks their data type and calls the owner's private Raise methods.
 * The debug log path is resolved once into a static field and handed to LicServer before anything
 * is logged. The AutoReconnect and Closing flags control the retry loops in Connect and in the
 * Stopped handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Threading;
using CalraLio;
using static CalraLio.Methods;
using System.IO;
using SigmaTcp;
using static CalraLio.Events;
using COMNtwrkHlprLibLib;
using LicenseInfo = CalraLio.LicenseInfo;

namespace SIGMAlicServer
{
  public class LicServerClient
  {
    /// <summary>
    /// Signatures for the events declared in the RaiseEvents region; every Raise method passes this
    /// client as the sender.
    /// </summary>
    public delegate void WriteLogEventHandler(object sender, string messageType, string message);
    public delegate void ShowMessageEventHandler(object sender, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
    public delegate void ShowRegInfoEventHandler(object sender, ShowRegInfo.Args arg);
    public delegate void LicenseStateChangedHandler(object sender, int licID, LicenseStatus statusCode, string additionalInfo);
    public delegate void UpdateLicensesEventHandler(object sender, Dictionary<CalraLio.LicenseData, CalraLio.LicenseInfo> licensesInfo);
    public delegate void ActivatedEventHandler(object sender);
    public delegate void NeedReinitEventHandler(object sender);

    DataExchangeManagerServerClient _dataExchangeManager;
    /// <summary>
    /// Read once at construction; the parameterless Connect and its retries always use this port.
    /// </summary>
    private int PortExchangeManager = CalraLio.LicServer.LoadDataExchangeManagerPort;

    /// <summary>
    /// When true, a failed Connect retries after about five seconds, and a stopped socket manager
    /// raises NeedReinit once a second; setting Closing ends both loops.
    /// </summary>
    public bool AutoReconnect = false;
    public bool Closing = false;
    /// <summary>
    /// Always UTF-8, taken from the nested class, which also uses it to encode the key passed to
    /// Run2.
    /// </summary>
    public static System.Text.Encoding StringEncoding { get { return DataExchangeManagerServerClient.StringEncoding; } }

    /// <summary>
    /// The log path is resolved first, so LicServer already holds the file name when the log mode
    /// is loaded and when the exchange client is built.
    /// </summary>
    public LicServerClient()
    {
      InitDebugLogPath();
      CalraLio.LicServer.LoadDebugLogActiveMode();
      _dataExchangeManager = new DataExchangeManagerServerClient(this);
    }

    /// <summary>
    /// On success it logs, requests registration info and raises ShowRegInfo, then requests
    /// licenses and raises UpdateLicenses. A null registration reply is only logged and the license
    /// request still runs; a null license reply logs and returns without raising. On failure with
    /// AutoReconnect, it waits 50 × 100 ms = 5 s, calls DoEvents so the UI stays responsive and
    /// checks Closing each tick, then calls itself again, so each failed attempt adds a stack
    /// frame.
    /// </summary>
    public void Connect() { Connect(PortExchangeManager); if (Connected) { RaiseWriteLog("Connection", "Connected to License Server."); ShowRegInfo.Args arg = _dataExchangeManager.RequestRegInfo(); if (arg == null) WriteDebugLog("ASSERT! Cannot get registration info but connected"); else RaiseShowRegInfo(arg); Dictionary<CalraLio.LicenseData, CalraLio.LicenseInfo> licdict = _dataExchangeManager.RequestLicenses(); if (licdict == null) { WriteDebugLog("ASSERT! Cannot get licenses but connected"); return; }; RaiseUpdateLicenses(licdict); } else { RaiseWriteLog("Connection", "Not connected. Maybe License Server not running (check processes) or communication ports differ (check settings)."); if (AutoReconnect) { for (int i = 0; (i < 50) && !Closing; i++) { Thread.Sleep(100); Application.DoEvents(); } if (!Closing) Connect(); } } }

    /// <summary>
    /// Start returns early if already connected and only logs socket errors, so callers must read
    /// Connected afterwards.
    /// </summary>
    public void Connect(int port) { WriteDebugLog(string.Format("Connecting to Data Exchange Manager Server (port: {0})", port)); _dataExchangeManager.Start(port); }
    /// <summary>
    /// Init calls this before Connect so that each initialisation starts from a stopped socket
    /// manager.
    /// </summary>
    public void DisconnectWait()
    {
      _dataExchangeManager.DisconnectWait();
    }
    /// <summary>
    /// Returns false if the connection fails or the server reports it is not activated. If it is
    /// activated but not started, Start is sent without waiting for a result and true is returned.
    /// Example: connected, activated, not started gives SendStart and true.
    /// </summary>
    public bool Init()
    {
      DisconnectWait();
      Connect();

      if (!Connected) return false;
      if (!_dataExchangeManager.RequestActivated()) { RaiseWriteLog("Connection", "License Server not activated."); return false; }
      if (!_dataExchangeManager.RequestStarted()) SendStart();
      return true;
    }
    /// <summary>
    /// Like the other Send methods, this returns nothing; a failure shows up only in the debug log.
    /// </summary>
    public void SendRegister(string outputFilePath) { _dataExchangeManager.SendRegister(outputFilePath); }
    public void SendActivate() { _dataExchangeManager.SendActivate(); }
    /// <summary>
    /// Returns false both when the server is not activated and when the request fails, and Init
    /// treats the two the same way.
    /// </summary>
    public bool RequestActivated()
    {
      return _dataExchangeManager.RequestActivated();
    }
    public void SendAddLicense(string licFileName) { _dataExchangeManager.SendAddLicense(licFileName); }
    public void SendDeleteLicense(int id) { _dataExchangeManager.SendDeleteLicense(id); }
    public void SendDeleteLicenses() { _dataExchangeManager.SendDeleteLicenses(); }
    public void SendStart() { _dataExchangeManager.SendStart(); }
    public void SendStart(int port) { _dataExchangeManager.SendStart(port); }
    public void SendStop() { _dataExchangeManager.SendStop(); }
    public bool RequestStarted()
    {
      return _dataExchangeManager.RequestStarted();
    }
    /// <summary>
    /// Returns -1 when the send fails or the reply does not pass its checks.
    /// </summary>
    public int RequestPort()
    {
      return _dataExchangeManager.RequestPort();
    }
    public string RequestStatictics()
    {
      return _dataExchangeManager.RequestStatictics();
    }
    /// <summary>
    /// Maps onto the nested ClearStatictics; false covers both "not cleared" and a failed request.
    /// </summary>
    public bool ClearStatistics()
    {
      return _dataExchangeManager.ClearStatictics();
    }
    public ShowRegInfo.Args RequestRegInfo()
    {
      return _dataExchangeManager.RequestRegInfo();
    }
    public bool ConnectedTest { get { return _dataExchangeManager.ConnectedTest; } }
    public bool Connected { get { return this._dataExchangeManager.Connected; } }

    private const string DebugLogFileDefault = "SigmaLicServerGuiDebugLog.txt";
    /// <summary>
    /// Static, so every instance shares one resolved path; it stays null until InitDebugLogPath
    /// runs.
    /// </summary>
    static private string DebugLogFile = null;

    /// <summary>
    /// Reads Logs/DebugLogFile from the data exchange manager ini, strips quotes and trims. A
    /// rooted value is used as it is. A relative one is joined to LocalUserAppDataPath, and
    /// backslashes in the whole result become forward slashes. Example: "\"logs\\gui.txt\"" becomes
    /// &lt;appdata&gt;/logs/gui.txt. If the value is empty, the default name under
    /// LocalUserAppDataPath is used.
    /// </summary>
    private static void InitDebugLogPath()
    {
      if (String.IsNullOrEmpty(DebugLogFile))
      {
        string path = LicServer.CheckInitDataExchangeManagerIniFile().Read("Logs", "DebugLogFile");
        if (!String.IsNullOrEmpty(path))
        {
          path = path.Replace("\"", "").Trim();
          DebugLogFile = Path.IsPathRooted(path) ? path : Path.Combine(Application.LocalUserAppDataPath, path).Replace(@"\", "/");
        }
        if (String.IsNullOrEmpty(DebugLogFile))
        {
          DebugLogFile = Path.Combine(Application.LocalUserAppDataPath, LicServerClient.DebugLogFileDefault);
        }
      }

      // Runs on every call, even after the path is resolved, so LicServer.DebugLogFile is set
      // again each time.
      LicServer.DebugLogFile = DebugLogFile;
    }

    /// <summary>
    /// Resolving the path here lets static callers and the constructor log before anything else has
    /// set the file.
    /// </summary>
    public static void WriteDebugLog(string s)
    {
      InitDebugLogPath();
      CalraLio.LicServer.WriteDebugLog(s);
    }


    class DataExchangeManagerServerClient
    {
      private LicServerClient _owner;
      public static System.Text.Encoding StringEncoding { get { return System.Text.Encoding.UTF8; } }
      /// <summary>
      /// Carries the packet protocol; Connected, ConnectedTest, Stop and StopWait all read or act
      /// on it.
      /// </summary>
      TcpClientManager _tcpSocketManager = new TcpClientManager();
      private TcpClient _tcpClient = new TcpClient();

      public DataExchangeManagerServerClient(LicServerClient owner)
      {
        this._owner = owner;
        // Sends a Disconnect packet only while the manager still reports itself connected.
        this._tcpSocketManager.Disconnected += (object sender) => { if (_tcpSocketManager.Connected) this.SendDisconnect(); };
        // Nothing in this loop connects, so it ends only when Connected turns true through other
        // code, for example a NeedReinit handler, or when AutoReconnect or Closing changes.
        this._tcpSocketManager.Stopped += (object sender) => { while (_owner.AutoReconnect && !_owner.Closing && !Connected) { _owner.RaiseNeedReinit(); Thread.Sleep(1000); Application.DoEvents(); } };
      }
      public void Start(int port)
      {
        try
        {
          // Keeps a live connection in place instead of replacing its client.
          if (this._tcpClient.Connected) return;
          // A fresh TcpClient is used for each attempt, because a closed TcpClient cannot be
          // connected again.
          this._tcpClient = new TcpClient();
          // Only localhost is used; a refused connection throws SocketException, which is caught
          // below.
          this._tcpClient.Connect("localhost", port);

          if (this._tcpClient.Connected)
          {
            WriteDebugLog("Connected.");
            // Run2 gets the connected client, the UTF-8 bytes of a fixed key string, and
            // PacketObjectHandler as the callback for incoming packets.
            this._tcpSocketManager.Run2(this._tcpClient, StringEncoding.GetBytes("SIGMA_KEY"), PacketObjectHandler);
          }
          else
          {
            WriteDebugLog("Server offline");
          }
        }
        catch (SocketException ex)
        {
          // Only SocketException is caught here; any other exception reaches the caller.
          WriteDebugLog("Connection Error. Maybe server offline. Message: " + ex.Message);
        }
      }
      public bool ConnectedTest { get { return this._tcpSocketManager.ConnectedTest; } }
      public bool Connected { get { return this._tcpSocketManager.Connected; } }
      public void Disconnect()
      {
        this._tcpSocketManager.Stop();
      }
      public void DisconnectWait()
      {
        this._tcpSocketManager.StopWait();
      }
      /// <summary>
      /// Checks run in order: reply present, reply id equal to the request id, Data not null, and
      /// Data of type T. The first check that fails is logged and gives false. Callers cast Data to
      /// T only after this returns true.
      /// </summary>
      private bool CheckSendingResult<T>(TcpClientManager.PacketObject packetRet, int id, string errMsgPrefix)
      {
        if (packetRet == null) { WriteDebugLog(errMsgPrefix + "ERROR! Returned null."); return false; }
        if (id != packetRet.id) { WriteDebugLog(string.Format(errMsgPrefix + "ERROR! Unexpected packet returned, id = {0} (waiting for id = {1}).", packetRet.id, id)); return false; }
        if (packetRet.Data == null) { WriteDebugLog(errMsgPrefix + "ERROR! Null-data in the packet returned."); return false; }
        if (!(packetRet.Data is T)) { WriteDebugLog(string.Format(errMsgPrefix + "ERROR! Unexpected packet data type \"{0}\" for the packet id = {1} ", packetRet.Data, packetRet.id)); return false; }
        return true;
      }

      public bool SendInit()
      {
        WriteDebugLog("Init=>");
        TcpClientManager.PacketObject packetGot;
        // Packets whose reply is read are built with a third argument of true; the Send methods
        // that ignore replies leave it out.
        var packet = new TcpClientManager.PacketObject((int)EventIds.Init, null, true);
        var ex = SendPacket(packet, "Init=>", out packetGot);
        // SendPacket has already logged the error, so the method only returns the fallback value.
        if (ex != null) return false;
        if (!CheckSendingResult<Init.Result>(packetGot, packet.id, "Init<=")) return false;
        WriteDebugLog("Init<=" + ((Init.Result)packetGot.Data).Value.ToString());
        return ((Init.Result)packetGot.Data).Value;
      }

      public void SendStart() { WriteDebugLog("Start=>"); SendPacket(new TcpClientManager.PacketObject((int)EventIds.Start, null), "Start=>"); }
      /// <summary>
      /// The Start packet carries Start.Args with the port, while the parameterless overload sends
      /// null data.
      /// </summary>
      public void SendStart(int port) { var descr = string.Format("Start(port: {0})=>", port); WriteDebugLog(descr); Start.Args args = new Start.Args(); args.Port = port; SendPacket(new TcpClientManager.PacketObject((int)EventIds.Start, args), descr); }
      public void SendStop() { WriteDebugLog("Stop=>"); SendPacket(new TcpClientManager.PacketObject((int)EventIds.Stop, null), "Stop=>"); }

      public void SendRegister(string filePath) { var descr = string.Format("Register(filePath: {0})=>", filePath); WriteDebugLog(descr); Register.Args args = new Register.Args(); args.FilePath = filePath; SendPacket(new TcpClientManager.PacketObject((int)EventIds.Register, args), descr); }
      public void SendActivate() { WriteDebugLog("Activate=>"); SendPacket(new TcpClientManager.PacketObject((int)EventIds.Activate, null), "Activate=>"); }
      public bool RequestActivated()
      {
        WriteDebugLog("isActivated=>");
        TcpClientManager.PacketObject packetGot;
        var packet = new TcpClientManager.PacketObject((int)EventIds.isActivated, null, true);
        var ex = SendPacket(packet, "isActivated=>", out packetGot);
        if (ex != null) return false;
        if (!CheckSendingResult<isActivated.Result>(packetGot, packet.id, "isActivated=>")) return false;
        WriteDebugLog("isActivated<=" + ((isActivated.Result)packetGot.Data).Value.ToString());
        return ((isActivated.Result)packetGot.Data).Value;
      }

      public void SendAddLicense(string filePath) { var descr = String.Format("AddLicense(filePath: {0})=>", filePath); WriteDebugLog(descr); AddLicense.Args args = new AddLicense.Args(); args.FilePath = filePath; SendPacket(new TcpClientManager.PacketObject((int)EventIds.AddLicense, args), descr); }
      public void SendDeleteLicense(int id) { var descr = string.Format("DeleteLicense(id: {0})=>", id); WriteDebugLog(descr); DeleteLicense.Args args = new DeleteLicense.Args(); args.ID = id; SendPacket(new TcpClientManager.PacketObject((int)EventIds.DeleteLicense, args), descr); }
      public void SendDeleteLicenses() { WriteDebugLog("DeleteLicenses=>"); SendPacket(new TcpClientManager.PacketObject((int)EventIds.DeleteLicenses, null), "DeleteLicenses=>"); }

      public bool RequestStarted()
      {
        WriteDebugLog("isStarted=>");
        TcpClientManager.PacketObject packetGot;
        var packet = new TcpClientManager.PacketObject((int)EventIds.isStarted, null, true);
        var ex = SendPacket(packet, "isStarted=>", out packetGot);
        if (ex != null) return false;
        if (!CheckSendingResult<isStarted.Result>(packetGot, packet.id, "isStarted=>")) return false;
        WriteDebugLog("isStarted<=" + ((isStarted.Result)packetGot.Data).Value.ToString());
        return ((isStarted.Result)packetGot.Data).Value;
      }

      /// <summary>
      /// The -1 returned on failure is passed through unchanged by the outer RequestPort.
      /// </summary>
      public int RequestPort()
      {
        WriteDebugLog("Port=>");
        TcpClientManager.PacketObject packetGot;
        var packet = new TcpClientManager.PacketObject((int)EventIds.Port, null, true);
        var ex = SendPacket(packet, "Port=>", out packetGot);
        if (ex != null) return -1;
        if (!CheckSendingResult<Port.Result>(packetGot, packet.id, "Port=>")) return -1;
        WriteDebugLog("Port<=" + ((Port.Result)packetGot.Data).Value.ToString());
        return ((Port.Result)packetGot.Data).Value;
      }

      /// <summary>
      /// Returns null on failure; Connect treats null as an assertion and skips UpdateLicenses.
      /// </summary>
      public Dictionary<CalraLio.LicenseData, CalraLio.LicenseInfo> RequestLicenses()
      {
        WriteDebugLog("Licenses=>");
        TcpClientManager.PacketObject packetGot;
        var packet = new TcpClientManager.PacketObject((int)EventIds.Licenses, null, true);
        var ex = SendPacket(packet, "Licenses=>", out packetGot);
        if (ex != null) return null;
        if (!CheckSendingResult<Licenses.Result>(packetGot, packet.id, "Licenses=>")) return null;
        WriteDebugLog("Licenses<=" + ((Licenses.Result)packetGot.Data).Value.Count.ToString() + " licenses");
        return ((Licenses.Result)packetGot.Data).Value;
      }

      public void SendDisconnect()
      {
        WriteDebugLog("Disconnect=>");
        // A null prefix keeps SendPacket from logging, so this method decides the message itself.
        Exception ex = SendPacket(new TcpClientManager.PacketObject((int)EventIds.Disconnect, null), null);
        if (ex != null)
        {
          // An error is logged if the manager still reports connected or the exception is not an
          // IOException; only an IOException on an already closed manager is logged as a normal
          // disconnect.
          if (_tcpSocketManager.Connected || !(ex is System.IO.IOException)) WriteDebugLog("ERROR! Disconnect: " + ex.Message + Environment.NewLine + ex.StackTrace);
          else WriteDebugLog("Disconnected: socket already disconnected.");
        }
      }

      /// <summary>
      /// Returns null on failure, and also when the server's Value is null.
      /// </summary>
      public string RequestStatictics()
      {
        WriteDebugLog("Statictics=>");
        TcpClientManager.PacketObject packetGot;
        var packet = new TcpClientManager.PacketObject((int)EventIds.Statistics, null, true);
        var ex = SendPacket(packet, "Statictics=>", out packetGot);
        if (ex != null) return null;
        if (!CheckSendingResult<Statistics.Result>(packetGot, packet.id, "Statictics=>")) return null;
        string s = ((Statistics.Result)packetGot.Data).Value;
        WriteDebugLog("Statictics<=" + ((s == null) ? "null" : s.Length.ToString() + " bytes"));
        return ((Statistics.Result)packetGot.Data).Value;
      }

      public bool ClearStatictics()
      {
        WriteDebugLog("ClearStatictics=>");
        TcpClientManager.PacketObject packetGot;
        var packet = new TcpClientManager.PacketObject((int)EventIds.ClearStatictics, null, true);
        var ex = SendPacket(packet, "ClearStatictics=>", out packetGot);
        if (ex != null) return false;
        // The reply must be of type isClearedStat.Result, not a type named after the request.
        if (!CheckSendingResult<isClearedStat.Result>(packetGot, packet.id, "ClearStatictics=>")) return false;
        bool cleared = ((isClearedStat.Result)packetGot.Data).Value;
        WriteDebugLog("IsClearedStat<=" + cleared.ToString());
        return cleared;
      }

      public ShowRegInfo.Args RequestRegInfo()
      {
        WriteDebugLog("RegInfo=>");
        TcpClientManager.PacketObject packetGot;
        var packet = new TcpClientManager.PacketObject((int)EventIds.RegInfo, null, true);
        var ex = SendPacket(packet, "RegInfo=>", out packetGot);
        if (ex != null) return null;
        if (!CheckSendingResult<ShowRegInfo.Args>(packetGot, packet.id, "RegInfo=>")) return null;
        // CheckSendingResult has already rejected null Data, so arg is not null here and the
        // "null" branch in the log line below is never taken.
        var arg = (ShowRegInfo.Args)packetGot.Data;
        string str = string.Format("   ProgID: \"{0}\"\r\n   FileLicActNeed: {1}\r\n   IsAdmin: {2}\r\n   ActivationIsInvalid: {3}\r\n   ActivationCode: \"{4}\"\r\n   ActivationTimeIsLimited: {5}\r\n   ActivationLimitDate: {6}\r\n   ActivationIsLicServer: {7}\r\n   Result: {8}",
                                   arg.ProgID, arg.FileLicActNeed, arg.IsAdmin, arg.ActivationIsInvalid, arg.ActivationCode, arg.ActivationTimeIsLimited, arg.ActivationLimitDate, arg.ActivationIsLicServer, arg.Result);
        WriteDebugLog("RegInfo<=" + ((arg==null) ? "null" : str)); 
        return arg;
      }

      /// <summary>
      /// Callback for packets the server pushes. It switches on the id, checks the Data type, logs,
      /// and forwards the data to the owner's Raise methods. It returns null in every case.
      /// </summary>
      TcpClientManager.PacketObject PacketObjectHandler(TcpClientManager clientManager, TcpClientManager.PacketObject packet)
      {
        if (packet == null) { WriteDebugLog("ERROR! PacketObjectHandler: empty packet."); return null; }
        switch ((CalraLio.EventIds)packet.id)
        {
          case CalraLio.EventIds.WriteLog:
            if ((packet.Data != null) && (packet.Data is CalraLio.Events.WriteLog.Args))
            {
              var args = (CalraLio.Events.WriteLog.Args)packet.Data;
              WriteDebugLog(string.Format("=>WriteLog(messageType: \"{0}\", message: \"{1}\")", args.MessageType, args.Message));
              _owner.RaiseWriteLog(args.MessageType, args.Message);
            }
            else WriteDebugLog("=>WriteLog() ERROR! Invalid arguments: " + ((packet.Data != null) ? packet.Data.ToString() : "null"));
            break;
          case CalraLio.EventIds.ShowMessage:
            if ((packet.Data != null) && (packet.Data is CalraLio.Events.ShowMessage.Args))
            {
              var args = (CalraLio.Events.ShowMessage.Args)packet.Data;
              WriteDebugLog(string.Format("=>ShowMessage(caption: \"{0}\", message: \"{1}\", buttons: {2}, icon: {3})",
                                          args.Caption, args.Message, args.Buttons, args.Icon));
              // Only the text is forwarded; caption, buttons and icon are logged, but the event
              // gets a null caption, OK and Asterisk through the one-argument overload.
              _owner.RaiseShowMessage(args.Message);
            }
            else WriteDebugLog("=>ShowMessage() ERROR! Invalid arguments: " + ((packet.Data != null) ? packet.Data.ToString() : "null"));
            break;
          case CalraLio.EventIds.ShowRegInfo:
            if ((packet.Data != null) && (packet.Data is CalraLio.Events.ShowRegInfo.Args))
            {
              var arg = (CalraLio.Events.ShowRegInfo.Args)packet.Data;
              string str = string.Format("   ProgID: \"{0}\"\r\n   FileLicActNeed: {1}\r\n   IsAdmin: {2}\r\n   ActivationIsInvalid: {3}\r\n   ActivationCode: \"{4}\"\r\n   ActivationTimeIsLimited: {5}\r\n   ActivationLimitDate: {6}\r\n   ActivationIsLicServer: {7}\r\n   Result: {8}",
                                         arg.ProgID, arg.FileLicActNeed, arg.IsAdmin, arg.ActivationIsInvalid, arg.ActivationCode, arg.ActivationTimeIsLimited, arg.ActivationLimitDate, arg.ActivationIsLicServer, arg.Result);
              WriteDebugLog(string.Format("=>ShowRegInfo(\r\n{0}\r\n)", str));
              _owner.RaiseShowRegInfo((ShowRegInfo.Args)packet.Data);
            }
            else WriteDebugLog("=>ShowRegInfo() ERROR! Invalid arguments: " + ((packet.Data != null) ? packet.Data.ToString() : "null"));
            break;
          case CalraLio.EventIds.LicenseStateChanged:
            if ((packet.Data != null) && (packet.Data is CalraLio.Events.LicenseStateChanged.Args))
            {
              var pd = (CalraLio.Events.LicenseStateChanged.Args)packet.Data;
              // StatusCode is logged as its integer value.
              string str = string.Format("LicID: {0}; StatusCode: {1}; AdditionalInfo: \"{2}\"", pd.LicID, (int)pd.StatusCode, pd.AdditionalInfo);
              WriteDebugLog(string.Format("=>ShowRegInfo(\r\n{0}\r\n)", str));
              _owner.RaiseLicenseStateChanged(pd.LicID, pd.StatusCode, pd.AdditionalInfo);
            }
            else WriteDebugLog("=>LicenseStateChanged() ERROR! Invalid arguments: " + ((packet.Data != null) ? packet.Data.ToString() : "null"));
            break;
          case CalraLio.EventIds.UpdateLicenses:
            if ((packet.Data != null) && (packet.Data is CalraLio.Events.UpdateLicenses.Args))
            {
              var args = (CalraLio.Events.UpdateLicenses.Args)packet.Data;
              WriteDebugLog(string.Format("=>UpdateLicenses({0} licenses)", args.LicensesInfo.Count));
              _owner.RaiseUpdateLicenses(args.LicensesInfo);
            }
            else WriteDebugLog("=>ShowMessage() ERROR! Invalid arguments: " + ((packet.Data != null) ? packet.Data.ToString() : "null"));
            break;
          case CalraLio.EventIds.Activated:
            // Activated must come with no data; if data is present, the event is not raised.
            if (packet.Data == null) { WriteDebugLog("=>Activated"); _owner.RaiseActivated(); }
            else WriteDebugLog("=>Activated(???) ASSERT! This is non-args method, but the argument is passed: " + (packet.Data != null ? packet.Data.ToString() : "null"));
            break;
          case CalraLio.EventIds.Disconnected:
            if (packet.Data == null) WriteDebugLog("=>Disconnected");
            else WriteDebugLog("=>Disconnected(???) ASSERT! This is non-args method, but the argument is passed: " + (packet.Data != null ? packet.Data.ToString() : "null"));
            // Stop runs whether or not Data is null, so any Disconnected packet ends the local
            // connection.
            _tcpSocketManager.Stop();
            break;
          // Unknown ids are only logged; nothing is raised.
          default: WriteDebugLog(string.Format("=>??? What is this method? ID: {0}. Arguments: ({1})", packet.id, packet.Data != null ? packet.Data.ToString() : "")); break;
        }


        return null;
      }

      /// <summary>
      /// Sends the packet and discards the reply.
      /// </summary>
      Exception SendPacket(TcpClientManager.PacketObject packet, string errMsgPrefix)
      {
        TcpClientManager.PacketObject packetGot;
        return SendPacket(packet, errMsgPrefix, out packetGot);
      }
      /// <summary>
      /// Returns null on success and the caught exception on failure. When the manager is
      /// disconnected it returns a new Exception without trying to send. retPacket stays null
      /// unless the send succeeded, and a null errMsgPrefix turns off logging.
      /// </summary>
      Exception SendPacket(TcpClientManager.PacketObject packet, string errMsgPrefix, out TcpClientManager.PacketObject retPacket)
      {
        retPacket = null;
        Exception ex;
        if (this._tcpSocketManager.Connected)
        {
          try
          {
            retPacket = this._tcpSocketManager.SendPacket(packet);
            ex = null;
          }
          catch (Exception e)
          {
            if (errMsgPrefix != null) WriteDebugLog(errMsgPrefix + "ERROR! SendPacket. Packet id: " + packet.id.ToString() + ". " + e.Message);
            ex = e;
          }
        }
        else
        {
          if (errMsgPrefix != null) WriteDebugLog(errMsgPrefix + "WARNING! SendPacket. Packet id: " + packet.id.ToString() + ". Tcp client is disconnected.");
          return new Exception("Socket is disconnected.");
        }
        return ex;
      }
    }











    #region RaiseEvents

    /// <summary>
    /// Each event is raised only through its private Raise method, which checks for null, so with
    /// no subscribers nothing happens.
    /// </summary>
    public event global::SIGMAlicServer.LicServerClient.WriteLogEventHandler WriteLog;

    private void RaiseWriteLog(string messageType, string message)
    {
      if (WriteLog != null) WriteLog(this, messageType, message);
    }

    public event global::SIGMAlicServer.LicServerClient.ShowMessageEventHandler ShowMessage;

    private void RaiseShowMessage(string message)
    {
      // Messages pushed by the server always arrive with a null caption, OK and Asterisk.
      RaiseShowMessage(message, null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }
    private void RaiseShowMessage(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      if (ShowMessage != null) ShowMessage(this, message, caption, buttons, icon);
    }

    public event global::SIGMAlicServer.LicServerClient.ShowRegInfoEventHandler ShowRegInfo;

    private void RaiseShowRegInfo(ShowRegInfo.Args arg)
    {
      if (ShowRegInfo != null) ShowRegInfo(this, arg);
    }

    public event global::SIGMAlicServer.LicServerClient.LicenseStateChangedHandler LicenseStateChanged;

    private void RaiseLicenseStateChanged(int licID, LicenseStatus statusCode, string additionalInfo)
    {
      if (LicenseStateChanged != null) LicenseStateChanged(this, licID, statusCode, additionalInfo);
    }

    public event global::SIGMAlicServer.LicServerClient.UpdateLicensesEventHandler UpdateLicenses;

    private void RaiseUpdateLicenses(Dictionary<CalraLio.LicenseData,LicenseInfo> licensesInfo)
    {
      if (UpdateLicenses != null) UpdateLicenses(this, licensesInfo);
    }

    public event global::SIGMAlicServer.LicServerClient.ActivatedEventHandler Activated;

    private void RaiseActivated()
    {
      if (Activated != null) Activated(this);
    }

    /// <summary>
    /// The Stopped handler raises this repeatedly, once a second, while AutoReconnect is on and the
    /// client is disconnected.
    /// </summary>
    public event global::SIGMAlicServer.LicServerClient.NeedReinitEventHandler NeedReinit;

    private void RaiseNeedReinit()
    {
      if (NeedReinit != null) NeedReinit(this);
    }

    #endregion
  }
}
