/*
 * Describes one compute node of a project: whether it is used, its connection, an execution limit
 * made of a count and a time, and its type. Serialization goes through nmSerializeHelper.
 * AfterOperation replaces any field whose deserialization failed with a fallback value, and
 * rebuilds a failed connection as a TCP connection from separate address entries. CreateCopy gives
 * a copy built from a copied connection and a new limit object.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;
using nmShared;
using nmSharedConst;


namespace nmProjInfo
{
    [Serializable]
    public class nmExecuteLimit
    {
        public int Count;
        public TimeSpan Time = new TimeSpan(0);
    }

    [Serializable]
    public class nmCPUDef : nmSerializeHelperSiteImpl, InmSerializeHelperSite, ISerializable
    {
        public bool bUsed = true;
        public IConnectionInfo connection;
        public nmExecuteLimit ExecLimit = new nmExecuteLimit();
        [NonSerialized]
        public string SessionId = "";
        [NonSerialized]
        public uint ID = 0;

        public nmCPUType CPUType;

        public string GetFullName()
        {
            // The connection must be set; a null one throws NullReferenceException.
            return connection.ToString();
        }

        // генерирует имя ядра для графика
        public string GenerateCoreDisplayName(nmProjectMode mode, int coreIndex)
        {
            // mode is not used; coreIndex 0 gives "Core - 1, ip - multiple".
            return String.Format("Core - {0}, ip - {1}", coreIndex + 1, "multiple");
        }
        public bool IsEqualCPU(nmCPUDef cpuDef)
        {
            // Nodes are matched by ID alone.
            return cpuDef.ID == ID;
        }

        public nmCPUDef CreateCopy()
        {
            nmCPUDef nmcpuNew = new nmCPUDef();
            nmcpuNew.bUsed = bUsed;
            // The connection comes from its own CreateCopy and a new limit object is built; ID and
            // SessionId are copied too.
            nmcpuNew.connection = connection.CreateCopy();
            nmcpuNew.CPUType = CPUType;
            nmcpuNew.ExecLimit = new nmExecuteLimit();
            nmcpuNew.ExecLimit.Time = ExecLimit.Time;
            nmcpuNew.ExecLimit.Count = ExecLimit.Count;

            nmcpuNew.ID = ID;
            nmcpuNew.SessionId = SessionId;

            return nmcpuNew;
        }


        #region Serialization
        public nmCPUDef()
        { }

        /// <summary>
        /// Chaining to the parameterless constructor runs the field initializers first, so bUsed is
        /// true and ExecLimit exists before the helper fills fields.
        /// </summary>
        protected nmCPUDef(SerializationInfo info, StreamingContext context)
            : this()
        {
            nmSerializeHelper.Deserialize(this, info, context, this);
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {

            nmSerializeHelper.Serialize(this, info, context, this as InmSerializeHelperSite);


        }

        //This method is called just after any of field 
        //  serialization/deserialization was made
        //info - never NULL
        //context - never NULL
        //e - if NULL - then no exception was thrown
        //Methed returns TRUE if any of field values was changed while this method executed 
        bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info,
                                StreamingContext context, FieldInfo fi, Exception e)
        {
            // Acts only on a failed field while deserializing; it always returns false.
            if (nmSerializeDirection.Deserialize != enuDirection || null == e)
                return false;
            switch (fi.Name)
            {
                case "bUsed":
                    // A failed bUsed falls back to false, unlike the true of a new object.
                    bUsed = false;
                    break;
                case "ExecLimit":
                    ExecLimit = new nmExecuteLimit();
                    break;

                
                case "CPUType":
                    CPUType = nmCPUType.ctMaster;
                    break;


                case "connection":
                    // A failed connection is rebuilt as a default TCP connection, taking IP and
                    // port from the _sCPUIP and ServerPort entries. Reading stops at the first
                    // entry that throws, and the default values remain from there on.
                    lornetroTCPConnectionInfo tcp = lornetroTCPConnectionInfo.CreateDefault();
                    try
                    {
                        tcp.IP = info.GetString("_sCPUIP");
                        tcp.Port = info.GetInt32("ServerPort");
                    }
                    catch { }
                    connection = tcp;
                    break;


            }
            return false;
        }
        #endregion
    }
}
