/*
 * Provides helpers around algorithm settings and CPU node lists. ValuePropertyHelper indexes the
 * '#'-separated description lines by id and the name=value settings by name, so GetValueAsBool can
 * map a bool setting's stored text back to true or false. nmMultiCPUHelper filters an ArrayList of
 * nmCPUDef entries by master or slave role, used flag and connection id, and returns null rather
 * than an empty array when nothing matches. nmCrashInfo is a serializable crash record with two
 * ways to copy it.
 */
using System;
using System.Collections.Generic;
using nmShared;
using System.Collections;

namespace nmProjInfo
{
    public partial class ValuePropertyHelper
    {
        Dictionary<string, string[]> _map_id_desc_fields = new Dictionary<string, string[]>();
        Dictionary<string, string> _map_id_prop_value = new Dictionary<string, string>();

        /// <summary>
        /// Description lines are read with the same rules as
        /// nmCAPIPropertiesDescriptor.InitFromDesc, but without a try block, so a repeated id makes
        /// Dictionary.Add throw out of the constructor. Only the id key is trimmed; the stored
        /// fields keep their spaces.
        /// </summary>
        public ValuePropertyHelper(string properties_desc, string param_values)
        {
            _map_id_desc_fields.Clear();
            string[] sDescLines = properties_desc.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < sDescLines.Length; i++)
            {
                string sDescLine = sDescLines[i];
                if (sDescLine.Trim().Length <= 0 || sDescLine.Trim().ToLower()[0] != ';')
                {
                    string[] sFields = sDescLine.Trim().Split('#');
                    if (sFields != null && sFields.Length > 1)
                    {                       
                        _map_id_desc_fields.Add(sFields[prop_component.id].Trim(), sFields);
                    }
                }
            }
            // Setting values come from ParseAlgProperties, so keys and values keep any spaces
            // around '='.
            _map_id_prop_value = nmCAPIPropertiesDescriptor.ParseAlgProperties(param_values);
        }

        /// <summary>
        /// Returns true only when the stored value equals the first '|' choice of the format
        /// exactly, case included. With format "On|Off", "On" gives true, while "Off" or "on" gives
        /// false. A missing description or value, a "-" format or fewer than two choices also give
        /// false.
        /// </summary>
        public bool GetValueAsBool(string bool_property_id)
        {
            try
            {
                string sFormat = _map_id_desc_fields[bool_property_id][prop_component.format].Trim();
                if (sFormat == "-")
                {
                    return false;
                }
                string[] sValues = sFormat.Trim().Split('|'); 
                                                 
                if (sValues.Length < 2)
                {
                    return false;
                }
                string val = _map_id_prop_value[bool_property_id];
              
                if (string.Equals(sValues[0], val))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Scans the description for the first line whose trimmed id equals the given one and
        /// returns that line's trimmed fields, or null when no line matches.
        /// </summary>
        private static string[] get_property_desc(string properties_desc, string bool_property_id)
        {
            string[] sDescLines = properties_desc.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < sDescLines.Length; i++)
            {
                string sDescLine = sDescLines[i];
                if (sDescLine.Trim().Length <= 0 || sDescLine.Trim().ToLower()[0] != ';')
                {
                    string[] sFields = sDescLine.Trim().Split('#');
                    if (sFields != null && sFields.Length > 1)
                    {
                        if (string.Equals(sFields[prop_component.id].Trim(), bool_property_id))
                        {
                            for (int iSF = 0; iSF < sFields.Length; iSF++)
                                sFields[iSF] = sFields[iSF].Trim();
                            
                            return sFields;
                        }
                    }
                }
            }
            return null;
        }
    }
 
