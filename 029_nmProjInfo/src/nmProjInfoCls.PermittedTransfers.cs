using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

using iosoLog;

using nmShared;
using nmShared2;
using nmProjInfo;
using nmSharedConst;


namespace nmProjInfo
{
    public partial class nmProjInfoCls : InmSerializeHelperSite, ISerializable
    {
#if false // repeat of nmProjInfoCls.Models.cs (GetModelInputsDataKey there takes object[] inputs, ProcessesCount and InitModelProcessNM lornetroModelProcesses)
        /// <summary>
        /// Возвращает соответствие входных/выходных параметров модели индексам в объекте нмProtocolPoint для работы с массивами InParams и OutParams
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public List<int> GetModelParamsToProtocolMap( nmModelInfo m , bool inputs = true, bool outputs = true )
        {
            List<int> lParamsMap = new List<int>();

            nmFileParamInfoCln inputs_ = nmProjInfoHelper.GetFileParamsByType( this, nmFileParamType.In );
            nmFileParamInfoCln outputs_ = nmProjInfoHelper.GetFileParamsByType( this, nmFileParamType.Out );

            if ( inputs )
            {
                foreach ( nmDataFileInfo f in m.InFiles )
                {
                    foreach ( nmFileParamInfo p in f.Params )
                    {
                        // String parameters are skipped, so the map is shorter than the parameter
                        // count whenever a string is present.
                        if ( nmFileParamFormatType.String == p.Format.FormatType )
                            continue; // для строковых параметров не попадает в InParams

                        // A transfer parameter has no protocol slot of its own, so its slot is the
                        // one of the source parameter named by RefID.
                        nmFileParamInfo p_ = IdToFileParam( p.Type == nmFileParamType.Transfer ? p.RefID : p.ID );

                        // Input parameters map to their position in the In list; anything else is
                        // placed after all inputs, so 3 inputs and the second output give index 4.
                        int pi = p_.Type == nmFileParamType.In ? inputs_.IndexOf( p_ ) : outputs_.IndexOf( p_ ) + inputs_.Count;
                        lParamsMap.Add( pi );
                    }
                }
            }
            if ( outputs )
            {
                foreach ( nmDataFileInfo f in m.OutFiles )
                {
                    foreach ( nmFileParamInfo p in f.Params )
                    {
                        if ( outputs )
                        {
                            if ( nmFileParamFormatType.String == p.Format.FormatType )
                                continue; // для строковых параметров не попадает в OutParams

                            // Output indices are shifted by the input count so one list can
                            // address both InParams and OutParams.
                            int pi = outputs_.IndexOf( IdToFileParam( p.ID ) ) + inputs_.Count;
                            lParamsMap.Add( pi );
                        }
                    }
                }
            }

            return lParamsMap;
        }

        public string GetModelInputsDataKey( nmModelInfo m, double[] inputs )
        {
            List<string> lFilesPaths = new List<string>();
            foreach ( nmDataFileInfo file in m.InFiles )
            {
                if ( file.nmdfiTransferFile == null )
                    continue;
                string path = file.nmdfiTransferFile.FileDataPath;
                AddToLogAssertIf( $"Входной трансфер-файл \"{file.Name}\" для модели  \"{m.Name}\" не найден, хэш построить невозможно.\r\nПуть поиска: {path}", !File.Exists( path ) );
                lFilesPaths.Add( path );
            }

            return nmModelSafeFileInfo.GetModelInputsHash( inputs, lFilesPaths.ToArray() );
        }

        public string GetModelInputsDataKey( nmCalcProtocolPoint cpp, nmModelInfo m )
        {
            List<int> paramsMap = GetModelParamsToProtocolMap( m, true, false );

            return GetModelInputsDataKey( m, CollectModelProtocolParams( paramsMap, cpp.Protocol ).ToArray() );
        }

