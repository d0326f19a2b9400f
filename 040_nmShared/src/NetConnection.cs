/*
 * Holds connection settings for TCP and SSH command connections, turns them into XML "Connection"
 * elements and back, and keeps the list in connections.xml under the user's application data
 * folder. Each connection is keyed by its GetUniqID text ("IP:Port") in dictionaries that the
 * helper builds, merges, loads and saves. LoadList falls back to a built-in default list when the
 * file is missing or unreadable. SaveList overwrites the file. Passwords pass through
 * lornetroCrypto, which uses Windows DPAPI for the current user, so they go into the file
 * encrypted and come back decrypted on load.
 */
using static nmMUI.nmMUISupport;
using nmSharedConst;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using iosoLog;
using System.Xml.Linq;
using System.Security.Cryptography;
using System.Security;

namespace nmShared
{
    /// <summary>
    /// Shared state and naming rules for network connections. Subclasses supply the mode, the
    /// unique ID and the XML format.
    /// </summary>
    [Serializable()]
    public abstract class lornetroNetworkConnectionInfo : IConnectionInfo
    {
        /// <summary>
        /// Empty means "use DefaultName", so the shown name follows later IP or Port changes.
        /// </summary>
        private string _Name;
        public string DefaultName { get => string.IsNullOrEmpty(IP) ? "" :  IP + ":" + Port.ToString(); }
        /// <summary>
        /// Getter falls back to DefaultName, which is "" while IP is null or empty.
        /// </summary>
        public string Name
        {
            get
            {
                return string.IsNullOrEmpty(_Name) ? DefaultName : _Name;
            }
            set
            {
                if (DefaultName == value)
                    _Name = "";
                else _Name = value;
            }
        }
        private string _IP;
        public string IP { get => _IP; set => _IP = value; }
        private int _Port;
        public int Port { get => _Port; set => _Port = value; }
        /// <summary>
        /// Defaults of "" matter because XAttribute throws on a null value when the connection is
        /// written out.
        /// </summary>
        private string _sUserName = "";
        public string UserName { get { return _sUserName; } set { _sUserName = value; } }
        private string _UserPassword = "";
        public string UserPassword { get { return _UserPassword;} set { _UserPassword = value;} }
        /// <summary>
        /// Constant true for every subclass; there is no setter.
        /// </summary>
        public bool IsSupportAuthentication { get => true; }
        private bool _bUseSSL;
        public bool UseSSL { get => _bUseSSL; set => _bUseSSL = value; }
        /// <summary>
        /// Defaults to true. The SSH subclass overrides the property to always report false.
        /// </summary>
        private bool _useAgentLocator = true;
        public virtual bool UseAgentLocator
        {
            get { return _useAgentLocator;  }
            set { _useAgentLocator = value;  }
        }
        public abstract IosoConnectionModes ConnectionMode { get; }

        /// <summary>
        /// Used as the dictionary key by the helper methods. Two connections with equal IDs cannot
        /// both sit in one list.
        /// </summary>
        public abstract string GetUniqID();

        public abstract void LoadConnectionInfoFromXElement(XElement connectionInfoElement);
        public abstract XElement WriteConnectionInfoToXElement();
        public abstract IConnectionInfo CreateCopy();
    }

    /// <summary>
    /// Plain TCP connection, written to XML with ConnectionMode "TCPRaw".
    /// </summary>
    [Serializable()]
    public class lornetroTCPConnectionInfo: lornetroNetworkConnectionInfo
    {
        
