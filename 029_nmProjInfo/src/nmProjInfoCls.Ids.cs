/*
 * Issues numeric IDs, resolves them to the models, data files and parameters that carry them, and
 * keeps tasks consistent with models. New IDs come from one counter. Most lookups walk every
 * model's output and input data files and their parameters, matching by ID or by case-insensitive
 * name. SynchronizeModels first prunes task parameters that no longer exist in the models, then
 * rebuilds each task's parameter arrays in project order, assigns missing string IDs and copies
 * parameter names into saved result profiles. CompressStringID runs that sequence after clearing
 * the string ID table, then rewrites formulas and Python source to the new strings. AfterOperation
 * restores per-field defaults during serialization.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;

using System.Xml.Serialization;
using System.Runtime.Serialization;
using nmSharedConst;
using nmShared;

namespace nmProjInfo
{
	#region nmProjInfoCls
	public partial class nmProjInfoCls : InmSerializeHelperSite, ISerializable
	{
		/// <summary>
		/// Called by the serialize helper after a field is processed. It acts only when the
		/// direction is Serialize and an exception was supplied. It then resets the field named by
		/// fi.Name to a default value; fields without a case keep whatever they hold.
		/// </summary>
		bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, System.Reflection.FieldInfo fi, Exception e)
		{
			// Any other direction, or a call with no exception, leaves the object untouched.
			if (nmSerializeDirection.Serialize != enuDirection || e==null)
				return false;
			// The switch matches the field's name as a string, so renaming a field without
			// updating its case here stops its default from being restored.
			switch (fi.Name )
			{
				case "m_uiIdCurMaxValue":						m_uiIdCurMaxValue					= 0;			break;
				case "_sProjStngsTreeViewExpStatus":			_sProjStngsTreeViewExpStatus		= "";			break;
				case "_dKoef":									_dKoef								= 0;			break;
				case "_bUseResultViewer":						_bUseResultViewer					= false;		break;
				case "_sResultViewerExeName":					_sResultViewerExeName				= "FvViewer.exe";break;
				case "_sResultViewerExtName":					_sResultViewerExtName				= "fvvis";		break;
				case "_sResultViewerParamString":				_sResultViewerParamString			= "visfile={0}";break;
				case "_bUseCalcPostProcessing":					_bUseCalcPostProcessing				= false;		break;
				case "_sCalcPostProcessingExeName":				_sCalcPostProcessingExeName			= "";			break;
				case "_sCalcPostProcessingParamString":			_sCalcPostProcessingParamString		= "{0}";		break;
                case "bSaveSnapshot2Disk":                      bSaveSnapshot2Disk                  = false;        break;
                case "bSendSnapshot2Email":                     bSendSnapshot2Email                 = false;        break;
				case "iCreateSnapshotEveryMin":					iCreateSnapshotEveryMin				= 10;			break;
				case "sSnapshotName":							sSnapshotName						= "";			break;
				case "sSnapshotSaveFolder":						sSnapshotSaveFolder					= "";			break; 
				case "sSnapshotSendToEmail":					sSnapshotSendToEmail				= "";			break; 
				case "sSnapshotSendFromEmail":					sSnapshotSendFromEmail				= "";			break; 
				case "sSnapshotSendFromEmailPassword":			sSnapshotSendFromEmailPassword		= "";			break; 
				case "sSnapshotSMTPServer":						sSnapshotSMTPServer					= "";			break; 
				case "iSnapshotSMTPServerPort":					iSnapshotSMTPServerPort				= 465;			break; 
				case "bSnapshotEMailUseSSL":					bSnapshotEMailUseSSL				= true;			break; 
				case "SnapshotType":							SnapshotType						= nmSnapshotType.ssSOPM; break; 
				case "bUseExternalXSLTransormForSnapshotXMLData":bUseExternalXSLTransormForSnapshotXMLData=false; break; 
				case "sExternalXSLFileName":					sExternalXSLFileName				= "";			break; 
				case "IsSnapshotProject":						IsSnapshotProject					= false;		break; 
				case "sSnapshotStatusXML":						sSnapshotStatusXML					= "";			break; 
				case "bAutoSave":								bAutoSave							= false;		break; 
				case "iAutoSaveEveryNum":						iAutoSaveEveryNum					= 1;			break; 
				case "AutoSaveDelay":							AutoSaveDelay						= 5;			break; 
				case "CrashInfoSettings":						CrashInfoSettings					= new nmCrashInfoSettings();break; 
				// The default port is the local machine port plus 100; for example, a local port P
				// gives P + 100.
				case "iGUIRecivePort":							iGUIRecivePort						= 
				nmLocalServerNetMachineInfo.ciLocalMachinePort+100; break; 
				case "ProgramVersion":							ProgramVersion						= "1.0.0-1.0.1"; break; 
				// The default CPU list holds one used master CPU with a default connection.
				// Renumbering gives it ID 1, and it then becomes the selected CPU.
				case "_alCPUArr":
					_alCPUArr									= new ArrayList();
					nmCPUDef cpu								= new nmCPUDef();
					cpu.connection								= lornetroTCPConnectionInfo.CreateDefault();
                    cpu.bUsed									= true;
					cpu.CPUType									= nmCPUType.ctMaster;
					_alCPUArr.Add(cpu);
					ResetCPUDefIds();
					SetDefaultSelectedCPU();
					break;
				// Re-derives the selection from the CPU list as it stands at this point.
				case "SelectedCPU":
					SetDefaultSelectedCPU();
					break;
				case "Mode":  Mode = nmProjectMode.TaskLocal;
					break;
				case "CPUMasterNodeDefPortVal":
					CPUMasterNodeDefPortVal = nmSharedConst.nmLocalServerNetMachineInfo.ciLocalMachinePort;
					break;
				case "CPUSlaveNodeDefPortVal":
					// Uses iGUIRecivePort's current value. If that field was defaulted earlier,
					// this gives the local machine port plus 200.
					CPUSlaveNodeDefPortVal = iGUIRecivePort+100;
					break;
				case "ParamStudioTasks":
					// The list starts empty, and AddRequiredParametricStudiesIfNeed is then called
					// to add whatever it requires.
					ParamStudioTasks = new List<nmParametricTask>();
					AddRequiredParametricStudiesIfNeed();
					break;
				case "InternalVersion":
					InternalVersion=0;
					break;
				case "CompatiblePreviousVersion":
					CompatiblePreviousVersion= 0;
					break;
				case "ParamStudioGraphSettings":
					// Builds the graph union, passes a fresh nmGraphSettings through
					// nmSerializeHelper.Serialize with the same info and context and no site, then
					// stores a copy of it as the first graph.
					ParamStudioGraphSettings = new iosoGraphUnionStoredSettings(false);					
					nmGraphSettings ParamStudioGraphSettingsPref	= new nmGraphSettings();					
					nmSerializeHelper.Serialize(ParamStudioGraphSettingsPref, info, context, (InmSerializeHelperSite)null);
					ParamStudioGraphSettings.Graps[0]			= ParamStudioGraphSettingsPref.GetCopy();
					break;
				case "CurrentStorageID":						CurrentStorageID					="";				break;
				case "CoresLoadMode":							CoresLoadMode						= CoresLoadModes.Adaptive;	break;
				case "Connections": Connections = new Dictionary<string, IConnectionInfo>();  break;
				case "_bUseAlreadyCountedPoints":   _bUseAlreadyCountedPoints = true; break;
				case "SafeFileCreateFolderPerCallIndex": SafeFileCreateFolderPerCallIndex = true; break;
				case "DeleteForNonPareto" : SafeFileDeleteForNonPareto = false; break;
				case "_stringIDStorage":                        _stringIDStorage     =new Dictionary<uint, string>(); break;
				case "_inputStringIdCurMaxValue":               _inputStringIdCurMaxValue = 0; break;
				case "_outputStringIdCurMaxValue":              _outputStringIdCurMaxValue = 0; break;
				case "StoragePrivatePath":       StoragePrivatePath = nmGetAdditionalFilePath.GetLocalTemplatesFolder(); break;
				case "StoragePublicPath":       StoragePublicPath = ""; break;
				case "StatusSelectiveValues":       StatusSelectiveValues = new Dictionary<uint,object>(); break;
				case "CalcStatistics":       CalcStatistics = new Dictionary<uint,Dictionary<uint,ModelStatus>>(); break;
				case "UILayout":       Layout = new UILayout(); break;
				case "_sharedStringIdCurMaxValue":      _sharedStringIdCurMaxValue = 0; break;
				case "_ps_shared_values":      _ps_shared_values = new ThreadSafeSharedValueManager(); break;
				
			}

		  // Every path returns false, whether or not a default was assigned.
		  return false;
		}

		/// <summary>
		/// Picks the last CPU in _alCPUArr whose bUsed flag is set. With no used CPU, or an empty
		/// list, SelectedCPU stays null. Example: entries [used, unused, used] select the third.
		/// </summary>
		public void SetDefaultSelectedCPU()
		{
			SelectedCPU		= null;
			foreach (nmCPUDef cpu in this._alCPUArr )
			{
				if (cpu.bUsed)
					SelectedCPU	=cpu;
			}
		}

        public void ResetCPUDefIds()
        {
            // Renumbers this project's own CPU list with the static overload.
            ResetCPUDefIds(this._alCPUArr);
        }

		/// <summary>
		/// Gives each entry its 1-based position as ID, so three CPUs get IDs 1, 2 and 3 in list
		/// order; a null list is ignored. Previous IDs are overwritten, so after a removal or
		/// reordering, anything holding an old CPU ID no longer matches.
		/// </summary>
		public static void ResetCPUDefIds(System.Collections.ArrayList alCPUArr)
		{
			if (alCPUArr == null) return;
			for (int i =0; i < alCPUArr.Count; i++)
			{
				((nmCPUDef)alCPUArr[i]).ID = (uint)(i + 1);
			}
		}
        #region текущий максимальный ID
        /// <summary>
        /// Highest ID issued so far by IdNew; IDs from 1 up to this value form the ordinary range
        /// tested by the lookups below.
        /// </summary>
        public uint IdMaxCurrent
		{
			get
			{
				return m_uiIdCurMaxValue;
			}
		}
		#endregion

		#region работа с ID-ками
		#region глобальная штука
		/// <summary>
		/// выделить и получить новый идентификатор для Data File
		/// </summary>
		/// <returns>Новый идентификатор.</returns>
		public uint IdNew()
		{
            // Pre-increment: the counter is advanced before it is returned, so on a counter of 0
            // the first ID is 1, and 0 is not handed out here.
            return ++m_uiIdCurMaxValue;
        }

        /// <summary>
        /// проверка, используется ли такой ID
        /// </summary>
        public bool IdCheckBounds(uint uiID)
		{
			// Because && binds tighter than ||, this returns false for 0 and true for 1 through
			// m_uiIdCurMaxValue. Larger IDs return true only if they equal one of the four
			// parametric-study IDs or lie above IdParamStudioTaskBase by at most
			// m_uiIdCurMaxValue. Example: with a maximum of 10, ID 7 and IdParamStudioTaskBase + 3
			// pass, while 11 passes only through one of those special cases.
			return !((uiID == 0) || (uiID > m_uiIdCurMaxValue) &&  !(uiID == IdParamStudio) &&  !(uiID == IdParamStudioRecalculation) &&  !(uiID == IdParamStudioSelective) &&  !(uiID == IdParamStudioAllPoints) &&  !(uiID >IdParamStudioTaskBase && uiID-IdParamStudioTaskBase <= m_uiIdCurMaxValue));
		}

        /// <summary>
        /// проверка на наличие любых ссылок на данный ID
        /// </summary>
        public bool IdExistsRef(uint uiID)
		{
            // Builds the full reference set, so an out-of-range ID also triggers the assert logged
            // there and yields false.
            return IdFindRefs(uiID).Count > 0;
        }

        /// <summary>
        /// сбор ссылок на заданный ID
        /// </summary>
        public HashSet<uint> IdFindRefs(uint uiID)
		{
            // A HashSet, so an object that references the ID through several paths appears once.
            HashSet<uint> l_hsIDs = new HashSet<uint>();
            // IDs outside 1..m_uiIdCurMaxValue are logged as an assert and produce an empty set.
            if (uiID == 0 || uiID > m_uiIdCurMaxValue)
            {
                AddToLogAssert("IdFindRefs. Элемент с таким uiID заведомо не может существовать в данном проекте, зачем сюда передавать?");
                return l_hsIDs;
            }
            //в объектах проекта смотреть ID
            foreach (nmModelInfo l_moModel in this.Models)
            {
                // Only input data files are scanned. An input file counts as a reference when its
                // transfer source has the ID, and a parameter counts when it is a transfer whose
                // RefID is the ID. The set receives the referencing object's own ID, not uiID.
                foreach (nmDataFileInfo l_diFile in l_moModel.InFiles)
                {
                    if(l_diFile.nmdfiTransferFile != null && uiID == l_diFile.nmdfiTransferFile.ID)
                        l_hsIDs.Add(l_diFile.ID);
                    foreach (nmFileParamInfo l_piParam in l_diFile.Params)
                    {
                        if(nmFileParamType.Transfer == l_piParam.Type && uiID == l_piParam.RefID)
                            l_hsIDs.Add(l_piParam.ID);
                    }
                }
                // Loop models also refer to IDs through their loop-back maps; the key of each pair
                // whose value equals uiID is added.
                if (nmModelTypeGuides.Loop == l_moModel.ModelTypeGuid)
                {
                    foreach (KeyValuePair<uint, uint> l_pr in l_moModel.LoopBackTransferParams)
                    {
                        if (uiID == l_pr.Value)
                            l_hsIDs.Add(l_pr.Key);
                    }
                    foreach (KeyValuePair<uint, uint> l_pr in l_moModel.LoopBackTransferFiles)
                    {
                        if (uiID == l_pr.Value)
                            l_hsIDs.Add(l_pr.Key);
                    }
                }
            }
            return l_hsIDs;
        }

		/// <summary>
		/// True when any output or input file of the model is the source of a transfer file, or has
		/// a parameter referenced by a parameter in another model. Output files are checked before
		/// input files, and the first hit returns. A null model gives false.
		/// </summary>
		public bool CheckModelForTransfersExists(nmModelInfo nmmi)
		{
			if (nmmi == null) return false;
			foreach (nmDataFileInfo nmdfi in nmmi.OutFiles)
			{
				if(IdTransferFileExistsRef(nmdfi.ID))
					return true;
				if(CheckDataFileInfoForTransferParamExists(nmdfi))
					return true;
			}
			foreach (nmDataFileInfo nmdfi in nmmi.InFiles)
			{
				if(IdTransferFileExistsRef(nmdfi.ID))
					return true;
				if(CheckDataFileInfoForTransferParamExists(nmdfi))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns false when the file is null or belongs to no model. Otherwise each of its
		/// parameters is compared with the RefID of every parameter in every other model's files;
		/// references from within the same model are not counted. The cost grows with the file's
		/// parameter count times the project's total parameter count.
		/// </summary>
		public bool CheckDataFileInfoForTransferParamExists(nmDataFileInfo nmdfi)
		{
			if(nmdfi == null)
				return false;
			nmModelInfo nmmi = DataFileInfoToModelInfo(nmdfi);
			if(null == nmmi)
				return false;
			foreach(nmFileParamInfo nmfpi in nmdfi.Params)
			{
				foreach (nmModelInfo _nmmi in Models)
				{
					if(nmmi == _nmmi)
						continue;
					foreach (nmDataFileInfo _nmdfi in _nmmi.OutFiles)
					{
						if(_nmdfi == nmdfi)
							continue;
						foreach(nmFileParamInfo iOut in _nmdfi.Params)
						{
							if(nmfpi.ID == iOut.RefID)
								return true;
						}
					}
					foreach (nmDataFileInfo _nmdfi in _nmmi.InFiles)
					{
						if(_nmdfi == nmdfi)
							continue;
						foreach(nmFileParamInfo iIn in _nmdfi.Params)
						{
							if(nmfpi.ID == iIn.RefID)
								return true;
						}
					}
				}
			}

			return false;
		}
        /// <summary>
        /// проверка существования файла-передачи с заданным ID
        /// </summary>
        public bool IdTransferFileExistsRef(uint uiID)
		{
			// Unlike IdFindRefs, an out-of-range ID returns false without logging.
			if (uiID == 0 || uiID > m_uiIdCurMaxValue)
			{
				return false;
			}

			//в объектах проекта смотреть ID
			foreach (nmModelInfo l_moModel in this.Models)
			{
				// Both input and output files are searched, and the first file whose transfer
				// source has the ID ends the search.
				foreach (nmDataFileInfo l_diFile in l_moModel.InFiles)
				{
					if(l_diFile.nmdfiTransferFile != null && l_diFile.nmdfiTransferFile.ID == uiID)
						return true;
				}
				foreach (nmDataFileInfo l_diFile in l_moModel.OutFiles)
				{
					if(l_diFile.nmdfiTransferFile != null && l_diFile.nmdfiTransferFile.ID == uiID)
						return true;
				}
			}
			return false;
		}
        #endregion глобальная штука

        #region по ID определить объект
        /// <summary>
        /// по ID получить Param
        /// </summary>
        public nmFileParamInfo IdToFileParam(uint uiID)
		{
			// Output files are searched before input files, model by model, and the first
			// parameter with the ID is returned; the result is null when no file parameter has it.
			// Synthetic task parameters are not part of this search.
			foreach (nmModelInfo l_moModel in this.Models)
			{
				foreach (nmDataFileInfo l_diFile in l_moModel.OutFiles)
				{
					foreach (nmFileParamInfo l_diParam in l_diFile.Params)
					{
						if (uiID == l_diParam.ID)
							return l_diParam;
					}
				}
				foreach (nmDataFileInfo l_diFile in l_moModel.InFiles)
				{
					foreach (nmFileParamInfo l_diParam in l_diFile.Params)
					{
						if (uiID == l_diParam.ID)
							return l_diParam;
					}
				}
			}
			return null;
		}

        /// <summary>
        /// по ID получить модель на проекте
        /// </summary>
        public nmModelInfo IdToModel(uint id)
		{
			// Resolves the ID through the project element index. A null index is logged as an
			// assert but is still passed on to ModelFromIndex.
			nmProjInfoElemIndex nmpiiProjIndex = this.IdToIndex(id);
			AddToLogAssertIf("IdToModel: null == index", nmpiiProjIndex == null);
			return this.ModelFromIndex(nmpiiProjIndex);
		}

        /// <summary>
        /// по ID получить дата-файл
        /// </summary>
        public nmDataFileInfo IdToDataFile(uint id)
		{
            nmModelInfo l_mo;
            // Delegates to the two-output overload and discards the owning model.
            return IdToDataFile(id, out l_mo);
        }

        /// <summary>
        /// по ID получить дата-файл
        /// </summary>
        public nmDataFileInfo IdToDataFile(uint id, out nmModelInfo model)
        {
            // One index lookup serves both results, so the model and the file come from the same
            // index.
            nmProjInfoElemIndex l_index = IdToIndex(id);
            model = ModelFromIndex(l_index);
            return DataFileFromIndex(l_index);
        }

        /// <summary>
        /// по ID получить параметр
        /// </summary>
        public nmFileParamInfo IdToFileParam(uint uiID, out nmModelInfo nmmiModel, out nmDataFileInfo nmdfiFile)
		{
			// Both outputs are cleared first, so a miss returns null for the parameter and for
			// both outputs.
			nmmiModel = null;
			nmdfiFile = null;
			// Same search order as the single-argument overload: output files, then input files,
			// model by model.
			foreach (nmModelInfo l_moModel in this.Models)
			{
				foreach (nmDataFileInfo l_diFile in l_moModel.OutFiles)
				{
					foreach (nmFileParamInfo l_diParam in l_diFile.Params)
					{
						if (uiID == l_diParam.ID)
						{
							nmmiModel = l_moModel;
							nmdfiFile = l_diFile;
							return l_diParam;
						}
					}
				}
				foreach (nmDataFileInfo l_diFile in l_moModel.InFiles)
				{
					foreach (nmFileParamInfo l_diParam in l_diFile.Params)
					{
						if (uiID == l_diParam.ID)
						{
							nmmiModel = l_moModel;
							nmdfiFile = l_diFile;
							return l_diParam;
						}
					}
				}
			}
			return null;
		}
		#endregion по ID определить объект
		#endregion работа с ID-ками


		#region определить чего именно передали
        /// <summary>
        /// определить, синтетический ли объект передали
        /// </summary>
        public static bool isSyntheticObj(object obj)
		{
			// A plain type test; null gives false.
			return obj is nmSyntheticTaskParamInfo;
		}
            
        /// <summary>
        /// по содержащемуся объекту проверить, из выходных ли параметров он
        /// </summary>
        public bool isOutput(nmDataFileInfo f)
		{
			// Finds the owning model through IdToModel and checks whether the file's ID is among
			// that model's output files.
			return null != IdToModel(f.ID).OutFiles.GetItem(f.ID);
		}
        
        /// <summary>
        /// по содержащемуся объекту проверить, из выходных ли параметров он
        /// </summary>
        public static bool isOutput(nmFileParamInfo p)
		{
			// Only Out parameters count as output.
			return nmFileParamType.Out == p.Type;
		}
        
        /// <summary>
        /// по содержащемуся объекту проверить, из входных ли параметров он
        /// </summary>
        public bool isInput(nmDataFileInfo f)
		{
			// Finds the owning model through IdToModel and checks whether the file's ID is among
			// that model's input files.
			return null != IdToModel(f.ID).InFiles.GetItem(f.ID);
		}
        
        /// <summary>
        /// по содержащемуся объекту проверить, из входных ли параметров он
        /// </summary>
        public static bool isInput(nmFileParamInfo p)
		{
			// Anything other than Out counts as input, so transfer parameters are treated as input
			// here.
			return nmFileParamType.Out != p.Type;
		}

		/// <summary>
		/// По объекту проверить, выходной ли он
		/// </summary>
		/// <param name="obj">объект, для которого проверяем выходной он или нет</param>
		public bool isOutputObj(object obj)
		{
			// Dispatches on runtime type to the matching overload; null and objects of other types
			// give false.
			return null != obj && 
				(   (obj is nmDataFileInfo && isOutput((nmDataFileInfo)obj)) 
				 || (obj is nmFileParamInfo && isOutput((nmFileParamInfo)obj))
				);
		} 

		/// <summary>
		/// По объекту проверить, входной ли он
		/// </summary>
		/// <param name="obj">объект, для которого проверяем входной он или нет</param> 
		public bool isInputObj(object obj)
		{
			// Mirrors isOutputObj with the input checks, so a transfer parameter passes here.
			return null != obj && 
				(   (obj is nmDataFileInfo && isInput((nmDataFileInfo)obj)) 
				 || (obj is nmFileParamInfo && isInput((nmFileParamInfo)obj))
				);
		}
		#endregion определить чего именно передали

		#region уточнение ссылок
        /// <summary>
        /// по дата-файлу получить модель, которой он принадлежит
        /// </summary>
        public nmModelInfo DataFileInfoToModelInfo(nmDataFileInfo nmdfiFile)
		{
			// A null argument is logged and gives null.
			if (nmdfiFile == null)
			{
				AddToLog("DataFileInfoToModelInfo - null param", false, null);
				return null;
			}
			// Files are matched by ID, not by reference, so a different object carrying the same
			// ID resolves to the same model.
			foreach (nmModelInfo l_moModel in this.Models)
			{
				foreach (nmDataFileInfo l_diFile in l_moModel.OutFiles)
				{
					if (l_diFile.ID == nmdfiFile.ID)
						return l_moModel;
				}
				foreach (nmDataFileInfo l_diFile in l_moModel.InFiles)
				{
					if (l_diFile.ID == nmdfiFile.ID)
						return l_moModel;
				}
			}
			return null;
		}

        /// <summary>
        /// по дата-файлу получить модель, которой он принадлежит и тип данного файла
        /// </summary>
        public nmModelInfo DataFileInfoToModelInfo(nmDataFileInfo nmdfiFile, out nmFileType nmft)
		{
			// Transfer is the value left when no model owns the file. Otherwise Out or In tells
			// which list held it, with output files checked first.
			nmft = nmFileType.Transfer;
			foreach (nmModelInfo l_moModel in this.Models)
			{
				foreach (nmDataFileInfo l_diFile in l_moModel.OutFiles)
				{
					if (l_diFile.ID == nmdfiFile.ID)
					{
						nmft = nmFileType.Out;
						return l_moModel;
					}
				}
				foreach (nmDataFileInfo l_diFile in l_moModel.InFiles)
				{
					if (l_diFile.ID == nmdfiFile.ID)
					{

						nmft = nmFileType.In;
						return l_moModel;
					}
				}
			}
			return null; 
		}

        /// <summary>
        /// по имени файла получить файл
        /// </summary>
        public nmDataFileInfo GetDataFileInfoByAliasName(string sName)
		{
			// Both sides are upper-cased, so the match ignores case. Output files are searched
			// before input files, and the first match is returned. Example: "abc" finds a file
			// named "ABC".
			string sNM = sName.ToUpper();

			foreach (nmModelInfo nmmi in Models)
			{
				foreach (nmDataFileInfo nmdfi in nmmi.OutFiles)
				{
					if(sNM.Equals(nmdfi.Name.ToUpper()))
						return nmdfi;
				}
				foreach (nmDataFileInfo nmdfi in nmmi.InFiles)
				{
					if(sNM.Equals(nmdfi.Name.ToUpper()))
						return nmdfi;
				}
			}
			return null;
		}

        /// <summary>
        /// проверка file на уникальность name
        /// </summary>
        /// <param name="nmdfiNonCheck">объект, который не будет проверяться на уникальность имени</param>
        public bool DataFileInfoCheckNameUnique(string sName, nmDataFileInfo nmdfiNonCheck)
		{
			// The name is compared case-insensitively against every file except nmdfiNonCheck and
			// any file whose transfer source is nmdfiNonCheck, since such files carry that file's
			// name.
			string sNM = sName.ToUpper();

			foreach (nmModelInfo nmmi in Models)
			{
				foreach (nmDataFileInfo nmdfi in nmmi.OutFiles)
				{
					if(nmdfi.Equals(nmdfiNonCheck))
						continue;
					if(nmdfi.nmdfiTransferFile != null && nmdfi.nmdfiTransferFile.Equals(nmdfiNonCheck))
						continue;
					// Output files are compared whatever their transfer source, while input files
					// below are compared only when they are not transfers.
					if(sNM.Equals(nmdfi.Name.ToUpper()))
						return false;
				}
				foreach (nmDataFileInfo nmdfi in nmmi.InFiles)
				{
					if(nmdfi.Equals(nmdfiNonCheck))
						continue;
					if(nmdfi.nmdfiTransferFile != null && nmdfi.nmdfiTransferFile.Equals(nmdfiNonCheck))
						continue;
					// An input transfer file repeats its source's name, so it never counts as a
					// clash.
					if(nmdfi.nmdfiTransferFile == null && sNM.Equals(nmdfi.Name.ToUpper()))
						return false;
				}
			}
			// Also true when the project has no models.
			return true;
		}
        
        /// <summary>
        /// Записать имя у файлов-передач передачи данных, основанных на nmdfiTransferFrom. 
        /// Действует при условии, что itemFrom - обычный дата-файл, а не передача.
        /// </summary>
        public void SetNameToTransferFilesByDataFileInfo(nmDataFileInfo nmdfiTransferFrom)
		{
			// Only an ordinary data file can be a transfer source, so a file that is itself a
			// transfer changes nothing.
			if (nmdfiTransferFrom.nmdfiTransferFile != null)
				return;

			foreach (nmModelInfo nmmi in Models)
			{
				foreach (nmDataFileInfo nmdfi in nmmi.OutFiles)
				{
					// Every file whose transfer source is this file takes the source's name, so
					// copies follow a renamed source.
					if (nmdfi.nmdfiTransferFile != null && nmdfi.nmdfiTransferFile.Equals(nmdfiTransferFrom))
						nmdfi.Name		= nmdfi.nmdfiTransferFile.Name;
				}
				foreach (nmDataFileInfo nmdfi in nmmi.InFiles)
				{
					if (nmdfi.nmdfiTransferFile != null && nmdfi.nmdfiTransferFile.Equals(nmdfiTransferFrom))
					{
						nmdfi.Name		= nmdfi.nmdfiTransferFile.Name;
					}
				}
			}
		}

        /// <summary>
        /// получить имя параметра по ID, даже если это параметр-передача
        /// </summary>
        public string IdToFileParamName(uint uiID)
		{
			nmModelInfo nmmiModel;
			nmDataFileInfo nmdfiFile;
			// Follows transfer parameters through their RefID until an ordinary parameter is
			// reached, and returns its name; a broken link returns null. Example: transfer 12
			// refers to 5, which is an Out parameter named P, so 12 yields P.
			while (true)
			{
				nmFileParamInfo nmfpi = IdToFileParam(uiID, out nmmiModel, out nmdfiFile);
				if (nmfpi == null)
					return null;
				if (nmfpi.Type != nmFileParamType.Transfer)
					return nmfpi.Name;
				uiID = nmfpi.RefID;
			}

		}

        /// <summary>
        /// получить описание параметра по ID, даже если это параметр-передача
        /// </summary>
        public string IdToFileParamDesc(uint uiID)
		{
			nmModelInfo nmmiModel;
			nmDataFileInfo nmdfiFile;
			// Same chain walk as IdToFileParamName, returning the description of the parameter at
			// the end of the chain.
			while (true)
			{
				nmFileParamInfo nmfpi = IdToFileParam(uiID, out nmmiModel, out nmdfiFile);
				if (nmfpi == null)
					return null;
				if (nmfpi.Type != nmFileParamType.Transfer)
					return nmfpi.Description;
				uiID = nmfpi.RefID;
			}

		}
		#endregion уточнение ссылок


		#region Внутренние функции, приводящие данные в состояние соответствия++++++++++++++++++++++++++++++++++++++++++++++
        public void SynchFileParamStringID()
        {
            // Collects every parameter that needs a string ID: input parameters unless their
            // format is String, and all output parameters. Transfer input parameters are included,
            // since only the format is tested.
            List<nmFileParamInfo> l_lsParams = new List<nmFileParamInfo>();
            //собираем все, кроме входных строковых
            foreach (nmModelInfo nmmi in Models)
            {
                foreach (nmDataFileInfo nmdfi in nmmi.InFiles)
                {
                    foreach (nmFileParamInfo nmfpi in nmdfi.Params)
                    {
                        if (nmFileParamFormatType.String != nmfpi.Format.FormatType)
                            l_lsParams.Add(nmfpi);
                    }
                }
                foreach (nmDataFileInfo nmdfi in nmmi.OutFiles)
                {
                    foreach (nmFileParamInfo nmfpi in nmdfi.Params)
                    {
                        l_lsParams.Add(nmfpi);
                    }
                }
            }
            // Only parameters with no entry keyed by their ID get a new string ID, so existing
            // entries are left as they are.
            foreach (nmFileParamInfo l_fpi in l_lsParams)
            {
                if (!_stringIDStorage.ContainsKey(l_fpi.ID))
                    AddNewStringID(l_fpi);
            }
        }
        /// <summary>
        /// Удаляет «лишние» ID, сжимая «хвосты» чаще в файле выйти на мах колличество
        /// </summary>
        public void CompressStringID()
        {
            // The current table is copied first because the live dictionary is cleared next, and
            // the old strings are needed to build the replacement map.
            Dictionary<uint, string> l_olddics = new Dictionary<uint, string>();
            foreach (KeyValuePair<uint, string> _pair in _stringIDStorage)
            {
                l_olddics.Add(_pair.Key, _pair.Value);
            }

            _stringIDStorage.Clear();
            // Both counters are reset before SynchronizeModels, whose final step refills the table
            // through SynchFileParamStringID, so the new strings are issued from reset counters.
            _inputStringIdCurMaxValue = 0;
            _outputStringIdCurMaxValue = 0;
            SynchronizeModels();

            //заполнить заполняем table целочисленных эквивалентов строковым
            try
            {
                // Maps each old string to its new string for IDs in the rebuilt table. The old
                // table is indexed by every new key, so an ID absent from it throws and lands in
                // the catch below, as does a duplicate old string.
                Dictionary<string, string> l_fecSRC = new Dictionary<string, string>();
                foreach (uint l_pair in _stringIDStorage.Keys)
                {
                    if (l_olddics[l_pair][0] == _stringIDStorage[l_pair][0])     //сами отличаются, а направленность нет
                    {
                        l_fecSRC.ContainsKey(l_olddics[l_pair]);
                        l_fecSRC.Add(l_olddics[l_pair], _stringIDStorage[l_pair]);
                    }
                }
                foreach (nmModelInfo lp_moModel in Models)
                {
                    // Python and IronPython models keep their source in a custom property, and
                    // only that text is rewritten.
                    if ((nmModelTypeGuides.PYTHONModel == lp_moModel.ModelTypeGuid) || (nmModelTypeGuides.IronPYTHONModel == lp_moModel.ModelTypeGuid))
                    {
                        nmModelInfo.CustomProperty l_po;
                        if (lp_moModel.CustomProperties.TryGetValue(nmSharedConst.nmCustomPropertiesNames.csPythonSourceCode, out l_po))
                            l_po.value = ReplaceIDInPythonSRC(l_po.value, l_fecSRC);
                    }
                }
                // In tasks, only the formulas of Dependent input parameters are rewritten, along
                // with every synthetic parameter formula.
                foreach (nmTaskInfo lp_moTasks in Tasks)
                {
                    foreach (nmInTaskParamInfo pip in lp_moTasks.InParams)
                    {
                        if (nmInTaskParamType.Dependent == pip.Type)
                            pip.Formula = ReplaceIDInFormula(pip.Formula, l_fecSRC);
                    }
                    foreach(nmSyntheticTaskParamInfo l_SynthTask in lp_moTasks.SyntheticParams)
                    {
                        l_SynthTask.Formula = ReplaceIDInFormula(l_SynthTask.Formula, l_fecSRC);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception stops the rewriting where it stands and tells the user to correct
                // the indexes by hand; the rebuilt table is kept.
                System.Windows.Forms.MessageBox.Show("Требуется ручная коррекция индексов в исходных файлах питона и форумалах задач.");
            }
        }

        /// <summary>
        /// Синхронизация входных и выходных параметров задач: удаляет
        /// параметры, которых нет в моделях.
        /// </summary>
        private void SynchRemoveOldParamStage()
        {
			#region old
            // Walks each task's parameter lists from the end so that RemoveAt does not shift
            // entries not yet visited.
            foreach (nmTaskInfo nmti in Tasks)
			{
				// Проход по списку входных параметров.
				for (int i = nmti.InParams.Count - 1; i >= 0; i--)
				{
					nmInTaskParamInfo nmtpi = nmti.InParams.Item(i);
					bool bExists = false;
					// Проход по моделям.
					foreach (nmModelInfo nmmi in Models)
					{
						foreach (nmDataFileInfo nmdfi in nmmi.InFiles)
						{
							// An input task parameter is kept only if its RefID is found among
							// input file parameters and that parameter is not a transfer. The
							// break leaves only the file loop, so each later model that also holds
							// the ID overwrites bExists.
							nmFileParamInfo nmfp = nmdfi.Params.GetItem(nmtpi.RefID);
							if (null != nmfp)
							{
								bExists = (nmFileParamType.Transfer == nmfp.Type) ? false : true;
								break;
							}
						}
					}//foreach (nmModelInfo nmmi in Models)
					if (!bExists)
						nmti.InParams.RemoveAt(i);
				}//for (int i = nmti.InParams.Count - 1; i >= 0; i--)

				// Проход по списку выходных параметров.
				for (int i = nmti.OutParams.Count - 1; i >= 0; i--)
				{
					nmOutTaskParamInfo nmtpi = nmti.OutParams.Item(i);
					bool bExists = false;

					// Проход по моделям.
					foreach (nmModelInfo nmmi in Models)
					{
						foreach (nmDataFileInfo nmdfi in nmmi.OutFiles)
						{
							// An output task parameter is kept if any model's output file holds
							// its RefID.
							if (null != nmdfi.Params.GetItem(nmtpi.RefID))
							{
								bExists = true;
								break;
							}
						}
					}//foreach (nmModelInfo nmmi in Models)

					if (!bExists)
						nmti.OutParams.RemoveAt(i);
				}//for (int i = nmti.OutParams.Count - 1; i >= 0; i--)
			}//foreach (nmTaskInfo nmti in Tasks)
			#endregion old
        }

        /// <summary>
        /// Получить параметр по имени
        /// </summary>
        public nmFileParamInfo GetParamByName(string sParamName)
		{
			// Проход по моделям.
			foreach (nmModelInfo nmmi in Models)
			{
				//Входные параметры
				foreach (nmDataFileInfo nmdfi in nmmi.InFiles)
				{
					foreach (nmFileParamInfo nmfp in nmdfi.Params)
					{
						// Exact, case-sensitive name match. Input parameters are skipped if they
						// are transfers or of String format; all output parameters are eligible.
						// Within each model, input files are searched before output files.
						if (nmFileParamType.Transfer != nmfp.Type && nmFileParamFormatType.String != nmfp.Format.FormatType && nmfp.Name == sParamName)
							return nmfp;
					}
				}
				//Выходные параметры
				foreach (nmDataFileInfo nmdfi in nmmi.OutFiles)
				{
					foreach (nmFileParamInfo nmfp in nmdfi.Params)
					{
						if (nmfp.Name == sParamName)
							return nmfp;
					}
				}

			}//foreach (nmModelInfo nmmi in Models)

			return null;
		}//public nmFileParamInfo GetParamByName(string sParamName)

        /// <summary>
        /// Синхронизация входных и выходных параметров данной задачи: добавляет
        /// параметры, которых нет в задаче, и заполняет порядок параметров в задачи.
        /// </summary>
        public int SynchronizeTask(nmTaskInfo nmti, int iInParamsCount, int iOutParamsCount)
        {
            // The string-to-index cache is replaced with an empty one before the parameter arrays
            // are rebuilt.
            nmti._StringIDIndexCache = new System.Collections.Concurrent.ConcurrentDictionary<string, int>();
            nmInTaskParamInfoCln nmtpicln = new nmInTaskParamInfoCln();
            // The new collections are pre-sized with the project-wide counts, and each parameter
            // is placed at its project index, so the arrays follow project order.
            nmtpicln.CreateEmptyElemCollection(iInParamsCount);

            // Создание эксземпляра класса для создания массива
            // массива выходных параметров для задачи.
            nmOutTaskParamInfoCln nmotpicln = new nmOutTaskParamInfoCln();
            nmotpicln.CreateEmptyElemCollection(iOutParamsCount);

            //заполнить входные и выходные
            foreach (nmModelInfo nmmi in Models)
            {
                foreach (nmDataFileInfo nmdfi in nmmi.InFiles)
                {
                    foreach (nmFileParamInfo nmfpi in nmdfi.Params)
                    {
                        // Same eligibility as GetParamByName: no transfers and no String-format
                        // input parameters.
                        if (nmFileParamType.Transfer != nmfpi.Type && nmFileParamFormatType.String != nmfpi.Format.FormatType)
                        {
                            // Входной параметр не является передачей. Пытаться найти параметр по ID.
                            nmInTaskParamInfo nmtpi = nmti.InParams.Item(nmfpi.ID);

                            // Параметр не был найден. Создать новый и дополнить в массив параметров
                            // задачи, так, чтобы порядок существующих параметров не изменился.
                            if (nmtpi == null)
                            {
                                // A parameter new to the task starts as Independent with an empty
                                // formula. A failure in ResetPredefinedValue is logged, and the
                                // parameter is still added.
                                nmtpi = new nmInTaskParamInfo();
                                nmtpi.RefID = nmfpi.ID;
                                nmtpi.Type = nmInTaskParamType.Independent;
                                nmtpi.Formula = "";
                                try
                                {
                                    this.ResetPredefinedValue(nmtpi);
                                }
                                catch (Exception exI)
                                {
                                    AddToLog("ResetPredefinedValue", exI, true);
                                }
                            }

                            // The slot is chosen by the project-wide index of the parameter ID,
                            // not by its old position in the task.
                            int index = nmTaskParamHelper.GetInputParamProjectIndexByInputParamTaskIndex(this, nmfpi.ID);

                            nmtpicln.SetItem(index, nmtpi);
                        }
                    }
                }

                foreach (nmDataFileInfo nmdfi in nmmi.OutFiles)
                {
                    foreach (nmFileParamInfo nmfpi in nmdfi.Params)
                    {
                        // Пытаться найти параметр по ID.
                        nmOutTaskParamInfo nmtpi = nmti.OutParams.Item(nmfpi.ID);

                        // Параметр не был найден. Создать новый и дополнить в массив параметров
                        // задачи, так, чтобы порядок существующих параметров не изменился.
                        if (nmtpi == null)
                        {
                            // New output parameters start as Uncontrolled and Unlimited with no
                            // constraint.
                            nmtpi = new nmOutTaskParamInfo();
                            nmtpi.RefID = nmfpi.ID;
                            nmtpi.Type = nmOutTaskParamType.Uncontrolled;
                            nmtpi.LimitType = nmOutTaskParamLimitType.Unlimited;
                            nmtpi.Constraint = "";
                        }

                        int index = nmTaskParamHelper.GetOutputParamProjectIndexByOutputParamTaskIndex(this, nmfpi.ID);
                        nmotpicln.SetItem(index, nmtpi);
                    }
                }
            }//заполнить входные и выходные
            // Replacing the collections drops any task parameter whose ID was not placed. Slots
            // that no eligible parameter filled stay as CreateEmptyElemCollection made them.
            nmti.InParams = nmtpicln;
            nmti.OutParams = nmotpicln;
            // A negative result from the protocol check asks the user whether to clear protocols;
            // the result is returned either way.
            int r = (int)nmti.CheckProtocolParams();
            if (r < 0 && System.Windows.Forms.DialogResult.Yes == nmWinControls.nmMessageBox.Show(null,
                String.Format("Checking protocol params error ({0}) by task \"{1}\"!\r\nPlease clear all protocols, otherwise the program may become unstable.\r\nDo clear the protocols now?", r, nmti.Name),
                "Critical Error", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Hand))
            {
                ClearProtocols();
            }
            return r;
        }

		/// <summary>
		/// Синхронизация входных и выходных параметров задач:
		/// А именно: 
		/// * Удаляет параметры задач, которых нет в моделях моделях
		/// * заполняет недостающие параметры
		/// </summary>
		public void SynchronizeModels()
		{
			// Pruning runs first, so stale task parameters are not reused when the arrays are
			// rebuilt.
			SynchRemoveOldParamStage();

			// The counts are computed once and shared by every task, including
			// SharedSynchronizedTask.
			int iInParamsCount = nmTaskParamHelper.GetInputParamsCount(this);
			int iOutParamsCount = nmTaskParamHelper.GetOutputParamsCount(this);
			foreach (nmTaskInfo sii_task in Tasks)
			{
				// Each task's protocol-check result is not used here; the user prompt happens
				// inside SynchronizeTask.
				SynchronizeTask(sii_task, iInParamsCount, iOutParamsCount);
			}
            SynchronizeTask(SharedSynchronizedTask, iInParamsCount, iOutParamsCount);

            // String IDs and profile names are updated after all tasks, from the synchronized
            // model parameters.
            this.SynchFileParamStringID(); //добавляет недостающие id
			SyncParamNamesToTaskProfiles();
		}
		#endregion Внутренние функции, приводящие данные в состояние соответствия++++++++++++++++++++++++++++++++++++++++++++++

		/// <summary>
		/// Sets the name at index in a radar list. Null or empty lists return at once, and an
		/// out-of-range index throws inside the try and is silently ignored.
		/// </summary>
		private void SetRadarParamsName(List<RadarParam> RadarParams, string name, int index)
		{
			if( RadarParams == null)
				return;

			if( RadarParams.Count == 0)
				return;

			try
			{
				RadarParam radarParam = RadarParams[index];

				if(string.Equals(name, radarParam.Name))
					return;

				// Writing the element back into the list keeps the change even if RadarParam is a
				// value type.
				radarParam.Name = name;
				RadarParams[index] = radarParam;
			}
			catch
			{
			}
		}

		private void SyncParamNamesToTaskProfiles()
		{
			// Names are taken in project parameter order. Column i+1 is compared and written
			// because column 0 is not a parameter column, and all six graphs are updated. A name
			// past the profile's last column (a parameter added since it was saved) has no column.
			object[] namesArr = nmProjGridHelper.GetParamNames(this, true, true, false, null);

			foreach(nmTaskInfo taskInfo in Tasks)
			{
				foreach(ResultGUIProfile guiprofile in taskInfo._arrResultGUIProfiles)
				{
					// A profile without saved columns is skipped entirely, so its radar names are
					// not updated either.
					if(guiprofile.History.ColumnArr == null)
						continue;

					for(int i=0; i<namesArr.Length; i++)
					{
						string curName = Convert.ToString(namesArr[i]);

						if(i+1 < guiprofile.History.ColumnArr.Length && !string.Equals(curName, guiprofile.History.ColumnArr[i+1].Name))
						{
							guiprofile.History.ColumnArr[i+1].Name = curName;
							guiprofile.History.ColumnArr[i+1].Caption = curName;
						}

						// Radar lists use index i without the column offset.
						SetRadarParamsName(guiprofile.GraphSettings.Graps[0].RadarParams, curName, i);
						SetRadarParamsName(guiprofile.GraphSettings.Graps[1].RadarParams, curName, i);
						SetRadarParamsName(guiprofile.GraphSettings.Graps[2].RadarParams, curName, i);
						SetRadarParamsName(guiprofile.GraphSettings.Graps[3].RadarParams, curName, i);
						SetRadarParamsName(guiprofile.GraphSettings.Graps[4].RadarParams, curName, i);
						SetRadarParamsName(guiprofile.GraphSettings.Graps[5].RadarParams, curName, i);
					}
				}
			}
		}


		#region проверка индексов
		/// <summary>
		/// Checks that the index array is long enough for the element kind. Unknown and Proj need
		/// no entries; model, task and parametric elements need one; file-level and
		/// synthetic-parameter elements need two; parameters and reference points need three.
		/// Example: a ModelFileInParam index with two entries fails.
		/// </summary>
		public bool CheckIndexArr(nmProjInfoElemIndex nmpiiIndex)
		{
			switch (nmpiiIndex.Type)
			{
				case nmProjInfoElemType.Unknown:
				case nmProjInfoElemType.Proj: return true;
				case nmProjInfoElemType.Model:
				case nmProjInfoElemType.Task:
				case nmProjInfoElemType.Parametric: return nmpiiIndex.Indexes != null && nmpiiIndex.Indexes.Length >= 1;
				case nmProjInfoElemType.ModelFileIn:
				case nmProjInfoElemType.ModelFileOut:   
				case nmProjInfoElemType.TaskSyntheticParam:
				case nmProjInfoElemType.ModelFileSafe: return nmpiiIndex.Indexes != null && nmpiiIndex.Indexes.Length >= 2;
				case nmProjInfoElemType.ModelFileInRefPoint:
				case nmProjInfoElemType.ModelFileInParam:
				case nmProjInfoElemType.ModelFileOutParam:
				case nmProjInfoElemType.ModelFileOutRefPoint:

					return nmpiiIndex.Indexes != null && nmpiiIndex.Indexes.Length >= 3;
				default:
					{
						// Any other kind is logged as not implemented and reported as invalid.
						AddToLog("Не реализовано для этого типа из перечисления nmProjInfoElemType!", false, null);
						return false;
					}
			}

		}
		#endregion
    }
	#endregion
}