        public List<List<double>> ApproximationModelCollectData( nmModelInfo m, bool isOptimCurrentTaskData )
        {
            string sModelPath = m.ApproximationModel.ModelPath;

            Dictionary<int, object>                              approximationMap;
            List<List<double>>                                   ret                          = new List<List<double>>();
            List<int>                                            paramsMap                    = GetModelParamsToProtocolMap( m );

            #region Получение данных для обучения модели

            if ( isOptimCurrentTaskData )
            {
                nmTaskInfo                                       ti                           = Tasks.SelectedTask;
                lock                                             ( ti.CalcProtocol.ApproximationMap )
                {
                    // When the model has no entry in the map, every point that is OK and fully
                    // calculated is read.
                    approximationMap                             = ti.CalcProtocol.ApproximationMap.ContainsKey( m.ID ) ? ti.CalcProtocol.ApproximationMap[ m.ID ] : null;

                    foreach ( nmCalcProtocolPoint cpp in ti.CalcProtocol )
                    {
                        // A point already recorded in the approximation map is left out, as is
                        // every abnormal or partly calculated point.
                        if ( approximationMap == null || !approximationMap.ContainsKey( cpp.CallIndex ) ) // Если таблица аппроксимации не инициализирована, объекта нет в таблице аппроксимации, точки рассчитанны с правильными параметрами расчета и рассчитанны полностью, то считываем точку.
                        {
                            if ( nmLogicalStatus.OK == cpp.Protocol.IsAbnormal() && cpp.Protocol.bFullCalculatedPoint )
                            {
                                ret.Add( CollectModelProtocolParams( paramsMap, cpp.Protocol ) );
                            }
                        }
                    }
                }
            }
            else
            {
                nmParametricTask                                 ps                           = GetCurrentParametricStudy();
                lock                                             ( ps.ParamStudioProtocol.ApproximationMap )
                {
                    approximationMap                             = ps.ParamStudioProtocol.ApproximationMap.ContainsKey( m.ID ) ? ps.ParamStudioProtocol.ApproximationMap[ m.ID ] : null;
                    // The lock is taken on the protocol of the current study, but this loop reads
                    // the ParamStudioProtocol property of this project.
                    for ( int i = 0; i < ParamStudioProtocol.Count; i++ )
                    {
                        nmProtocolPoint                              pp                           = ParamStudioProtocol[ i ];
                        // Here the call index is the position plus one, so call indices count from
                        // 1 in this protocol.
                        int                                          call_                        = i + 1;

                        if ( approximationMap == null || !approximationMap.ContainsKey( call_ ) ) // Если таблица аппроксимации не инициализирована, объекта нет в таблице аппроксимации, точки рассчитанны с правильными параметрами расчета и рассчитанны полностью, то считываем точку.
                        {
                            if ( nmLogicalStatus.OK == pp.IsAbnormal() && pp.bFullCalculatedPoint )
                            {
                                ret.Add( CollectModelProtocolParams( paramsMap, pp ) );
                            }
                        }
                    }
                }
            }
            #endregion

            return ret;
        }

        /// <summary>
        /// Собирает параметры модели из протокола
        /// </summary>
        /// <param name="paramsMap">Карта, полученная с помощью метода GetModelParamsToProtocolMap</param>
        /// <param name="p">Протокол из которого произойдет сбор параметров</param>
        /// <returns></returns>
        public static List<double> CollectModelProtocolParams( List<int> paramsMap, nmProtocolPoint p, bool inputs = true, bool outputs = true )
        {
            List<double>                            ret                          = new List<double>();
            foreach ( int pi in paramsMap )
            {
                // Indices below InParams.Length read inputs and the rest read OutParams at index
                // minus that length, the reverse of the offset used when the map is built.
                if ( pi < p.InParams.Length )
                {
                    // When inputs or outputs is false, entries are dropped and the result is
                    // shorter than the map.
                    if ( inputs ) ret.Add( Convert.ToDouble( p.InParams[ pi ] ) );
                }
                else
                {
                    if ( outputs ) ret.Add( Convert.ToDouble( p.OutParams[ pi - p.InParams.Length ] ) );
                }
            }
            return ret;
        }

        public void AppendApproximationMapIfNeed( Dictionary<uint, Dictionary<int, object>> approximationMap, nmCalcProtocolPoint cpp )
        { AppendApproximationMapIfNeed( approximationMap, cpp.CallIndex, cpp.Protocol.GetStringId() ); }

        public void AppendApproximationMapIfNeed( Dictionary<uint, Dictionary<int, object>> approximationMap, int callIndex, string idCall )
        {
            lock ( approximationMap )
            {
                foreach ( nmModelInfo mi in Models )
                {
                    // Only models that use an approximation get an entry.
                    if ( mi.ApproximationModel.Use )
                    {
                        if ( !approximationMap.ContainsKey( mi.ID ) )
                            approximationMap.Add( mi.ID, new Dictionary<int, object>() );
                        // Dictionary.Add throws if this call index is already present for the
                        // model, so each call may be recorded only once.
                        approximationMap[ mi.ID ].Add( callIndex, idCall );
                    }
                }
            }
        }

        public static void ShiftCallIndexesApproximationMap( Dictionary<uint, Dictionary<int, object>> approximationMap, uint idModel, int callIndex, IndexShiftDirection direction, int number )
        {
            lock ( approximationMap )
            {
                Dictionary<int, object>                           dio                          = approximationMap[ idModel ];
                // A new dictionary is built because keys cannot be changed while the old one is
                // being enumerated.
                Dictionary<int, object>                           diNew                        = new Dictionary<int, object>();
                foreach ( KeyValuePair<int, object> pair in dio )
                {
                    // Keys at or past callIndex move by number and lower keys stay as they are;
                    // with callIndex 5, Decrease and number 1, keys 3, 5 and 7 become 3, 4 and 6.
                    int                                           iKey                         = pair.Key < callIndex ? pair.Key : pair.Key + (direction == IndexShiftDirection.Increase ? number : -number);
                    // Shifted keys can collide with keys below callIndex, and Add then throws.
                    diNew.Add( iKey, pair.Value );
                }
                approximationMap[ idModel ]                       = diNew;
            }
        }

        public static void ShiftCallIndexesApproximationMap( Dictionary<uint, Dictionary<int, object>> approximationMap, int callIndex, IndexShiftDirection direction, int number )
        {
            lock ( approximationMap )
            {
                // A snapshot is taken because the per-model overload replaces the dictionary
                // values while the loop runs.
                KeyValuePair<uint, Dictionary<int, object>>[] appMap = approximationMap.ToArray();
                for ( int i = 0; i < appMap.Length; i++ )
                    ShiftCallIndexesApproximationMap( approximationMap, appMap[ i ].Key, callIndex, direction, number );
            }
        }