        public override IosoConnectionModes ConnectionMode { get { return IosoConnectionModes.TCPRaw; } }
        public override string GetUniqID()
        {
            return IP + ":" + Port.ToString();
        }
        /// <summary>
        /// Returns the text before the first ':'. A non-empty UID without ':' makes Substring
        /// throw, and a null or empty UID gives null.
        /// </summary>
        public static string IpFromUID(string connectionUID)
        {
            if(!string.IsNullOrEmpty(connectionUID))
            {
                var ResIP = connectionUID.Substring(0, connectionUID.IndexOf(':'));
                return ResIP;
            }
            return null;
        }
        /// <summary>
        /// IP, Port, UserName and UseSSL must be present; a missing one throws
        /// NullReferenceException, and malformed numbers or booleans throw FormatException. IP and
        /// Port are set before Name so the Name setter compares against the loaded DefaultName and
        /// collapses a stored "IP:Port" name back to "".
        /// </summary>
        public override void LoadConnectionInfoFromXElement(XElement connectionInfoElement)
        {
            IP = connectionInfoElement.Attribute("IP").Value;
            Port = int.Parse(connectionInfoElement.Attribute("Port").Value);
            var nameAttribute = connectionInfoElement.Attribute("Name");
            Name = nameAttribute == null ? "" : connectionInfoElement.Attribute("Name").Value;
            UserName = connectionInfoElement.Attribute("UserName").Value;
            // A password that cannot be decrypted, for example one saved by another Windows user,
            // becomes "" instead of failing the load. A missing attribute also lands here.
            try
            {
                UserPassword = lornetroConnectionInfoHelper.DecryptData(connectionInfoElement.Attribute("UserPassword").Value);
            }
            catch { UserPassword = "";  }
            
            UseSSL = bool.Parse(connectionInfoElement.Attribute("UseSSL").Value);
            // Older elements without this attribute load with the default of true.
            var useAgenLocatorAttribute = connectionInfoElement.Attribute("UseAgentLocator");
            if (useAgenLocatorAttribute != null)
                UseAgentLocator = bool.Parse(useAgenLocatorAttribute.Value);
            else UseAgentLocator = true;
        }
        /// <summary>
        /// Name is written through its getter, so an automatic name is stored as "IP:Port" and
        /// turns back into "" on load. Writing fails if IP is null or if ConnectionMode has no
        /// entry in LornetroConnectionModes2Text.
        /// </summary>
        public override XElement WriteConnectionInfoToXElement()
        {
            var resXElement = new XElement("Connection",
                new XAttribute("ConnectionMode", lornetroConnectionInfoHelper.LornetroConnectionModes2Text[ConnectionMode]),
                new XAttribute("IP", IP),
                    new XAttribute("Port", Port),
                    new XAttribute("Name", Name),
                    new XAttribute("UserName", UserName),
                    new XAttribute("UserPassword", lornetroConnectionInfoHelper.EncryptData(UserPassword)),
                    new XAttribute("UseSSL", UseSSL),
                    new XAttribute("UseAgentLocator", UseAgentLocator));
            return resXElement;
        }
        /// <summary>
        /// Reads the mode text from a throwaway instance, because ConnectionMode is an instance
        /// property. Elements with no ConnectionMode attribute are rejected.
        /// </summary>
        public static bool IsCompatibleXElement(XElement connectionInfoElement)
        {
            var attMode = connectionInfoElement.Attribute("ConnectionMode");
            if (attMode == null)
                return false;
            lornetroTCPConnectionInfo con = new lornetroTCPConnectionInfo();
            return lornetroConnectionInfoHelper.LornetroConnectionModes2Text[con.ConnectionMode] == attMode.Value;
        }
        /// <summary>
        /// Copies each property into a new instance. The strings are shared, but no later change to
        /// one object reaches the other.
        /// </summary>
        public override IConnectionInfo CreateCopy()
        {
            var resCni = new lornetroTCPConnectionInfo()
            {
                IP = this.IP,
                Port = this.Port,
                Name = this.Name,
                UserName = this.UserName,
                UserPassword = this.UserPassword,
                UseSSL = this.UseSSL,
                UseAgentLocator = this.UseAgentLocator
            };
            return resCni;
        }
        /// <summary>
        /// Returns Name, so an unnamed connection shows as "IP:Port".
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Targets the local machine's port with empty credentials. Name is left unset and
        /// therefore reads "localhost:&lt;port&gt;".
        /// </summary>
        public static lornetroTCPConnectionInfo CreateDefault()
        {
            return new lornetroTCPConnectionInfo()
            {
                IP = "localhost", Port = nmSharedConst.nmLocalServerNetMachineInfo.ciLocalMachinePort, UseSSL = false, UserName = "", UserPassword = ""
            };

        }
        /// <summary>
        /// IP is "", so Name and DefaultName both read "" until an IP is set.
        /// </summary>
        public static lornetroTCPConnectionInfo CreateEmpty()
        {
            return new lornetroTCPConnectionInfo()
            {
                IP = "", Port = 3425, UserName = "", UserPassword = "", UseSSL = false
            };
        }
    }

