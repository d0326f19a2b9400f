/*
 * Keeps a per-user table of agent connection settings (SSL flag, login mode, login and password)
 * keyed by address, plus a Default entry. Default is the template for a localhost agent created on
 * first read and the fallback answer for addresses that aren't stored. Entries are added or
 * replaced through Set and read through the indexer or the get helpers. Save and Load persist the
 * table to AgentList.xml using one shared Root/Default/AgentList layout. Remove also drops the
 * matching entry from the registration user table.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using System.Windows.Forms;
using System.IO;

namespace nmProjInfo
{
    [Serializable()]
    public class iosoAgentInfoManager
    {
        /// <summary>
        /// Keys are always the lowercased address, because every path that adds an entry lowercases
        /// it first, so every lookup must lowercase too.
        /// </summary>
        protected Dictionary<string, iosoAgentInfo> _agentList = new Dictionary<string, iosoAgentInfo>();

        // Временный объект для установки свойств при создании еще не существующего агента
        [NonSerialized()]
        public iosoAgentInfo Default = new iosoAgentInfo();

        public iosoAgentInfoManager() { }

        /// <summary>
        /// Live view over the stored agents that reflects later Set, Remove and Load calls without
        /// being fetched again.
        /// </summary>
        public Dictionary<string, iosoAgentInfo>.ValueCollection List => _agentList.Values;

        /// <summary>
        /// Case-insensitive lookup that returns null for unknown addresses. The exception is
        /// "localhost", which is created on first read with Default's UseSsl and UseLogin and then
        /// stored, so later reads return that same object.
        /// </summary>
        public iosoAgentInfo this[string address]
        {
            get
            {
                string addrL = address.ToLower();
                if (_agentList.ContainsKey(addrL))
                {
                    return _agentList[addrL];
                }

                if ("localhost" == addrL)
                {
                    iosoAgentInfo item = new iosoAgentInfo("localhost", Default.UseSsl, Default.UseLogin);
                    _agentList.Add(item.Address.ToLower(), item);
                    return item;
                }
                return null;
            }
            // Only replaces an existing entry. Assigning to an unknown address throws
            // IndexOutOfRangeException, so new agents must go through Set.
            set
            {
                string addrL = address.ToLower();
                if (_agentList.ContainsKey(addrL))
                {
                    _agentList[addrL] = value;
                }
                else
                {
                    throw new IndexOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Returns Default when the address is null, not stored, or mapped to a null entry. Unlike
        /// the indexer, it never creates a localhost entry.
        /// </summary>
        private iosoAgentInfo getItemOrDefault(string address)
        {
            if (address == null)
            {
                return Default;
            }
            address = address.ToLower();
            if (!_agentList.ContainsKey(address))
            {
                return Default;
            }
            iosoAgentInfo inf = _agentList[address];
            if (inf == null)
            {
                return Default;
            }
            return inf;
        }

        /// <summary>
        /// Adds or replaces by lowercased address. For example, with "host1" stored, an agentInfo
        /// whose Address is "HOST1" replaces that entry through the indexer instead of adding a
        /// second one.
        /// </summary>
        public void Set(iosoAgentInfo agentInfo)
        {
            if (Exists(agentInfo.Address))
            {
                this[agentInfo.Address] = agentInfo;
            }
            else
            {
                // Exists reports false for a blank address, so such an address is normalized to an
                // empty string before being added under that key.
                if (string.IsNullOrWhiteSpace(agentInfo.Address))
                {
                    agentInfo.Address = "";
                }
                _agentList.Add(agentInfo.Address.ToLower(), agentInfo);
            }
        }

        public void Set(string address, int useSsl, int useLogin, string login, string password)
        {
            Set(new iosoAgentInfo(address, useSsl, useLogin, login, password));
        }

        public void Set(string address, int useSsl, int useLogin)
        {
            Set(new iosoAgentInfo(address, useSsl, useLogin));
        }

        /// <summary>
        /// Removes the agent and any entry keyed by the same address in the registration user
        /// table; both lookups use the address exactly as passed, without lowercasing.
        /// </summary>
        public void Remove(string address)
        {
            if (_agentList.ContainsKey(address))
            {
                _agentList.Remove(address);
            }

            // 20240618 - удаление данных об агенте из лицензии
            if (norteNo.nmRegInfo.UserInfo.ContainsKey(address))
            {
                norteNo.nmRegInfo.UserInfo.Remove(address);
            }
        }

        public bool Load()
        {
            // The file sits in the parent folder of the local user application data path, the same
            // path Save writes to.
            string sPath = Path.GetDirectoryName(Application.LocalUserAppDataPath) + @"\";
            sPath.Replace(@"\\", @"\");
            sPath += "AgentList.xml";

            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.Load(sPath);
            }
            catch (Exception)
            {
                // A missing or unparsable file returns false before Clear runs, so the current
                // table stays as it was.
                return false;
            }

            _agentList.Clear();
            foreach (XmlNode nd in xmlDoc.ChildNodes)
            {
                if (nd.NodeType == XmlNodeType.Element)
                {
                    if ("Root" == nd.Name)
                    {
                        foreach (XmlNode sNd in nd.ChildNodes)
                        {
                            if (sNd.NodeType == XmlNodeType.Element)
                            {
                                switch (sNd.Name)
                                {
                                    case "Default":
                                        // Default is filled in place, so it remains the same
                                        // object that getItemOrDefault hands out.
                                        Default.Load((XmlElement)sNd);
                                        break;
                                    case "AgentList":
                                        foreach (XmlNode aNode in sNd.ChildNodes)
                                        {
                                            if (aNode.NodeType == XmlNodeType.Element)
                                            {
                                                if ("Agent" == aNode.Name)
                                                {
                                                    iosoAgentInfo newItem = new iosoAgentInfo();
                                                    newItem.Load((XmlElement)aNode);
                                                    string address = newItem.Address.ToLower();
                                                    // When the file lists one address twice, the later
                                                    // Agent element wins.
                                                    if (_agentList.ContainsKey(address))
                                                    {
                                                        _agentList.Remove(address);
                                                    }
                                                    _agentList.Add(address, newItem);
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }
        
        /// <summary>
        /// Returns false if the file can't be written and true otherwise.
        /// </summary>
        public bool Save()
        {
            string sPath = Path.GetDirectoryName(Application.LocalUserAppDataPath) + @"\";
            sPath.Replace(@"\\", @"\");
            sPath += "AgentList.xml";

            XmlDocument xmlDoc = new XmlDocument();

            //create Root node
            XmlElement xmlRoot = xmlDoc.CreateElement("Root");
            xmlDoc.AppendChild(xmlRoot);

            //create Default node
            XmlElement def = xmlDoc.CreateElement("Default");
            Default.Save(def);
            xmlRoot.AppendChild(def);

            //create AgentList node
            XmlElement agentList = xmlDoc.CreateElement("AgentList");
            foreach (iosoAgentInfo item in _agentList.Values)
            {
                XmlElement agentItem = xmlDoc.CreateElement("Agent");
                item.Save(agentItem);
                agentList.AppendChild(agentItem);
            }

            xmlRoot.AppendChild(agentList);

            try
            {
                xmlDoc.Save(sPath);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public int getUseSsl(string address)
        {
            return getItemOrDefault(address).UseSsl;
        }

        public int getUseLogin(string address)
        {
            return getItemOrDefault(address).UseLogin;
        }

        public string getLogin(string address)
        {
            return getItemOrDefault(address).Login;
        }
        public string getPassword(string address)
        {
            return getItemOrDefault(address).Password;
        }

        /// <summary>
        /// Case-insensitive membership test; a null, empty or whitespace address always reports
        /// false.
        /// </summary>
        public bool Exists(string address)
        {
            if (string.IsNullOrWhiteSpace(address))
            {
                return false;
            }
            return _agentList.ContainsKey(address.ToLower());
        }

    }
}