        public static void RemoveApproximationMapPoint( Dictionary<uint, Dictionary<int, object>> approximationMap, int callIndex, bool deletedFromProtocol )
        {
            lock ( approximationMap )
            {
                foreach ( var appKeyValue in approximationMap.ToArray() )
                {
                    Dictionary<int, object>                       apm_                         = appKeyValue.Value;
                    if ( apm_.ContainsKey( callIndex ) )
                        apm_.Remove( callIndex );
                }
                // Later call indices move down by one only when the point was also deleted from
                // the protocol.
                if ( deletedFromProtocol )
                    ShiftCallIndexesApproximationMap( approximationMap, callIndex, IndexShiftDirection.Decrease, 1 );
            }
        }

        /// <summary>
        /// Присваивает ссылкам телеметрических параметров, от старого идентификатора ссылки, новые (после создания новой аппроксимации)
        /// </summary>
        /// <param name="oldParams">Старые параметры</param>
        /// <param name="curParams">Новые параметры</param>
        /// <param name="oldRefpointID">Старый идентификатор точки отсчета аппроксимации</param>
        /// <param name="newRefpointID">Новый иднетификатор точки отсчета аппроксимации</param>
        private static void CorrectRefPointIdForParams( nmFileParamInfoCln oldParams, nmFileParamInfoCln curParams, uint oldRefpointID, uint newRefpointID )
        {
            // Matching is by position, so oldParams must be a copy of curParams with the same
            // order and count.
            for ( int i = 0; i < oldParams.Count; i++ )
                if ( oldParams[ i ].RefPointID == oldRefpointID )
                    curParams[ i ].RefPointID = newRefpointID;
        }

        /// <summary>
        /// Присваивает телеметрическим параметрам и параметрам модели новые идентификаторы ссылок.
        /// </summary>
        private void CorrectRefPointIds( nmDataFileInfo file )
        {
            // The copy keeps the old RefPointIDs, so a parameter changed in an earlier pass cannot
            // be matched again by a later new ID.
            nmFileParamInfoCln                                oldp                         = file.Params.CreateCopy();
            foreach ( nmRefPoint rp in file.RefPoints )
            {
                uint idNew = IdNew();
                CorrectRefPointIdForParams( oldp, file.Params, rp.ID, idNew );
                rp.ID = idNew;
            }
        }

        public static string GenerateUniqueName( string baseName, Dictionary<string, string> names )
        {
            const string substr              = "_";
            // The text after the last underscore is taken as a counter when it is a number:
            // "pump_3" gives "pump_4", and "pump" or "pump_a" gets "_1" added.
            int              pos = baseName.LastIndexOf( substr );
            if ( pos < 0 )
            {
                baseName                       = baseName + substr + "1";
            }
            else
            {
                int              value;
                if ( int.TryParse( baseName.Substring( pos + substr.Length ), out value ) )
                {
                    value++;
                    baseName                   = baseName.Substring( 0, pos + substr.Length ) + value.ToString();
                }
                else
                {
                    baseName                   = baseName + substr + "1";
                }
            }

            // Names are compared in lower case; the call repeats until it finds a free name, so
            // "a_1" taken gives "a_2".
            if ( names.ContainsKey( baseName.ToLower() ) )
            {
                // The name passed back in already carries the suffix, so each retry only raises
                // the counter.
                return GenerateUniqueName( baseName, names );
            }

            return baseName;
        }

        private static void CorrectFileNames( Dictionary<string, string> fileNames, Dictionary<string, string> paramNames, nmDataFileInfo file )
        {
            if ( fileNames.ContainsKey( file.Name.ToLower() ) )
            {
                file.Name                      = GenerateUniqueName( file.Name, fileNames );
            }
            // Add throws if the name is still taken, so the uniqueness check above must come
            // first.
            fileNames.Add( file.Name.ToLower(), file.Name );
            foreach ( nmFileParamInfo param in file.Params )
            {
                if ( paramNames.ContainsKey( param.Name.ToLower() ) )
                {
                    param.Name                 = GenerateUniqueName( param.Name, paramNames );
                }
                // Names given here are recorded, so later files and parameters of the template
                // cannot reuse them.
                paramNames.Add( param.Name.ToLower(), param.Name );
            }
        }