    /// <summary>
    /// Connection reached through SSH, written to XML with ConnectionMode "SSHTunnel". SshPort and
    /// SshPrivateKeyPath are kept apart from the base Port.
    /// </summary>
    [Serializable()]
    public class lornetroSSHCommandConnectionInfo : lornetroNetworkConnectionInfo
    {
        private int _sshPort;
        public int SshPort { get => _sshPort; set => _sshPort = value; }
        private string _sshPrivateKeyPath;
        public string SshPrivateKeyPath { get => _sshPrivateKeyPath; set => _sshPrivateKeyPath = value; }
        public lornetroSSHCommandConnectionInfo()
        {
        }
        public override IosoConnectionModes ConnectionMode { get { return IosoConnectionModes.SSHcommand; } }

        /// <summary>
        /// Always reports false and discards assignments, so loading, copying and the base default
        /// cannot turn it on.
        /// </summary>
        public override bool UseAgentLocator
        {
            get { return false; }
            set { }
        }
        /// <summary>
        /// Built from Port, not SshPort, so a TCP and an SSH entry with the same IP and Port get
        /// the same key.
        /// </summary>
        public override string GetUniqID()
        {
            return IP + ":" + Port.ToString();
        }
        /// <summary>
        /// UseAgentLocator is not read, because the override ignores it.
        /// </summary>
        public override void LoadConnectionInfoFromXElement(XElement connectionInfoElement)
        {

            IP = connectionInfoElement.Attribute("IP").Value;
            Port = int.Parse(connectionInfoElement.Attribute("Port").Value);
            // Unlike the TCP reader, Name is required here; a missing attribute throws
            // NullReferenceException.
            Name = connectionInfoElement.Attribute("Name").Value;
            UserName = connectionInfoElement.Attribute("UserName").Value;
            try
            {
                UserPassword = lornetroConnectionInfoHelper.DecryptData(connectionInfoElement.Attribute("UserPassword").Value);
            }
            catch { UserPassword = ""; }
            // A missing key path becomes "" instead of an error.
            try
            {
                SshPrivateKeyPath = connectionInfoElement.Attribute("SshPrivateKeyPath").Value;
            }
            catch { SshPrivateKeyPath = ""; }
            // SshPort and UseSSL are required; a missing or malformed value throws.
            SshPort = int.Parse(connectionInfoElement.Attribute("SshPort").Value);
            UseSSL = bool.Parse(connectionInfoElement.Attribute("UseSSL").Value);
        }
        public override XElement WriteConnectionInfoToXElement()
        {
            // The key path is written as "" when null, because XAttribute rejects null values.
            var resXElement = new XElement("Connection",
                new XAttribute("ConnectionMode", lornetroConnectionInfoHelper.LornetroConnectionModes2Text[ConnectionMode]),
                new XAttribute("IP", IP),
                    new XAttribute("Port", Port),
                    new XAttribute("Name", Name),
                    new XAttribute("UserName", UserName),
                    new XAttribute("UserPassword", lornetroConnectionInfoHelper.EncryptData(UserPassword)),
                    new XAttribute("SshPort", SshPort),
                    new XAttribute("UseSSL", UseSSL),
                    new XAttribute("SshPrivateKeyPath", SshPrivateKeyPath ?? ""));
            return resXElement;
        }
        public static bool IsCompatibleXElement(XElement connectionInfoElement)
        {
            var attMode = connectionInfoElement.Attribute("ConnectionMode");
            if (attMode == null)
                return false;
            // Matches only the "SSHTunnel" text from the mode table.
            lornetroSSHCommandConnectionInfo con = new lornetroSSHCommandConnectionInfo();
            return lornetroConnectionInfoHelper.LornetroConnectionModes2Text[con.ConnectionMode] == attMode.Value;
        }
        public override IConnectionInfo CreateCopy()
        {
            var resCni = new lornetroSSHCommandConnectionInfo()
            {
                IP = this.IP,
                Port = this.Port,
                Name = this.Name,
                UserName = this.UserName,
                UserPassword = this.UserPassword,
                UseSSL = this.UseSSL,
                SshPort = this.SshPort,
                SshPrivateKeyPath = this.SshPrivateKeyPath
            };
            return resCni;
        }
        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// The name comes from a member imported through the static using, and SSH defaults to port
        /// 22. IP stays empty.
        /// </summary>
        public static lornetroSSHCommandConnectionInfo CreateDefault()
        {
            return new lornetroSSHCommandConnectionInfo()
            {
                IP = "", Port = nmSharedConst.nmLocalServerNetMachineInfo.ciLocalMachinePort,
                Name = cs_nmShared_lornetroTCPConnectionInfo_New, SshPort = 22, UseSSL = false
            };

        }
    }
    /// <summary>
    /// Static helpers that build, compare, merge, load and save connection dictionaries keyed by
    /// GetUniqID.
    /// </summary>
    public class lornetroConnectionInfoHelper
    {
        public static string EncryptData(string InputData) { return lornetroCrypto.Encrypt(InputData); }
        /// <summary>The unique ID of the TCP connection to ip and port, as lornetroTCPConnectionInfo.GetUniqID makes it.</summary>
        public static string MakeUID(string ip, int port) { return ip + ":" + port.ToString(); }
        public static string DecryptData(string InputData)
        {
            return lornetroCrypto.Decrypt(InputData);
        }
        /// <summary>
        /// These texts are what the XML stores and what IsCompatibleXElement matches, so changing
        /// one makes existing files unreadable for that mode. A mode missing from the table throws
        /// KeyNotFoundException when written.
        /// </summary>
        public static Dictionary<IosoConnectionModes, string> LornetroConnectionModes2Text = new Dictionary<IosoConnectionModes, string>()
            {
                { IosoConnectionModes.TCPRaw, "TCPRaw" },
                { IosoConnectionModes.SSHcommand, "SSHTunnel" }
            };
        /// <summary>
        /// Fallback list used by LoadList: a local TCP entry and a placeholder SSH entry. Their
        /// keys differ by IP, so Add does not collide.
        /// </summary>
        public static Dictionary< string, IConnectionInfo>  CreateDefaultLocalConnection()
        {
            var resLocalConnections = new Dictionary<string,  IConnectionInfo>();

            lornetroTCPConnectionInfo cni1 = new lornetroTCPConnectionInfo();
            cni1.IP = "localhost";
            cni1.Port = nmSharedConst.nmLocalServerNetMachineInfo.ciLocalMachinePort;
            resLocalConnections.Add(cni1.GetUniqID(), cni1);

            lornetroSSHCommandConnectionInfo cni2 = new lornetroSSHCommandConnectionInfo();
            cni2.Name = "Remote Cluster";
            cni2.IP = "cluster.example";
            cni2.Port = 3425;
            cni2.SshPort = 22;
            cni2.SshPrivateKeyPath = "";
            resLocalConnections.Add(cni2.GetUniqID(), cni2);
            return resLocalConnections;
        }