    public class nmMultiCPUHelper
    {
        public static bool IsNoIPConflictGUISlave(int iGUIPort, int iStartSlavePort, out string sErrMsg)
        {
            sErrMsg = "";
            return true;            
        }
        public static bool IsNoIPConflictGUIModel(int iGUIPort, int iModelPort, int iStartSlavePort, out string sErrMsg)
        {
            sErrMsg = "";
            return true;
        }
        public static nmCPUDef[] GetMultiCPUMasterNodeArray(ArrayList alNodes)
        {
            return GetMultiCPUMasterNodeArray(alNodes, false);
        }

        /// <summary>
        /// With onlyParents set, a master is kept only when at least one used slave shares its
        /// connection id. Masters keep their order from alNodes, and every element must be an
        /// nmCPUDef or the foreach cast throws.
        /// </summary>
        public static nmCPUDef[] GetMultiCPUMasterNodeArray(ArrayList alNodes, bool onlyParents)
        {
            if (alNodes == null) return null;
            ArrayList alMasters = new ArrayList();
            foreach (nmCPUDef cpuDef in alNodes)
            {
                if (cpuDef.CPUType == nmCPUType.ctMaster)
                {
                    if (!onlyParents || GetSlaveNodeArrayByMasterNodeDef(cpuDef, alNodes, true) != null)
                        alMasters.Add(cpuDef);
                }
            }
            if (alMasters.Count <= 0) return null;
            nmCPUDef def = new nmCPUDef();
            // ToArray(Type) builds a typed nmCPUDef[], which the cast needs; the new instance only
            // supplies that type.
            return (nmCPUDef[])alMasters.ToArray(def.GetType());
        }
        /// <summary>
        /// Returns the first master whose connection id equals connectionID, or null when none
        /// does.
        /// </summary>
        public static nmCPUDef GetMasterNode(ArrayList alCPUArr, string connectionID)
        {
            foreach (nmCPUDef cpu in alCPUArr)
            {
                if (cpu.CPUType == nmCPUType.ctMaster)
                {
                    if (connectionID == cpu.connection.GetUniqID())
                        return cpu;
                }
            }
            return null;
        }
        public static nmCPUDef[] GetSlaveNodeArrayByMasterNodeDef(nmCPUDef MasterNodeDef, ArrayList alNodes, bool usedOnly)
        {
            return GetSlaveNodeArrayByMasterNodeDef(MasterNodeDef.connection, alNodes, usedOnly);
        }
        public static nmCPUDef[] GetSlaveNodeArrayByMasterNodeDef(IConnectionInfo connection, ArrayList alNodes, bool usedOnly)
        {
            return GetCpuNodeArray(connection, alNodes, usedOnly, true);
        }
        /// <summary>
        /// The nodes are first gathered into a separate array, so removing from alNodes inside the
        /// loop does not disturb the enumeration. Masters on the connection stay in the list and
        /// are only marked unused; every other node on it is removed.
        /// </summary>
        public static void RemoveSlaves(IConnectionInfo connection, ArrayList alNodes)
        {
            nmCPUDef[] slaves = GetCpuNodeArray(connection, alNodes, false, false);
            if (slaves == null) return;
            foreach (nmCPUDef cpu in slaves)
            {
                if (cpu.CPUType == nmCPUType.ctMaster)
                    cpu.bUsed = false;
                else
                    alNodes.Remove(cpu);
            }
        }
        /// <summary>
        /// Matches nodes by the GetUniqID of their connection. slaveOnly keeps only ctSlave
        /// entries, and usedOnly keeps only entries with bUsed set. With both flags false, every
        /// node on the connection is returned, masters included.
        /// </summary>
        public static nmCPUDef[] GetCpuNodeArray(IConnectionInfo connection, ArrayList alNodes, bool usedOnly, bool slaveOnly)
        {
            if (alNodes == null) return null;
            ArrayList alSlaves = new ArrayList();
            foreach (nmCPUDef cpuDef in alNodes)
            {
                if (cpuDef.connection.GetUniqID() == connection.GetUniqID())
                {
                    if (!slaveOnly || cpuDef.CPUType == nmCPUType.ctSlave)
                    {
                        if (!usedOnly || cpuDef.bUsed)
                        {
                            alSlaves.Add(cpuDef);
                        }
                    }
                }
            }
            if (alSlaves.Count <= 0) return null;
            nmCPUDef def = new nmCPUDef();
            return (nmCPUDef[])alSlaves.ToArray(def.GetType());
        }
    }