        private void CorrectTemplateProject2_Names( nmProjInfoCls projectSource ) // fix bags in whole project (not for selected model)
        {
            nmProjInfoCls                                                 projTarget = this;
            Dictionary<string, string>                                    modelNames                              = new Dictionary<string, string>();
            Dictionary<string, string>                                    filesNames                              = new Dictionary<string, string>();
            Dictionary<string, string>                                    paramsNames                             = new Dictionary<string, string>();
            foreach ( nmModelInfo model in projTarget.Models )
            {
                try
                {
                    // Duplicate names already in the target are logged and do not stop the
                    // collection.
                    modelNames.Add( model.Name.ToLower(), model.Name );
                }
                catch ( Exception e )
                {
                    AddToLog( "CorrectTemplateProject2_Names. Model name: " + model.Name.ToLower() + ", message: \r\n" + e.Message );
                }
                foreach ( nmDataFileInfo file in model.InFiles )
                {
                    // Transfer files are skipped, so only files the target really holds reserve
                    // names.
                    if ( file.nmdfiTransferFile == null ) // только для реальных файлов
                    {
                        try
                        {
                            filesNames.Add( file.Name.ToLower(), file.Name );
                        }
                        catch ( Exception e )
                        {
                            AddToLog( "CorrectTemplateProject2_Names. InFile name: " + file.Name.ToLower() + ", message: \r\n" + e.Message );
                        }
                        foreach ( nmFileParamInfo param in file.Params )
                        {
                            if ( param.Type == nmFileParamType.Transfer ) continue; // transfer paramater don't has name, therefore we skip him
                            // These Add calls have no try, so a duplicate parameter name in the
                            // target throws out of the method.
                            paramsNames.Add( param.Name.ToLower(), param.Name );
                        }
                    }
                }
                foreach ( nmDataFileInfo file in model.OutFiles )
                {
                    try
                    {
                        filesNames.Add( file.Name.ToLower(), file.Name );
                    }
                    catch ( Exception e )
                    {
                        AddToLog( "CorrectTemplateProject2_Names. OutFile name: " + file.Name.ToLower() + ", message: \r\n" + e.Message );
                    }
                    foreach ( nmFileParamInfo param in file.Params )
                    {
                        paramsNames.Add( param.Name.ToLower(), param.Name );
                    }
                }
            }

            // Template names are changed against the names already taken in the target, so only
            // the template is renamed.
            foreach ( nmModelInfo model in projectSource.Models )
            {
                if ( modelNames.ContainsKey( model.Name.ToLower() ) )
                {
                    model.Name                 = GenerateUniqueName( model.Name, modelNames );
                }
                modelNames.Add( model.Name.ToLower(), model.Name );
                foreach ( nmDataFileInfo file in model.InFiles )
                {
                    CorrectFileNames( filesNames, paramsNames, file );
                }
                foreach ( nmDataFileInfo file in model.OutFiles )
                {
                    CorrectFileNames( filesNames, paramsNames, file );
                }
            }
        }

        public void CorrectTemplateProject2( nmProjInfoCls projTemplate )
        {
            #region перегенерация всех идентификаторов в projTemplate

            var                        projTarget           = this;

            var                        tmpTransferFiles     = new Dictionary<uint, uint>();

            // Every transfer source gets its new ID before any parameter is changed, so source and
            // target parameters in the template keep pointing at each other.
            foreach ( nmModelInfo m in projTemplate.Models )
                foreach ( nmDataFileInfo f in m.InFiles )
                    foreach ( nmFileParamInfo p in f.Params )
                        if ( p.Type == nmFileParamType.Transfer && !tmpTransferFiles.ContainsKey( p.RefID ) )
                            tmpTransferFiles.Add( p.RefID, projTarget.IdNew() );

            foreach ( nmModelInfo m in projTemplate.Models )
            {
                m.ID                           = projTarget.IdNew();

                foreach ( nmDataFileInfo f in m.InFiles )
                {
                    f.ID                       = projTarget.IdNew();

                    // Ref point IDs are renewed after the file ID and before the parameter IDs,
                    // and only the RefPointID links between them change.
                    CorrectRefPointIds( f ); // генерируются новые идентификаторы точек для аппроксимаций у файлов и телеметрических параметров

                    foreach ( nmFileParamInfo p in f.Params )
                    {
                        if ( p.Type == nmFileParamType.Transfer )
                        {
                            // The indexer throws for a RefID not listed, but every transfer RefID
                            // was added in the first pass.
                            p.RefID            = tmpTransferFiles[ p.RefID ]; // правим указание на файл - источник трансфера
                        }
                        // A parameter that is itself a transfer source takes the ID already chosen
                        // for it, so the references set on line 406 reach it.
                        p.ID                   = tmpTransferFiles.ContainsKey( p.ID ) ? tmpTransferFiles[ p.ID ] : projTarget.IdNew();
                    }
                }
                foreach ( nmDataFileInfo f in m.OutFiles )
                {
                    f.ID                       = projTarget.IdNew();

                    CorrectRefPointIds( f ); // генерируются новые идентификаторы точек для аппроксимаций у файлов и телеметрических параметров

                    foreach ( nmFileParamInfo p in f.Params )
                    {
                        // выходные файлы не могут содержать transfer параметры.
                        p.ID                   = tmpTransferFiles.ContainsKey( p.ID ) ? tmpTransferFiles[ p.ID ] : projTarget.IdNew();
                    }
                }

            }
            #endregion

            // Renaming comes after the IDs are renewed; it goes by names only.
            CorrectTemplateProject2_Names( projTemplate );
        }

        /// <summary>
        /// Подсчитывает количество параллельных расчетов
        /// </summary>
        /// <param name="modelsProcesses"></param>
        /// <returns></returns>
        public static int Processes ( Dictionary<int, int> modelsProcesses )
        {
            // The result is the largest per-model count, 0 for an empty dictionary; with counts 2,
            // 4 and 1 it is 4.
            int                                       processes                = 0;
            foreach ( KeyValuePair<int, int> mp in modelsProcesses )
                if ( mp.Value > processes )
                    processes                      = mp.Value;
            return processes;
        }