        /// <summary>
        /// Builds one TCP entry per local host name or address on the local machine port. A name
        /// listed twice would make Add throw.
        /// </summary>
        public static Dictionary<string, IConnectionInfo> CreateDefaultLocalList()
        {
            var allLocalIps = nmSharedConst.nmLocalClientNetMachineInfo.GetLocalHostsAndAllLocalIP(false);
            var resLocalConnections = new Dictionary<string, IConnectionInfo>();
            for (int i = 0; i < allLocalIps.Count(); i++)
            {
                lornetroTCPConnectionInfo cni1 = new lornetroTCPConnectionInfo();
                cni1.IP = allLocalIps[i];
                cni1.Port = nmSharedConst.nmLocalServerNetMachineInfo.ciLocalMachinePort;
                resLocalConnections.Add(cni1.GetUniqID(), cni1);
            }
            return resLocalConnections;
        }
        /// <summary>
        /// Rebuilds the local list on every call; callers checking many addresses can build it once
        /// and use the dictionary overload.
        /// </summary>
        public static bool IsLocalConnection(string ip)
        {
            var localConnections = CreateDefaultLocalList();
            return IsLocalConnection(localConnections, ip);
        }
        public static bool IsLocalConnection(IConnectionInfo connection)
        {
            var localConnections = CreateDefaultLocalList();
            return IsLocalConnection(localConnections, connection);
        }
        /// <summary>
        /// Only the "localhost" TCP entry takes part, since the SSH entry is skipped by OfType. The
        /// result is therefore true only when IP is exactly "localhost".
        /// </summary>
        public static bool IsDefaultLocalConnection(IConnectionInfo connection)
        {
            var localConnections = CreateDefaultLocalConnection();
            return IsLocalConnection(localConnections, connection);
        }
        /// <summary>
        /// Equal by case-insensitive text, or, when allLocalAsEquals is set, when both addresses
        /// are in the local list. The local check itself compares case-sensitively. A null ip1
        /// throws.
        /// </summary>
        public static bool IpEquals(Dictionary<string, IConnectionInfo> localConnections, string ip1, string ip2, bool allLocalAsEquals = true)
        {
            return ip1.Equals(ip2, StringComparison.InvariantCultureIgnoreCase) || (allLocalAsEquals &&
                IsLocalConnection(localConnections, ip1) && IsLocalConnection(localConnections, ip2));
        }
        public static bool IpEquals(string ip1, string ip2, bool allLocalAsEquals = true)
        {
            var localConnections = CreateDefaultLocalList();
            return IpEquals(localConnections, ip1, ip2, allLocalAsEquals);
        }
        public static bool IsLocalConnection(Dictionary<string, IConnectionInfo> localConnectionList, string ip)
        {
            // Only TCP entries are searched. A match requires exact, case-sensitive equality with
            // the stored IP.
            foreach (lornetroTCPConnectionInfo localCni in localConnectionList.Values.OfType<lornetroTCPConnectionInfo>().ToList())
                if (ip == localCni.IP)
                    return true;
            return false;
        }
        public static bool IsLocalConnection(Dictionary<string, IConnectionInfo> localConnectionList, IConnectionInfo connection)
        {
            // A null connection is logged as an assertion, but execution continues and the next
            // line then throws.
            SharedLog.AddToLogAssertIf("IsLocalConnection.", connection == null);
            if (connection.ConnectionMode != IosoConnectionModes.TCPRaw) return false;
            // The cast assumes every TCPRaw connection is a lornetroTCPConnectionInfo; any other
            // class reporting TCPRaw throws InvalidCastException.
            lornetroTCPConnectionInfo cni = (lornetroTCPConnectionInfo)connection;
            return IsLocalConnection(localConnectionList, cni.IP);
        }
        /// <summary>
        /// Missing file, unparseable XML, no root element or no Connection elements all return the
        /// default list instead.
        /// </summary>
        public static Dictionary<string, IConnectionInfo> LoadList()
        {
            var connectionLlistFileName = Application.UserAppDataPath + "\\connections.xml";
            if (!File.Exists(connectionLlistFileName))
                return CreateDefaultLocalConnection();
            XDocument doc;
            try
            {
                doc = XDocument.Load(connectionLlistFileName);
            }
            catch (Exception)
            {
                return CreateDefaultLocalConnection();
            }
                
            XElement root = doc.Root;
            if (root == null) return CreateDefaultLocalConnection();
            var els = root.Elements("Connection");
            // Elements that match neither mode are skipped. A file holding only such elements
            // returns an empty dictionary rather than the defaults.
            if (els.Count() == 0) return CreateDefaultLocalConnection();
            Dictionary<string, IConnectionInfo> connections = new Dictionary<string, IConnectionInfo>();
            // Attribute errors inside an element are not caught here and abort the whole load. A
            // repeated UID makes Add throw ArgumentException.
            foreach (var connEl in els)
            {
                if (lornetroTCPConnectionInfo.IsCompatibleXElement(connEl))
                {
                    lornetroTCPConnectionInfo cni = new lornetroTCPConnectionInfo();
                    cni.LoadConnectionInfoFromXElement(connEl);
                    connections.Add(cni.GetUniqID(), cni);
                }
                else if (lornetroSSHCommandConnectionInfo.IsCompatibleXElement(connEl))
                { 
                    lornetroSSHCommandConnectionInfo cni = new lornetroSSHCommandConnectionInfo();
                    cni.LoadConnectionInfoFromXElement(connEl);
                    connections.Add(cni.GetUniqID(), cni);
                }
            }
            return connections;
        }