    /// <summary>
    ///     used when crash happens
    /// </summary>
    [Serializable]
    public class nmCrashInfo
    {
        public bool Checked;
        public int Code;
        public string Caption;
        public string Description;


        public string ModelName;
        public string FileName;
        public string ParamName;
        public string RefPoint;
        public string TaskName;

        public Dictionary<string, string> Logs;

        /// <summary>
        /// The default constructor leaves Checked false and every text and Logs null. The
        /// eight-argument constructor sets Checked true and leaves Logs null.
        /// </summary>
        public nmCrashInfo()
        {
            Init(false, 0, null, null, null, null, null, null, null, null);
        }
        public nmCrashInfo(int iCode, string sCaption, string sDescription, string sModelName, string sFileName, string sParamName,
            string sRefPoint, string sTaskName)
        {
            Init(true, iCode, sCaption, sDescription, sModelName, sFileName, sParamName, sRefPoint, sTaskName, null);
        }
        public nmCrashInfo(bool bChecked, int iCode, string sCaption, string sDescription, string sModelName, string sFileName, string sParamName,
            string sRefPoint, string sTaskName, Dictionary<string, string> logs)
        {
            Init(bChecked, iCode, sCaption, sDescription, sModelName, sFileName, sParamName, sRefPoint, sTaskName, logs);
        }
        public void Init(bool bChecked, int iCode, string sCaption, string sDescription, string sModelName, string sFileName, string sParamName,
            string sRefPoint, string sTaskName, Dictionary<string, string> logs)
        {
            Checked = bChecked;
            Code = iCode;
            Caption = sCaption;
            Description = sDescription;
            ModelName = sModelName;
            FileName = sFileName;
            ParamName = sParamName;
            RefPoint = sRefPoint;
            TaskName = sTaskName;
            Logs = logs;
        }
        /// <summary>
        /// Treats null and empty as equal: ("", null) gives true, ("a", "a") gives true, and ("a",
        /// null) gives false.
        /// </summary>
        public static bool IsEqualStr(string s1, string s2)
        {
            return ((s1 == null || s1.Length == 0) && (s2 == null || s2.Length == 0) || s2 == s1);
        }

        /// <summary>
        /// Passes the same Logs dictionary, so the copy and the original share it. ApplyTo instead
        /// copies the entries.
        /// </summary>
        public nmCrashInfo CreateCopy()
        {
            return new nmCrashInfo(this.Checked, this.Code, this.Caption, this.Description, this.ModelName, this.FileName, this.ParamName, this.RefPoint,
                this.TaskName, this.Logs);
        }

        /// <summary>
        /// Copies every field into target. When the source Logs is null, target.Logs becomes null;
        /// otherwise target keeps or gets its own dictionary, and only its contents are replaced
        /// with this instance's pairs.
        /// </summary>
        public void ApplyTo(nmCrashInfo target)
        {
            target.Checked = this.Checked;
            target.Code = this.Code;
            target.Caption = this.Caption;
            target.Description = this.Description;
            target.FileName = this.FileName;
            target.ModelName = this.ModelName;
            target.ParamName = this.ParamName;
            target.RefPoint = this.RefPoint;
            target.TaskName = this.TaskName;

            if (this.Logs == null)
                target.Logs = null;
            else
            {
                if (target.Logs == null)
                    target.Logs = new Dictionary<string, string>();
                else target.Logs.Clear();
                    
                target.Logs.Clear();

                foreach (var pair in this.Logs)
                {
                    target.Logs.Add(pair.Key, pair.Value);
                }
            }
        }

    }


}