        /// <summary>
        /// Создает коллекцию процессов для моделей (чем больше процессов, тем больше задействуется ресурсов CPU). 
        /// Это количество процессов не стоит путать с параметрами параллельного расчета. 
        /// В данном случает под процессами расчет модели понимается на низком уровне.
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, int> FillModelsProcessesList ()
        {
            Dictionary<int, int> modelsProcesses = new Dictionary<int, int>();
            foreach ( KeyValuePair<int, iosoModelProcesses> mps in ModelsProcesses.List )
            {
                iosoModelProcesses                     mp                           = mps.Value;
                int                                    processes                    = ProcessesCount( mp );

                // Add throws when two entries share a RefID.
                modelsProcesses.Add( mp.RefID, processes );
            }

            return modelsProcesses;
        }

        public int ProcessesCount ( iosoModelProcesses mp )
        {
            // In NM mode the limit passed is 1; in other modes it is the project's MaxProcesses.
            return mp.ProcessesCount( ( nmProjectMode.NM == Mode ? 1 : ModelsProcesses.MaxProcesses ) );
        }

        public void ReinitProcessesPM ( int processes )
        {
            // The first entry is always the master, and processes minus 1 slaves follow, so 0 or 1
            // gives only the master.
            _alCPUArr.Clear();
            {
                nmCPUDef cpu                                 = new nmCPUDef();
                cpu.connection                               = lornetroTCPConnectionInfo.CreateDefault();
                cpu.bUsed                                    = true;
                cpu.CPUType                                  = nmCPUType.ctMaster;
                _alCPUArr.Add( cpu );
            }

            // вставка всех остальных процессов
            for ( int i = 0; i < processes - 1; i++ )  // добавляем все остальные процессы
            {
                nmCPUDef cpu                                 = new nmCPUDef();
                cpu.connection                               = lornetroTCPConnectionInfo.CreateDefault();
                cpu.bUsed                                    = true;
                cpu.CPUType                                  = nmCPUType.ctSlave;
                _alCPUArr.Add( cpu );
            }

            // IDs are assigned again after the list is rebuilt.
            ResetCPUDefIds();
        }

        public void ReinitProcessesPM ()
        {
            int                                   processes                         = Processes( this.FillModelsProcessesList() );
            ReinitProcessesPM( processes );

            // The active project gets the same count, so both lists have the same number of
            // entries.
            ActiveProject.ReinitProcessesPM( processes );
            Dirty                                                         |= DirtyFlags.ModelSettings;
        }

        public static bool RestoreConnection ( nmModelInfo mi, iosoModelProcesses.ConnectionInfo ci )
        {
            // The setting is read as "ip:port"; any other number of parts is ignored, and the
            // model's IP and Port are used.
            string[]                              cs                                = mi.connectionSettingsUID == null || string.IsNullOrEmpty( mi.connectionSettingsUID) ? null : mi.connectionSettingsUID.Split( ":".ToCharArray() );
            int                                   port                              = -1;
            String                                ip                                = null;

            if ( cs != null && cs.Length == 2 )
            {
                // Восстановление параметров расчета из настроек расчета
                ip                                                        = cs[0];
                // A port that does not parse becomes -1, so the model's own port is used.
                if ( !int.TryParse( cs[ 1 ], out port ) ) port = -1;
            }

            if ( nmModelTypeGuides.bashModel == mi.ModelTypeGuid )
            {
                ci.Connection                                = new lornetroSSHCommandConnectionInfo();
            }
            else if ( nmModelTypeGuides.Loop == mi.ModelTypeGuid )
            {
                // Loop models get no connection, and the method returns false before any address
                // is set.
                ci.Connection                                = null;
            }
            else
            {
                ci.Connection                                = new lornetroTCPConnectionInfo();
            }

            if ( null == ci.Connection )
            {
                return false;
            }

            ci.Connection.IP                             = !string.IsNullOrWhiteSpace( ip ) ? ip : (!string.IsNullOrWhiteSpace( mi.IP ) ? mi.IP : null);
            // Values from the setting win over the model's; each falls back only when missing or
            // not positive.
            ci.Connection.Port                           = port > 0 ? port : ( mi.Port > 0 ? mi.Port : -1);

            bool correct = ci.Connection.IP != null && ci.Connection.Port != -1;
            // When IP or port is still missing, localhost and the local port are used, and false
            // is returned even though a connection is set.
            if ( !correct ) // устанавливаем настройки по умолчанию
            {
                ci.Connection.IP                           = "localhost";
                ci.Connection.Port                         = nmLocalServerNetMachineInfo.ciLocalMachinePort;
            }

            // The connection is always set to one process and checked, whatever the result.
            ci.Processes                                 = 1;
            ci.Checked                                   = true;

            return correct;
        }