        /// <summary>
        /// Entries already in the file win over passed ones with the same UID. The merged result is
        /// written back and returned.
        /// </summary>
        public static Dictionary<string, IConnectionInfo> MergeAndSaveUserConnections(List<IConnectionInfo> connections)
        {
            var resDict = LoadList();
            foreach (var conn in connections)
            {
                if (!resDict.ContainsKey(conn.GetUniqID()))
                    resDict.Add(conn.GetUniqID(), conn);
            }
            SaveList(resDict.Values.ToList());
            return resDict;
        }
        /// <summary>
        /// Same first-wins rule as above, but it changes connectionsDest in place and saves
        /// nothing. References are added, not copies.
        /// </summary>
        public static void Merge(List<IConnectionInfo> connectionsSrc, Dictionary<string, IConnectionInfo> connectionsDest)
        {
            foreach (var conn in connectionsSrc)
            {
                var connId = conn.GetUniqID();
                if (!connectionsDest.ContainsKey(connId))
                    connectionsDest.Add(connId, conn);
            }
        }

        /// <summary>
        /// Every element is built, and its password encrypted, before the try, so an encryption
        /// error reaches the caller. The file is replaced by a new Root element.
        /// </summary>
        public static void SaveList(List<IConnectionInfo> connections)
        {
            var elements = new List<XElement>();
            foreach (var cn in connections)
                elements.Add(cn.WriteConnectionInfoToXElement());
            var xdoc = new XDocument(new XElement("Root", elements));
            var connectionLlistFileName = Application.UserAppDataPath + "\\connections.xml";
            try
            {
                // Save errors are swallowed, so the caller gets no sign that the file was not
                // written.
                xdoc.Save(connectionLlistFileName);
            }
            catch (Exception)
            {
            }
           
        }
        /// <summary>
        /// Copies each entry through its own CreateCopy, so the result keeps each entry's concrete
        /// class.
        /// </summary>
        public static List<IConnectionInfo> CreateCopy(List<IConnectionInfo> source)
        {
            var resList = new List<IConnectionInfo>();
            foreach (var src in source)
            {
                resList.Add(src.CreateCopy());
            }
            return resList;
        }
        /// <summary>
        /// Reads the file on every call. Returns the first entry, in dictionary order, whose IP is
        /// in the local list, or null.
        /// </summary>
        public static IConnectionInfo LoadLocalConnection()
        {
            var cl = LoadList();
            foreach (var c in cl.Values)
            {
                if (IsLocalConnection(c))
                    return c;
            }
            return null;
        }
        /// <summary>
        /// A missing ID throws KeyNotFoundException and a null ID throws ArgumentNullException;
        /// both are caught and give null.
        /// </summary>
        public static IConnectionInfo LoadConnection(string connectionID)
        {
            var cl = LoadList();
            try
            {
                return cl[connectionID];
            }
            catch
            {
                return null;
            }
        }
    }