        public void ReinitProcessesNM ()
        {
            _alCPUArr.Clear();

            // When this project is not the active one, the active project's list is rebuilt
            // alongside it.
            if(ActiveProject != this)
                ActiveProject._alCPUArr.Clear();

            HashSet<string> connects = new HashSet<string>();

            foreach ( nmModelInfo mi in Models )
            {
                iosoModelProcesses                  mps                  = new iosoModelProcesses();
                InitModelProcessNM( mi, mps );

                // Models whose first connection has the same unique ID share one entry, so the
                // count equals the number of distinct connections.
                string                              uid                  = mps.Connections.Values.ToList()[ 0 ].Connection.GetUniqID();
                if ( !connects.Contains( uid ) )
                {
                    connects.Add( uid );
                    nmCPUDef cpu                     = new nmCPUDef();
                    cpu.connection                      = lornetroTCPConnectionInfo.CreateDefault();
                    cpu.bUsed                           = true;
                    cpu.CPUType                         = nmCPUType.ctMaster;
                    _alCPUArr.Add( cpu );

                    if ( ActiveProject != this )
                        ActiveProject._alCPUArr.Add( cpu.CreateCopy() );
                }
            }
            ResetCPUDefIds();
            // Plain assignment clears any other dirty flags of this project.
            Dirty = DirtyFlags.ModelSettings;   

            if ( ActiveProject != this )
            {
                ActiveProject.ResetCPUDefIds();
                Dirty |= DirtyFlags.ModelSettings;
            }
        }

        public static void InitModelProcessNM ( nmModelInfo mi, iosoModelProcesses mps )
        {
            mps.ProcessesLimited = false;
            mps.RefID            = (int)mi.ID;

            iosoModelProcesses.ConnectionInfo cpui = new iosoModelProcesses.ConnectionInfo();

            RestoreConnection( mi, cpui );

            // Reached for loop models; they get a localhost connection so every model has one
            // entry.
            if ( null == cpui.Connection ) // Определяем настройки по умолчанию
            {
                cpui.Connection                      = new lornetroTCPConnectionInfo();
                cpui.Connection.IP                   = "localhost";
                cpui.Connection.Port                 = nmLocalServerNetMachineInfo.ciLocalMachinePort;
                
                cpui.Processes                       = 1;
                cpui.Checked                         = true;
            }

            // The connection's unique ID is the key, so an identical connection added twice would
            // throw.
            mps.Connections.Add( cpui.Connection.GetUniqID(), cpui );
        }

        public void ReinitProcesses ()
        {
            if ( nmProjectMode.NM == Mode )
                ReinitProcessesNM();
            else
                ReinitProcessesPM();
        }

        public void ReloadDefaultParamValues ( nmModelInfo m, nmDataFileInfo f )
        {
            // Manual exchange projects keep their default values as they are.
            if ( nmProjDataExchangeType.Manual == Type )
                return;
            try
            {
                // RefID is used as the index into the file's parameter list, so the values must be
                // in that order.
                foreach ( nmParamValue paramValue in GetPredefinedValues( m, f ) )
                    f.Params[ paramValue.RefID ].defaultValue = paramValue.Val.Value;
            }
            catch ( Exception e )
            {
                // Если файл не существует при вызове GetPredefinedValues, мы перехвытываем exception и ставим все параметры в null.
                AddToLog( "ReloadDefaultParamValues. Возможно, нет файла: \"" + f.LocalPath + "\"\r\n" + e.Message );
                // When reading fails every default in the file is cleared, including ones set
                // before the exception.
                foreach ( nmFileParamInfo fip in f.Params )
                {
                    fip.defaultValue                                           = null;
                }
            }
        }

        public void ReloadDefaultParamValues ( nmModelInfo m )
        {
            foreach ( nmDataFileInfo f in m.InFiles )
                ReloadDefaultParamValues( m, f );
            foreach ( nmDataFileInfo f in m.OutFiles )
                ReloadDefaultParamValues( m, f );
        }

        public void ReloadDefaultParamValues ()
        {
            foreach ( nmModelInfo m in Models )
                ReloadDefaultParamValues( m );
        }

        /// <summary>
        /// Null when there is no active project or it has not been saved to a file.
        /// </summary>
        public static string ProjDir { get { return (null != ActiveProject && !string.IsNullOrEmpty( ActiveProject.ProjFilePath ) ? Path.GetDirectoryName( ActiveProject.ProjFilePath ) : null); } }
        /// <summary>
        /// Makes any replacement on model local paths
        /// </summary>
        /// <param name="find"></param>
        /// <param name="replace"></param>
        public void ReplacePaths ( string find, string replace )
        {
            // Path matching ignores case, as Windows paths do.
            StringComparison comp = StringComparison.InvariantCultureIgnoreCase;

            foreach ( nmModelInfo m in Models )
            {
                m.ReplacePaths( find, replace, false, comp );
            }
        }

        /// <summary>
        /// Проверка возможности трансфера данных на входном файле модели mDst для выходного файла модели mSrc 
        /// </summary>
        /// <param name="mDst"></param>
        /// <param name="mSrc"></param>
        /// <returns></returns>
        public bool CheckTransfer ( nmModelInfo mDst, nmModelInfo mSrc )
        {
            return nmProjInfoHelper.CheckTransfer( this, mDst, mSrc );
        }
#endif

        public Dictionary<uint, List<uint>> CollectTransfers ( nmModelInfo[] models, bool collectParameters = true, bool collectFiles = true )
        {
            var ret                        = new Dictionary<uint, List<uint>>();
            // Null means all models of the project.
            if ( models == null )
                models                     = Models.ToArray();
            foreach ( var m in models )
            {
                // Loop models are never returned as transfer targets.
                if ( m.isLoop )
                    continue;
                foreach ( var f in m.InFiles )
                {
                    if ( f.nmdfiTransferFile != null )
                    {
                        if ( collectFiles )
                            ret.SetDetailValue( f.nmdfiTransferFile.ID, f.ID );
                    }
                    else if ( collectParameters )
                    {
                        foreach ( var p in f.Params )
                            if ( nmFileParamType.Transfer == p.Type )
                                ret.SetDetailValue( p.RefID, p.ID );
                    }
                }
            }
            return ret;
        }


        public Dictionary<uint, List<uint>> CollectTransfers ( uint[] modelIDs, bool collectParameters = true, bool collectFiles = true )
        {
            if ( modelIDs == null )
                return CollectTransfers( Models.ToArray(), collectParameters, collectFiles );
            nmModelInfo[]                          models                          = new nmModelInfo[ modelIDs.Length ];
            for ( int i = 0; i < modelIDs.Length; i++ )
                models[ i ]                    = Models[ modelIDs[ i ] ];
            return CollectTransfers( models, collectParameters, collectFiles );
        }

        #region CollectExistsTransferDestinations

#if false // repeat of nmProjInfoCls.Transfers.cs
        public void CollectFreeAndExistsTransferDestinations ( int idSrc, out HashSet<int> freeDestinations, out HashSet<int> existingDestinations )
        {
            freeDestinations          = new HashSet<int>();
            existingDestinations      = new HashSet<int>();

            // idSrc 0 means no source, so every model and parameter is a candidate.
            nmModelInfo mSrc          = idSrc == 0 ? null : IdToModel( (uint)idSrc );
            if ( mSrc != null && mSrc.isLoop )
                return;
            // The ID is checked against the file found, so a parameter ID is not treated as a file
            // ID; only a true file ID makes this a file transfer.
            nmDataFileInfo dfiSrc     = idSrc == 0 ? null : IdToDataFile( (uint)idSrc );
            if ( dfiSrc != null && dfiSrc.ID != idSrc )
                dfiSrc                = null;
            bool isTransfer           = dfiSrc != null;
            if ( isTransfer && mSrc != null && !mSrc.FileTransferSupported )
                return;
            foreach ( nmModelInfo mDst in Models )
            {
                // Loop models are skipped, and the models listed after them are still checked.
                if ( mDst.isLoop )
                    continue; // надеюсь все подцикливание работает через запись протоколов и поэтому transfer параметров для этого дела никогда не вставяется. Копипаст из старого метода
                if ( isTransfer && !mDst.FileTransferSupported )
                    continue;
                if ( mSrc != null && !nmProjInfoHelper.CheckTransfer( this, mDst, mSrc ) )
                    continue;

                foreach ( nmDataFileInfo dfiDst in mDst.InFiles )
                {
                    if ( isTransfer )
                    {
                        // A file already receiving from this source is recorded as existing; the
                        // source file itself is left out.
                        if ( idSrc != dfiDst.ID && dfiDst.nmdfiTransferFile != null && dfiDst.nmdfiTransferFile.ID == dfiSrc.ID )
                            existingDestinations.Add( (int) dfiDst.ID );
                    }
                    else
                    {
                        foreach ( nmFileParamInfo fpiDst in dfiDst.Params )
                        {
                            // String parameters cannot be transfer targets, and a parameter is
                            // never a target of itself.
                            if ( idSrc != fpiDst.ID && nmFileParamFormatType.String != fpiDst.Format.FormatType )
                            {
                                if ( fpiDst.Type != nmFileParamType.Transfer )
                                    freeDestinations.Add( (int)fpiDst.ID );
                                else if ( fpiDst.RefID == idSrc )
                                    existingDestinations.Add( (int)fpiDst.ID );
                            }
                        }
                    }
                }
                // For a file transfer the free targets are models, not files: every model that
                // passed the checks is added.
                if ( isTransfer )
                    freeDestinations.Add( (int)mDst.ID );
            }
        }

        public HashSet<int> CollectFreeTransferDestinations ( int idSrc )
        {
            HashSet<int> free, exists;
            CollectFreeAndExistsTransferDestinations( idSrc, out free, out exists );
            return free;
        }

        public HashSet<uint> CollectExistsTransferDestinations ( uint idSrc )
        { return new HashSet<uint>( CollectExistsTransferDestinations( (int)idSrc ).Select( x => (uint)x ) ); }

        public HashSet<int> CollectExistsTransferDestinations ( int idSrc )
        {
            HashSet<int> free, exists;
            CollectFreeAndExistsTransferDestinations( idSrc, out free, out exists );
            return exists;
        }
#endif

        #endregion

        /// <summary>
        /// Коллекция моделей, которые могут передавать свои значения в mDst 
        /// </summary>
        /// <param name="mDst"></param>
        /// <returns></returns>
        public List<nmModelInfo> CollectPermittedTransferSources ( nmModelInfo mDst )
        {
            List<nmModelInfo>          lret          = new List<nmModelInfo>();
            foreach ( nmModelInfo mSrc in Models )
                if ( CheckTransfer( mDst, mSrc ) )
                    lret.Add( mSrc );
            return lret;
        }