    /// <summary>
    /// Helpers for hashing and for encrypting stored passwords.
    /// </summary>
    public class lornetroCrypto
    {
        /// <summary>
        /// Returns the 16-byte MD5 digest as 32 uppercase hex characters.
        /// </summary>
        public static string Hash(string s)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // Encoding.Default depends on the system code page, so non-ASCII input can hash
            // differently on other machines.
            byte[] bytes = Encoding.Default.GetBytes(s);
            byte[] encodedBytes = md5.ComputeHash(bytes);
            StringBuilder stringBuilder = new StringBuilder();
            foreach (byte b in encodedBytes)
            {
                stringBuilder.AppendFormat("{0:X2}", b);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Encrypts UTF-16 bytes with DPAPI for the current Windows user and returns Base64. Only
        /// the same user account can decrypt the result.
        /// </summary>
        public static string Encrypt(string s)
        {
            try
            {
                // Passed as the DPAPI entropy; Decrypt must pass identical bytes or stored
                // passwords no longer decrypt.
                byte[] salt = { 1, 2, 3, 4, 5, 6, 7, 8 };
                var secret = ProtectedData.Protect(Encoding.Unicode.GetBytes(s), salt, DataProtectionScope.CurrentUser);
                var res = Convert.ToBase64String(secret);
                return res;
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("lornetroCrypto.Encrypt", ex, true);
                // Errors are logged and then passed on to the caller.
                throw ex;
            }

        }

        /// <summary>
        /// Reverses Encrypt. Invalid Base64 throws FormatException, and data from another user or
        /// other entropy throws CryptographicException. Both are logged and rethrown, and the XML
        /// loaders turn them into an empty password.
        /// </summary>
        public static string Decrypt(string s)
        {
            try
            {
                byte[] salt = { 1, 2, 3, 4, 5, 6, 7, 8 };
                var encrBytes = Convert.FromBase64String(s);
                var DecryptedString = ProtectedData.Unprotect(encrBytes, salt, DataProtectionScope.CurrentUser);
                var res = Encoding.Unicode.GetString(DecryptedString);
                return res;
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("lornetroCrypto.Decrypt", ex, true);
                throw ex;
            }

        }

    }


}