        /// <summary>
        /// Коллекция моделей, в которые может быть передана информация из mSrc 
        /// </summary>
        /// <param name="mSrc"></param>
        /// <returns></returns>
        public List<nmModelInfo> CollectPermittedTransferDestinations ( nmModelInfo mSrc )
        {
            List<nmModelInfo>          lret          = new List<nmModelInfo>();
            foreach ( nmModelInfo mDst in Models )
                if ( CheckTransfer( mDst, mSrc ) )
                    lret.Add( mDst );
            return lret;
        }

#if false // repeat of nmProjInfoCls.Transfers.cs (GenerateTmpToSendInFile and CreateProtocolPoint there in the built version's form)
        public void AppendNodesChain ( HashSet<uint> showingElemList, int id )
        {
            nmProjInfoElemIndex          ei            = IdToIndex( (uint) id );
            object                       oElem         = ElemFromIndex( ei );
            nmFileParamInfo              fp            = oElem is nmFileParamInfo ? (nmFileParamInfo) oElem : null;
            nmDataFileInfo               df            = DataFileFromIndex( ei );
            nmModelInfo                  mo            = ModelFromIndex( ei );
            // The model, file and parameter holding the element are all added, so a tree view can
            // show the whole path.
            if ( mo != null && !showingElemList.Contains( mo.ID ) )
                showingElemList.Add( mo.ID );
            if ( df != null && !showingElemList.Contains( df.ID ) )
                showingElemList.Add( df.ID );
            if ( fp != null && !showingElemList.Contains( fp.ID ) )
                showingElemList.Add( fp.ID );
        }

        #region GenerateTmpToSendInFile
        /// <summary>
        /// Генерирует временный файл по шаблону .data[...]$nmWriteData ...[...]
        /// Параметры шаблона строятся по модели nmModelInfo и протоколу nmProtocolPoint
        /// </summary>
        /// <param name="nmmiItem"></param>
        /// <param name="nmdfiItem"></param>
        /// <param name="callIndex"></param>
        /// <param name="windowOwner"></param>
        /// <param name="log"></param>
        /// <param name="paramValueTruncated"></param>
        public bool GenerateTmpToSendInFile ( nmModelInfo nmmiItem, nmDataFileInfo nmdfiItem, int callIndex, Control windowOwner, nmLog log, nmEventHandlerParamValueTruncated paramValueTruncated, string srcFilePath )
        {
            // Transfer files are filled by copying, so this is only logged when one gets here.
            AddToLogAssertIf( "nmProjInfo.GenerateTmpToSendInFile. Только не для трансфер-файлов.", nmdfiItem.nmdfiTransferFile != null );
            if ( nmmiItem.isFileless ) // бесфайловые модели: python и встроенная аппроксимация
            {
                AddToLogAssertIf( "nmProjInfo.GenerateTmpToSendInFile. Сюда не должны попадать модели встроенного Питона (если только они не заменены внешней аппроксимацией) и встроенная аппроксимация.", true );
                return false;
            }

            // данные для извлечения
            string rawData = nmProjInfoHelper.FileGetText( this, nmmiItem, nmdfiItem, false, windowOwner, true ); // Извлечение текста из файла в кодировке, определенной при инициализации nmDataFileInfo.
            // The template text is filled with the values for this call index.
            string nmData = FileTextFromData( nmmiItem, nmdfiItem, rawData, paramValueTruncated == null ? null : new nmEventHandlerParamValueTruncated( paramValueTruncated ), callIndex );

            // A null result means the text could not be built, and no file is written.
            if ( nmData == null ) // ! И НИКАКОЙ ВООБЩЕ АПРОКСИМАЦИИ
            {
                if ( log != null )
                    log.Add( "ERROR! GenerateTmpToSendInFile: null == sTextNewContent" );
                return false;
            }

            if ( nmmiItem.isFileless )
            {
                AddToLogAssertIf( "nmProjInfoCls.GenerateTmpToSendInFile. Бесфайловые модели сюда не должны попадать.", true );
                return false;
            }

            // An empty path is logged but still passed on, and the write below fails and returns
            // false.
            if( String.IsNullOrWhiteSpace( srcFilePath ) )
            {
                AddToLogAssertIf( "GenerateTmpToSendInFile. Пустой путь до файла.", true );
            }

            try
            {
                // The text is written in the file's own encoding, the same one used to read it.
                File.WriteAllBytes( srcFilePath, nmDataConvert.StringToByteArray( nmData, nmdfiItem.Encoding ) );
            }
            catch ( Exception e )
            {
                AddToLog( "GenerateTmpToSendInFile.", e );
                return false;
            }

            return true;
        }
        #endregion

        public nmProtocolPoint CreateProtocolPoint(Dictionary<uint, object> cachedValues, bool useDefaults = true, Dictionary<uint, int> paramIndexesByID = null, bool fillInParams = true, bool fillOutParams = true)
        {
            nmProtocolPoint protocol_;
            {
                // One fresh point is made to get the right sizes; it is then filled from the cache
                // or the defaults.
                var protocols = GenerateProtocolPoints(1, false, null);
                protocol_ = protocols[0];
            }
            // Null is returned if any parameter cannot be filled, so callers must check.
            if( !FillProtocolPointParams( protocol_, cachedValues, useDefaults, paramIndexesByID, fillInParams, fillOutParams ) )
                return null;

            return protocol_;
        }
#endif
    }
}
