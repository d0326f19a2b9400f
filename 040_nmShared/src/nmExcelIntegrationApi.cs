using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Text;


namespace nmShared
{
    /// <summary>
    /// List of Excell files
    /// </summary>
    public class nmExcelFiles
    {	//Excel file extentions
        /// <summary>
        /// The value is fixed by the readers and writers of the integration data, so if it is
        /// changed here without changing them the files no longer match, and the calculation shows
        /// no error.
        /// </summary>
        public const string inputFileName = "in";  //обратить внимание! если изменить на другую строку, то будет ошибка и при рассчете это будет не видно!

        /// <summary>
        /// Same rule as inputFileName: the readers of the output data expect this exact string, and
        /// a mismatch shows no error during the calculation.
        /// </summary>
        public const string outputFileName = "out";//обратить внимание! если изменить на другую строку, то будет ошибка и при рассчете это будет не видно!

        //While file added to collection, it is set with new unique ID
        uint _uiCurrentFileID;

        //Contains list of Excel files
        ArrayList _alExcelFiles = new ArrayList();  //массив nmExcelFile - основной массив


        /// <summary>
        /// Constuctor 
        /// </summary>
        public nmExcelFiles()
        {
        }

        /// <summary>
        /// Serialize collecyion to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns an empty string, so the collection is not saved through ToString;
            // GetInDatFiles and GetInOutFile carry the data.
            return "";
        }

        /// <summary>
        /// Extract collection data from string
        /// </summary>
        /// <param name="sStr"></param>
        public void FromString(string sStr)
        {

        }

        /// <summary>
        /// Passing uint.MaxValue skips nothing in practice, because IDs start at 1 and rise by one
        /// per added file, so no real file reaches that value.
        /// </summary>
        public string GetInDatFiles()
        {
            return GetInDatFiles(uint.MaxValue);
        }

        /// <summary>
        /// Builds the input data text. Each file's record line must come before its property,
        /// macro, add-in and input lines, because AddDataFromString looks the owning file up by ID
        /// when it reads those lines.
        /// </summary>
        public string GetInDatFiles(uint uSkipFileID)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // The header line ends in "\n\r", not "\r\n". Read back with ReadLine this gives the
            // header plus one empty line, and AddDataFromString matches no mark on either, so both
            // are ignored.
            sb.Append("IOSO Excel integration input file" + "\n\r");
            // The highest issued ID is written so that loading it back lets AddExcelFile keep
            // issuing IDs above it. For example, with 3 saved the next file added gets 4.
            sb.Append(DataMarkConsts.csExclFileMaxIDMark + DataMarkConsts.cchrSeparator.ToString() + this.CurrentFileID.ToString() + "\r\n");
            for (int i = 0; i < _alExcelFiles.Count; i++)
            {
                nmExcelFile file = (nmExcelFile)_alExcelFiles[i];
                // Leaves out one file, so the text can be made as if that file were already
                // removed.
                if (file.FileID == uSkipFileID)
                    continue;
                ///File itself
                sb.Append(file.SerializeExcelFileMainData(DataMarkConsts.csExclFileMainDataMark, DataMarkConsts.cchrSeparator));
                ///File props
                sb.Append(file.SerializeUpdateLinksProps(DataMarkConsts.csExcelFilePropsMark, DataMarkConsts.cchrSeparator));
                // Both flag lines share the same properties mark and differ only in their third
                // field, which DeSerializeExcelFileProps uses to tell them apart.
                sb.Append(file.SerializeSaveFileAfterCalcProps(DataMarkConsts.csExcelFilePropsMark, DataMarkConsts.cchrSeparator));
                ///Macroes
                sb.Append(file.SerializeMacroesData(DataMarkConsts.csMacroesDataMark, DataMarkConsts.cchrSeparator));
                ///Add-ins
                sb.Append(file.SerializeAddInsData(DataMarkConsts.csAddInsDataMark, DataMarkConsts.cchrSeparator));
                //////In parameters
                sb.Append(file.SerializeExcelInParamsData(DataMarkConsts.csExcelInParams, DataMarkConsts.cchrSeparator));
            }
            return sb.ToString();
        }

        /// <summary>
        /// As with GetInDatFiles, uint.MaxValue means every file is included.
        /// </summary>
        public string GetInOutFile()
        {
            return GetInOutFile(uint.MaxValue);
        }


        /// <summary>
        /// Builds the output data text with only the output-parameter lines. These lines have no
        /// file record of their own, so on load the file with that ID must already exist from the
        /// input text.
        /// </summary>
        public string GetInOutFile(uint uSkipFileID)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // The header line here also ends in "\n\r" and is ignored on load the same way.
            sb.Append("IOSO Excel integration output file" + "\n\r");
            for (int i = 0; i < _alExcelFiles.Count; i++)
            {
                nmExcelFile file = (nmExcelFile)_alExcelFiles[i];
                if (file.FileID == uSkipFileID)
                    continue;
                //////Out parameters
                sb.Append(file.SerializeExcelOutParamsData(DataMarkConsts.csExcelOutParams, DataMarkConsts.cchrSeparator));
            }
            return sb.ToString();
        }

        /// <summary>
        /// The input text must be read before the output text. The output lines refer to files that
        /// only the input text creates, and GetExcelFileByID would return null for a file not yet
        /// read.
        /// </summary>
        public void CreateFromDatFiles(string sInDat, string sOutDat)
        {
            using (TextReader reader = new StringReader(sInDat))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    AddDataFromString(line);
                }
            }
            using (TextReader reader = new StringReader(sOutDat))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    AddDataFromString(line);
                }
            }
        }

        /// <summary>
        /// Sends one line to the first handler whose mark matches, and each handler returns at
        /// once. The mark test helpers return the file ID, and 0 means the line has no such mark,
        /// so a real file ID must never be 0. Lines that match no mark are dropped without error.
        /// </summary>
        public void AddDataFromString(string sDataLine)
        {
            uint uFileID = 0;

            //File max ID
            uFileID = DataMarkConstsHelper.IsExcelFileMaxIDMark(sDataLine);
            // Sets the ID counter to the saved highest ID, so files added later do not reuse an ID
            // that is already loaded.
            if (uFileID != 0)
            {
                this.CurrentFileID = uFileID;
                return;
            }

            //File -> Add 
            uFileID = DataMarkConstsHelper.IsExcelFile(sDataLine);
            if (uFileID != 0)
            {
                nmExcelFile file = nmExcelFile.DeSerializeExcelFileMainData(sDataLine, DataMarkConsts.csExclFileMainDataMark, DataMarkConsts.cchrSeparator);
                // false keeps the saved file ID instead of issuing a new one. Otherwise property,
                // macro and parameter lines that refer to the saved ID would not find their file.
                // If the record line is malformed, a null is added to the list.
                AddExcelFile(file, false);
                return;
            }

            //File props
            uFileID = DataMarkConstsHelper.IsExcelFileProps(sDataLine);
            if (uFileID != 0)
            {
                // Depends on the file's record line having been read already. If no file has this
                // ID, the next line throws NullReferenceException.
                nmExcelFile file = GetExcelFileByID(uFileID);
                file.DeSerializeExcelFileProps(sDataLine, DataMarkConsts.csExcelFilePropsMark, DataMarkConsts.cchrSeparator);
                return;
            }

            //Macroes
            uFileID = DataMarkConstsHelper.IsMacroesData(sDataLine);
            if (uFileID != 0)
            {
                nmExcelFile file = GetExcelFileByID(uFileID);
                file.Macroes.DeSerializeMacroesData(sDataLine, DataMarkConsts.csMacroesDataMark, DataMarkConsts.cchrSeparator);
                return;
            }

            //Add-ins
            uFileID = DataMarkConstsHelper.IsAddInData(sDataLine);
            if (uFileID != 0)
            {
                nmExcelFile file = GetExcelFileByID(uFileID);
                file.AddIns.DeSerializeAddInsData(sDataLine, DataMarkConsts.csAddInsDataMark, DataMarkConsts.cchrSeparator);
                return;
            }

            //In params
            uFileID = DataMarkConstsHelper.IsExcelInParams(sDataLine);
            if (uFileID != 0)
            {
                // A parameter line that fails to parse makes the parser return null, and AddParam
                // skips nulls, so the line is dropped without error.
                nmExcelFile file = GetExcelFileByID(uFileID);
                nmExcelParam param = nmExcelParam.DeSerializeExcelParamData(sDataLine, DataMarkConsts.csExcelInParams, DataMarkConsts.cchrSeparator);
                file.InParams.AddParam(param);
                return;
            }

            //Out params
            uFileID = DataMarkConstsHelper.IsExcelOutParams(sDataLine);
            if (uFileID != 0)
            {
                nmExcelFile file = GetExcelFileByID(uFileID);
                nmExcelParam param = nmExcelParam.DeSerializeExcelParamData(sDataLine, DataMarkConsts.csExcelOutParams, DataMarkConsts.cchrSeparator);
                file.OutParams.AddParam(param);
                return;
            }

        }

        /// <summary>
        /// Get param names as string array
        /// </summary>
        /// <param name="sNewParam"> new param name</param>
        /// <param name="paramToIgnore"> not add param</param>
        /// <returns> string array </returns>
        public string[] GetParamNamesArray(string sNewParam, nmExcelParam paramToIgnore)
        {
            // Gathers input and output names from every file into one list. Repeated names are
            // kept, and the order is file, then inputs, then outputs.
            ArrayList alNames = new ArrayList();
            //Get ll files
            for (int i = 0; i < _alExcelFiles.Count; i++)
            {
                nmExcelFile file = (nmExcelFile)_alExcelFiles[i];
                //the get all input parameters from this file
                for (int j = 0; j < file.InParams.Count(); j++)
                {
                    nmExcelParam param = file.InParams.GetParamByIndex(j);
                    // The test is by reference, so a parameter being renamed is left out of the
                    // list by instance, even if another parameter has the same name.
                    if (ReferenceEquals(param, paramToIgnore))
                        continue;
                    alNames.Add(param.ParamName);
                }
                //the get all output parameters from this file
                for (int j = 0; j < file.OutParams.Count(); j++)
                {
                    nmExcelParam param = file.OutParams.GetParamByIndex(j);
                    if (ReferenceEquals(param, paramToIgnore))
                        continue;
                    alNames.Add(param.ParamName);
                }
            }

            //Add new param name
            if (sNewParam != null)
                alNames.Add(sNewParam);

            //Return string array with param names
            if (alNames.Count > 0)
            {
                // When there are no names at all the method returns null, not an empty array, so
                // callers must check for null.
                return (string[])alNames.ToArray(typeof(string));
            }
            //Perhaps no excel files?
            return null;
        }

        /// <summary>
        /// Check whenever param is present or not
        /// </summary>
        /// <param name="sNewParamName"> new param name</param>
        /// <param name="paramToIgnore"> not add param</param>
        /// <returns> true if param is present </returns>
        public bool IsParamNamePresent(string sNewParamName, nmExcelParam paramToIgnore)
        {
            // Passing null means no new name is appended, so only the existing names are compared.
            string[] arrayNames = GetParamNamesArray(null, paramToIgnore);
            //Perhaps no excel files?
            if (arrayNames == null)
                return false;
            //Now check the param name
            for (int i = 0; i < arrayNames.Length; i++)
            {
                // The match ignores case by using ToLower on both sides, so "X1" and "x1" count as
                // the same name. sNewParamName must not be null.
                if (arrayNames[i].ToLower() == sNewParamName.ToLower())
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Check whenever file is present or not
        /// </summary>
        /// <param name="sFileName"> new param name</param>
        /// <returns> true if file name is present </returns>
        public bool IsFileNamePresent(string sFileName)
        {
            //Now check the param name
            for (int i = 0; i < this.Count(); i++)
            {
                // Paths are compared without regard to case, so the same file written with
                // different case counts as present.
                if (this.GetExcelFileByIndex(i).PathToFile.ToLower() == sFileName.ToLower())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Current excel file ID
        /// Unique ID for management purposes, should not be zero
        /// </summary>
        public uint CurrentFileID
        {
            get { return _uiCurrentFileID; }
            set { _uiCurrentFileID = value; }
        }

        /// <summary>
        /// Add file to collection
        /// </summary>
        /// <param name="file"></param>
        /// <returns> file unique ID</returns>
        public uint AddExcelFile(nmExcelFile file)
        {
            return AddExcelFile(file, true);
        }

        /// <summary>
        /// When bAddIDNeed is true, the counter goes up before it is assigned, so IDs start at 1
        /// and 0 is never issued. A file ID of 0 would look like "no mark" to AddDataFromString.
        /// When bAddIDNeed is false, the caller's FileID is kept and the counter is not moved.
        /// </summary>
        public uint AddExcelFile(nmExcelFile file, bool bAddIDNeed)
        {
            if (bAddIDNeed)
            {
                CurrentFileID++;
                file.FileID = CurrentFileID;
            }
            _alExcelFiles.Add(file);
            // The null check comes after the Add, so a null file is still stored in the list and 0
            // is returned.
            if (file != null)
                return file.FileID;
            return 0;
        }

        /// <summary>
        /// Create new Excel file
        /// </summary>
        /// <param name="sPathToFile">file file name</param>
        /// <param name="bSaveFileAfterCalc">save file after calc</param>
        /// <param name="bUpdateLinks">update links</param>
        /// <returns> new excel file </returns>
        public nmExcelFile AddNewExcelFile(string sPathToFile, bool bSaveFileAfterCalc, bool bUpdateLinks)
        {
            // The ID of 0 given here is replaced by AddExcelFile with the next counter value.
            nmExcelFile file = new nmExcelFile(0, sPathToFile, bSaveFileAfterCalc, bUpdateLinks);
            this.AddExcelFile(file);
            return file;
        }

        /// <summary>
        /// Get excel file by index
        /// </summary>
        /// <param name="iIndex">file index</param>
        /// <returns> excel file </returns>
        public nmExcelFile GetExcelFileByIndex(int iIndex)
        {
            try
            {
                // Any failure, such as an index out of range, is returned as null instead of
                // thrown.
                return (nmExcelFile)_alExcelFiles[iIndex];
            }
            catch { return null; }
        }

        /// <summary>
        /// Get excel file by unique ID
        /// </summary>
        /// <param name="uiFileID">unique file ID</param>
        /// <returns> excel file </returns>
        public nmExcelFile GetExcelFileByID(uint uiFileID)
        {
            for (int i = 0; i < _alExcelFiles.Count; i++)
            {
                nmExcelFile file = (nmExcelFile)_alExcelFiles[i];
                // Returns the first file that matches. If a file in the list is null, this line
                // throws.
                if (file.FileID == uiFileID)
                    return file;
            }
            return null;
        }

        /// <summary>
        /// Get excel file by path
        /// </summary>
        /// <param name="sPathToFile">path to file</param>
        /// <returns> excel file </returns>
        public nmExcelFile GetExcelFileByPath(string sPathToFile)
        {
            for (int i = 0; i < _alExcelFiles.Count; i++)
            {
                nmExcelFile file = (nmExcelFile)_alExcelFiles[i];
                // The match ignores case in the same way as IsFileNamePresent.
                if (file.PathToFile.ToLower() == sPathToFile.ToLower())
                    return file;
            }
            return null;
        }

        /// <summary>
        /// Remove Excel file by unique ID
        /// </summary>
        /// <param name="uiFileID">unique file ID</param>
        public void RemoveExcelFileByID(uint uiFileID)
        {
            // iIndex always moves in step with i, so only the first file with this ID is removed.
            // A missing ID does nothing.
            int iIndex = 0;
            for (int i = 0; i < _alExcelFiles.Count; i++)
            {
                if (((nmExcelFile)_alExcelFiles[iIndex]).FileID == uiFileID)
                {
                    _alExcelFiles.RemoveAt(iIndex);
                    return;
                }
                iIndex++;
            }
        }

        /// <summary>
        /// Count files in collection
        /// </summary>
        /// <returns> count files in collection </returns>
        public int Count()
        {
            return _alExcelFiles.Count;
        }

        /// <summary>
        /// Clear collection
        /// </summary>
        public void Clear()
        {
            // Resetting the counter means the IDs issued after clearing start again at 1.
            _uiCurrentFileID = 0;
            _alExcelFiles.Clear();
        }
    }


    /// <summary>
    /// Excel file data
    /// </summary>
    public class nmExcelFile
    {   //Unique file ID
        uint _uiFileID = 0;

        //File path
        string _sPathToFile = "";

        //Macroes
        nmExcelMacroes _nmemMacroes = new nmExcelMacroes();

        //In parameters
        nmExcelParams _InParams = new nmExcelParams();

        //Out parameters
        nmExcelParams _OutParams = new nmExcelParams();

        //Add-ins
        nmExcelAddIns _nmeaiAddIns = new nmExcelAddIns();

        //File attributes
        bool _bUpdateLinks = false;
        bool _bSaveFileAfterCalc = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public nmExcelFile() { }

        /// <summary>
        /// Constructor with file attributes
        /// </summary>
        /// <param name="uiFileID">unique file ID</param>
        /// <param name="sPathToFile">path to file</param>
        /// <param name="bSaveFileAfterCalc">save file after calc</param>
        /// <param name="bUpdateLinks">update links</param>
        public nmExcelFile(uint uiFileID, string sPathToFile, bool bSaveFileAfterCalc, bool bUpdateLinks)
        {
            this.FileID = uiFileID;
            this.PathToFile = sPathToFile;
            this.SaveFileAfterCalc = bSaveFileAfterCalc;
            this.UpdateLinks = bUpdateLinks;
        }

        /// <summary>
        /// Serialize collection to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "";
        }

        /// <summary>
        /// Serialize excell main file data 
        /// </summary>
        /// <param name="sFileDataMark">file data mark</param>
        /// <param name="chrFileDataSeparator">file data separator mark</param>
        /// <returns> string with formated data </returns>
        public string SerializeExcelFileMainData(string sFileDataMark, char chrFileDataSeparator)
        {
            // The output line is mark, separator, ID, separator, path.
            // DeSerializeExcelFileMainData reads only the first three fields, so a path that
            // contains the separator would be cut short.
            return sFileDataMark + chrFileDataSeparator +
                this.FileID.ToString() + chrFileDataSeparator +
                this.PathToFile + "\r\n";
        }

        /// <summary>
        /// Serialize SaveFileAfterCalc flag
        /// </summary>
        /// <param name="sPropDataMark">properties data mark</param>
        /// <param name="chrPropDataSeparator">properties data separator mark</param>
        /// <returns> string with formated data </returns>
        public string SerializeSaveFileAfterCalcProps(string sPropDataMark, char chrPropDataSeparator)
        {
            // The output line is mark, separator, ID, separator, "SaveFileAfterCalc", separator,
            // and the flag written as "True" or "False", which Convert.ToBoolean reads back.
            return sPropDataMark + chrPropDataSeparator +
                this.FileID.ToString() + chrPropDataSeparator +
                "SaveFileAfterCalc" + chrPropDataSeparator +
                this.SaveFileAfterCalc.ToString() + "\r\n";
        }

        /// <summary>
        /// Serialize UpdateLinks flag
        /// </summary>
        /// <param name="sPropDataMark">properties data mark</param>
        /// <param name="chrPropDataSeparator">properties data separator mark</param>
        /// <returns> string with formated data </returns>
        public string SerializeUpdateLinksProps(string sPropDataMark, char chrPropDataSeparator)
        {
            return sPropDataMark + chrPropDataSeparator +
                this.FileID.ToString() + chrPropDataSeparator +
                "UpdateLinks" + chrPropDataSeparator +
                this.UpdateLinks.ToString() + "\r\n";
        }
        
        /// <summary>
        /// Serialize Macroes
        /// </summary>
        /// <param name="sMacroesDataMark"> Data mark </param>
        /// <param name="chrMacroesDataSeparator"> Data separator </param>
        /// <returns> Serialized data </returns>
        public string SerializeMacroesData(string sMacroesDataMark, char chrMacroesDataSeparator)
        {
            return this.Macroes.SerializeMacroesData(this.FileID, sMacroesDataMark, chrMacroesDataSeparator);
        }

        /// <summary>
        /// Serialize Add-ins
        /// </summary>
        /// <param name="sAddInsDataMark"> Data mark </param>
        /// <param name="chrAddInsDataSeparator"> Data separator </param>
        /// <returns> Serialized data </returns>
        public string SerializeAddInsData(string sAddInsDataMark, char chrAddInsDataSeparator)
        {
            return this.AddIns.SerializeAddInsData(this.FileID, sAddInsDataMark, chrAddInsDataSeparator);
        }

        
        /// <summary>
        /// Serialize IN parameters
        /// </summary>
        /// <param name="sExcelParamsDataMark"> Data mark </param>
        /// <param name="chrExcelParamsDataSeparator"> Data separator </param>
        /// <returns> Serialized data </returns>
        public string SerializeExcelInParamsData(string sExcelParamsDataMark, char chrExcelParamsDataSeparator)
        {
            return this.InParams.SerializeExcelParamsData(this.FileID, sExcelParamsDataMark, chrExcelParamsDataSeparator);
        }

        /// <summary>
        /// Serialize OUT parameters
        /// </summary>
        /// <param name="sExcelParamsDataMark"> Data mark </param>
        /// <param name="chrExcelParamsDataSeparator"> Data separator </param>
        /// <returns> Serialized data </returns>
        public string SerializeExcelOutParamsData(string sExcelParamsDataMark, char chrExcelParamsDataSeparator)
        {
            return this.OutParams.SerializeExcelParamsData(this.FileID, sExcelParamsDataMark, chrExcelParamsDataSeparator);
        }

        //Return Excel file main data from formatted string
        public static nmExcelFile DeSerializeExcelFileMainData(string sDataLine, string sFileDataMark, char chrFileDataSeparator)
        {
            // The shortest valid line has three fields. Shorter lines, or lines whose first field
            // is not this mark, give null instead of throwing. A non-numeric ID still throws from
            // Convert.ToUInt32.
            string[] dataArray = sDataLine.Split(chrFileDataSeparator);
            if (dataArray == null || dataArray.Length < 3)
                return null;
            if (sFileDataMark != dataArray[0])//Is there some internal inconsistency?
                return null;
            nmExcelFile file = new nmExcelFile();
            file.FileID = Convert.ToUInt32(dataArray[1]);
            file.PathToFile = dataArray[2];
            return file;
        }

        /// <summary>
        /// Deserialize excell properties
        /// </summary>
        /// <param name="sDataLine"> Serialized data </param>
        /// <param name="sPropDataMark"> Data mark </param>
        /// <param name="chrPropDataSeparator"> Data separator </param>
        public void DeSerializeExcelFileProps(string sDataLine, string sPropDataMark, char chrPropDataSeparator)
        {
            // There is no length check, so a line with fewer than four fields throws
            // IndexOutOfRangeException. An unknown property name changes nothing.
            string[] dataArray = sDataLine.Split(chrPropDataSeparator);
            if (dataArray[2] == "SaveFileAfterCalc")
                this.SaveFileAfterCalc = Convert.ToBoolean(dataArray[3]);
            if (dataArray[2] == "UpdateLinks")
                this.UpdateLinks = Convert.ToBoolean(dataArray[3]);
        }

        /// <summary>
        /// Extract collection data from string
        /// </summary>
        /// <param name="sStr"></param>
        public void FromString(string sStr)
        {

        }

        /// <summary>
        /// Excel file unique ID
        /// </summary>
        public uint FileID
        {
            get { return _uiFileID; }
            set { _uiFileID = value; }
        }

        /// <summary>
        /// Set or get path to file with extension
        /// </summary>
        public string PathToFile
        {
            get { return _sPathToFile; }
            set { _sPathToFile = value; }
        }

        /// <summary>
        /// Update links flag
        /// </summary>
        public bool UpdateLinks
        {
            get { return _bUpdateLinks; }
            set { _bUpdateLinks = value; }
        }

        /// <summary>
        /// Save file after calc
        /// </summary>
        public bool SaveFileAfterCalc
        {
            get { return _bSaveFileAfterCalc; }
            set { _bSaveFileAfterCalc = value; }
        }

        /// <summary>
        /// List of macroes
        /// </summary>
        public nmExcelMacroes Macroes
        {
            get { return _nmemMacroes; }
            set { _nmemMacroes = value; }
        }

        /// <summary>
        /// List of in parameters
        /// </summary>
        public nmExcelParams InParams
        {
            get { return _InParams; }
            set { _InParams = value; }
        }

        /// <summary>
        /// List of out parameters
        /// </summary>
        public nmExcelParams OutParams
        {
            get { return _OutParams; }
            set { _OutParams = value; }
        }

        /// <summary>
        /// List of add-ins
        /// </summary>
        public nmExcelAddIns AddIns
        {
            get { return _nmeaiAddIns; }
            set { _nmeaiAddIns = value; }
        }
    }


    /// <summary>
    /// List of Macroes
    /// </summary>
    public class nmExcelMacroes
    {
        //List of macroes
        ArrayList _alExcelMacroes = new ArrayList();			

        /// <summary>
        /// Constuctor 
        /// </summary>
        public nmExcelMacroes()
        {

        }

        /// <summary>
        /// Serialize collecyion to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "";
        }

        /// <summary>
        /// Serialize Macroes
        /// </summary>
        /// <param name="uiExcelFileID"> Excel file ID </param>
        /// <param name="sMacroesDataMark"> Data mark </param>
        /// <param name="chrMacroesDataSeparator"> Data separator </param>
        /// <returns> Serialized data </returns>
        public string SerializeMacroesData(uint uiExcelFileID, string sMacroesDataMark, char chrMacroesDataSeparator)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < _alExcelMacroes.Count; i++)
            {
                // Writes one line per macro, each with the owning file ID, so a file with no
                // macros writes nothing.
                sb.Append(sMacroesDataMark + chrMacroesDataSeparator
                    + uiExcelFileID.ToString() + chrMacroesDataSeparator
                    + (string)_alExcelMacroes[i] + "\r\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Deserialize Macroes
        /// </summary>
        /// <param name="sDataLine"> string with formated data </param>
        /// <param name="sMacroesDataMark"> Data mark </param>
        /// <param name="chrMacroesDataSeparator"> Data separator </param>
        public void DeSerializeMacroesData(string sDataLine, string sMacroesDataMark, char chrMacroesDataSeparator)
        {
            string[] dataArray = sDataLine.Split(chrMacroesDataSeparator);
            // Takes only the third field. An empty name is rejected by AddExcelMacro, and a line
            // with fewer than three fields throws.
            this.AddExcelMacro(dataArray[2]);
        }

        /// <summary>
        /// Extract collection data from string
        /// </summary>
        /// <param name="sStr"></param>
        public void FromString(string sStr)
        {

        }

        /// <summary>
        /// Add new macro
        /// </summary>
        /// <param name="sMacroName"> Macro name </param>
        /// <returns></returns>
        public int AddExcelMacro(string sMacroName)
        {
            // An empty name is refused and -1 is returned. Otherwise the return value is the new
            // index given by ArrayList.Add.
            if (sMacroName != "")
                return _alExcelMacroes.Add(sMacroName);
            return -1;
        }

        /// <summary>
        /// Get macro by index
        /// </summary>
        /// <param name="iIndex"> Macro index </param>
        /// <returns></returns>
        public string GetExcelMacroByIndex(int iIndex)
        {
            return (string)_alExcelMacroes[iIndex];
        }

        /// <summary>
        /// Remove macro by name
        /// </summary>
        /// <param name="sMacroName"> Macro name </param>
        public void RemoveExcelMacroByName(string sMacroName)
        {
            // Removes only the first exact, case-sensitive match. A missing name does nothing.
            int iIndex = 0;
            for (int i = 0; i < _alExcelMacroes.Count; i++)
            {
                string sMacroNameNow = (string)_alExcelMacroes[iIndex];
                if (sMacroName == sMacroNameNow)
                {
                    _alExcelMacroes.RemoveAt(iIndex);
                    return;
                }
                iIndex++;
            }
        }

        /// <summary>
        /// Remove macro by index
        /// </summary>
        /// <param name="iIndex"> Macro index </param>
        public void RemoveExcelMacroByIndex(int iIndex)
        {
            _alExcelMacroes.RemoveAt(iIndex);
        }

        /// <summary>
        /// Clear macroes list
        /// </summary>
        public void Clear()
        {
            _alExcelMacroes.Clear();
        }


        /// <summary>
        /// Count macroes 
        /// </summary>
        /// <returns></returns>
        public int Count()
        {
            return _alExcelMacroes.Count;
        }

    }


    /// <summary>
    /// List of Add-ins
    /// </summary>
    public class nmExcelAddIns
    {	//List of add-ins (just a string arrray)
        ArrayList _alExcelAddIns = new ArrayList();

        /// <summary>
        /// Constuctor
        /// </summary>
        public nmExcelAddIns()
        {

        }

        /// <summary>
        /// Serialize collecyion to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "";
        }

        /// <summary>
        /// Serialize AddIn data
        /// </summary>
        /// <param name="uiExcelFileID">unique ID</param>
        /// <param name="sAddInsDataMark">data mark</param>
        /// <param name="chrAddInsDataSeparator">data separator mark</param>
        /// <returns> string with formated data </returns>
        public string SerializeAddInsData(uint uiExcelFileID, string sAddInsDataMark, char chrAddInsDataSeparator)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < _alExcelAddIns.Count; i++)
            {
                sb.Append(sAddInsDataMark + chrAddInsDataSeparator
                    + uiExcelFileID.ToString() + chrAddInsDataSeparator
                    + (string)_alExcelAddIns[i] + "\r\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Deserialize AddIn data
        /// </summary>
        /// <param name="sDataLine">string with formated data</param>
        /// <param name="sAddInsDataMark">data mark</param>
        /// <param name="chrAddInsDataSeparator">data separator mark</param>
        public void DeSerializeAddInsData(string sDataLine, string sAddInsDataMark, char chrAddInsDataSeparator)
        {
            // Takes only the third field. An empty name is refused, and a line with fewer than
            // three fields throws.
            string[] dataArray = sDataLine.Split(chrAddInsDataSeparator);
            this.AddExcelAddIn(dataArray[2]);
        }

        /// <summary>
        /// Extract collection data from string
        /// </summary>
        /// <param name="sStr"></param>
        public void FromString(string sStr)
        {

        }

        /// <summary>
        /// Add add-in to collection
        /// </summary>
        /// <param name="sAddInName"> add-in name </param>
        /// <returns></returns>
        public int AddExcelAddIn(string sAddInName)
        {
            // An empty name is refused and -1 is returned. Duplicate names are not checked, so use
            // IsAddPresent first if they must be unique.
            if (sAddInName != "")
                return _alExcelAddIns.Add(sAddInName);
            return -1;
        }

        /// <summary>
        /// Check whenever add-in is present or not
        /// </summary>
        /// <param name="sAddIn"> add-in name </param>
        /// <returns> true if present</returns>
        public bool IsAddPresent(string sAddIn)
        {
            for (int i = 0; i < _alExcelAddIns.Count; i++)
            {
                string sAddInNow = (string)_alExcelAddIns[i];
                // The compare is exact and case-sensitive, unlike the path and parameter name
                // checks.
                if (sAddIn == sAddInNow)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Get add-in by index
        /// </summary>
        /// <param name="iIndex"> add-in index </param>
        /// <returns> add in name </returns>
        public string GetExcelAddInByIndex(int iIndex)
        {
            return (string)_alExcelAddIns[iIndex];
        }

        /// <summary>
        /// Remove add-in by name
        /// </summary>
        /// <param name="sAddInName"> add-in name </param>
        public void RemoveExcelAddInByName(string sAddInName)
        {
            // Removes only the first exact match. A missing name does nothing.
            int iIndex = 0;
            for (int i = 0; i < _alExcelAddIns.Count; i++)
            {
                string sAddInNameNow = (string)_alExcelAddIns[iIndex];
                if (sAddInName == sAddInNameNow)
                {
                    _alExcelAddIns.RemoveAt(iIndex);
                    return;
                }
                iIndex++;
            }
        }

        /// <summary>
        /// Remove add-in by index
        /// </summary>
        /// <param name="iIndex"> added index </param>
        public void RemoveExcelAddInByIndex(int iIndex)
        {
            _alExcelAddIns.RemoveAt(iIndex);
        }

        /// <summary>
        /// Clear addinlist
        /// </summary>
        public void Clear()
        {
            _alExcelAddIns.Clear();
        }

        /// <summary>
        /// Count add-ins
        /// </summary>
        /// <returns> add-ins amount </returns>
        public int Count()
        {
            return _alExcelAddIns.Count;
        }

    }


    /// <summary>
    /// Collection of variables
    /// </summary>
    public class nmExcelParams
    {
        //List of params
        ArrayList _alParams = new ArrayList();                      

        /// <summary>
        /// Constuctor
        /// </summary>
        public nmExcelParams()
        {
        }

        /// <summary>
        /// Serialize collecyion to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "";
        }

        /// <summary>
        /// Extract collection data from string
        /// </summary>
        /// <param name="sStr"></param>
        public void FromString(string sStr)
        {
        }

        /// <summary>
        /// Serialize excel parameter
        /// </summary>
        /// <param name="uiExcelFileID"> excel file id </param>
        /// <param name="sExcelParamsDataMark"> data mark </param>
        /// <param name="chrExcelParamsDataSeparator"> data separator </param>
        /// <returns> serialized data </returns>
        public string SerializeExcelParamsData(uint uiExcelFileID, string sExcelParamsDataMark, char chrExcelParamsDataSeparator)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int iParamCount = 0; iParamCount < _alParams.Count; iParamCount++)
            {
                nmExcelParam param = (nmExcelParam)_alParams[iParamCount];
                sb.Append(param.SerializeExcelParamData(uiExcelFileID, sExcelParamsDataMark, chrExcelParamsDataSeparator));
            }
            return sb.ToString();
        }
        
        /// <summary>
        /// Add excell parameter
        /// </summary>
        /// <param name="param"> excell parameter </param>
        /// <returns> exccel parameter </returns>
        public int AddParam(nmExcelParam param)
        {
            // A null parameter is refused and -1 is returned. This is what lets parameter lines
            // that failed to parse drop out without error.
            if (param != null)
                return _alParams.Add(param);
            return -1;
        }

        /// <summary>
        /// Add new excel parameter
        /// </summary>
        /// <param name="sSheetName"> sheet name </param>
        /// <param name="sAddress"> address </param>
        /// <param name="sParamName"> param name </param>
        /// <param name="iParamType"> param type </param>
        /// <param name="oParamDefaultVal"> default value </param>
        /// <returns> exccel parameter </returns>
        public nmExcelParam AddNewParam(string sSheetName, string sAddress, string sParamName,
            uint iParamType, object oParamDefaultVal)
        {
            nmExcelParam param = new nmExcelParam(sSheetName, sAddress, sParamName, iParamType, oParamDefaultVal);
            this.AddParam(param);
            return param;
        }

        /// <summary>
        /// Get excel param index by coordinates
        /// </summary>
        /// <param name="sSheetName"> sheet name </param>
        /// <param name="sAddress"> address </param>
        /// <returns> index </returns>
        public int GetParamIndexByCoor(string sSheetName, string sAddress)
        {
            for (int iParamCount = 0; iParamCount < _alParams.Count; iParamCount++)
            {
                // Returns the first parameter at this sheet and address, compared exactly and with
                // case, or -1 if there is none.
                if (((nmExcelParam)_alParams[iParamCount]).IsParamCoorEqual(sSheetName, sAddress))
                    return iParamCount;
            }
            return -1;
        }

        /// <summary>
        /// Get excel param by coordinates
        /// </summary>
        /// <param name="sSheetName"> sheet name </param>
        /// <param name="sAddress"> address </param>
        /// <returns> excel param </returns>
        public nmExcelParam GetParamByCoor(string sSheetName, string sAddress)
        {
            int iParamIndex = this.GetParamIndexByCoor(sSheetName, sAddress);
            if (iParamIndex != -1)
                return (nmExcelParam)_alParams[iParamIndex];
            return null;
        }

        /// <summary>
        /// Get excel param by index
        /// </summary>
        /// <param name="iParamIndex"> index </param>
        /// <returns> excel param </returns>
        public nmExcelParam GetParamByIndex(int iParamIndex)
        {
            // Only -1 is mapped to null, so any other index out of range still throws from
            // ArrayList.
            if (iParamIndex != -1)
                return (nmExcelParam)_alParams[iParamIndex];
            return null;
        }

        /// <summary>
        /// Remove excel param by index
        /// </summary>
        /// <param name="iParamIndex"> param index </param>
        public void RemoveParamByIndex(int iParamIndex)
        {
            // -1, the not-found result of GetParamIndexByCoor, is ignored so that removing a
            // missing coordinate does nothing.
            if (-1 != iParamIndex)
                _alParams.RemoveAt(iParamIndex);
        }
        
        /// <summary>
        /// Remove excel param by coordinates
        /// </summary>
        /// <param name="sSheetName"> sheet name </param>
        /// <param name="sAddress"> address </param>
        public void RemoveParamByCoor(string sSheetName, string sAddress)
        {
            this.RemoveParamByIndex(this.GetParamIndexByCoor(sSheetName, sAddress));
        }

        /// <summary>
        /// Clear data 
        /// </summary>
        public void Clear()
        {
            _alParams.Clear();
        }

        /// <summary>
        /// Get params count
        /// </summary>
        /// <returns></returns>
        public int Count()
        {
            return _alParams.Count;
        }

    }


    /// <summary>
    /// Excel variable parameter
    /// </summary>
    public class nmExcelParam
    {	//Parameter type - IN or OUT 
        uint _iParamType = 0;			

        //Sheet name
        string _sSheetName = "";
        //Parameter name
        string _sParamName = "";

        //Parameter default value
        object _oParamDefaultVal = "";

        //Paramater value
        object _oParamVal = "";						

        //Parameter address on sheet (A1 or R1C1 style)
        string _sAddress = "";						

        //Constructor
        public nmExcelParam() { }

        //Constructor with coordinates
        public nmExcelParam(string sSheetName, string sAddress, string sParamName,
            uint iParamType, object oParamDefaultVal)
        {
            this.SheetName = sSheetName;
            this.Address = sAddress;
            this.ParamName = sParamName;
            this.ParamType = iParamType;
            this.ParamDefaultVal = oParamDefaultVal;
        }

        /// <summary>
        /// Serialize IN/OUT variable
        /// </summary>
        /// <param name="uiExcelFileID"> file ID </param>
        /// <param name="sExcelParamsDataMark"> data mark </param>
        /// <param name="chrExcelParamsDataSeparator"> data separator </param>
        /// <returns> seralized data </returns>
        public string SerializeExcelParamData(uint uiExcelFileID,
            string sExcelParamsDataMark, char chrExcelParamsDataSeparator)
        {
            // The output line has seven fields: mark, file ID, name, sheet, address, type,
            // default. A null default is written as an empty field. If any field contains the
            // separator, the line no longer reads back the same.
            return sExcelParamsDataMark + chrExcelParamsDataSeparator
                + uiExcelFileID.ToString() + chrExcelParamsDataSeparator
                + this.ParamName + chrExcelParamsDataSeparator
                + this.SheetName + chrExcelParamsDataSeparator
                + this.Address + chrExcelParamsDataSeparator
                + this.ParamType.ToString() + chrExcelParamsDataSeparator
                + (this.ParamDefaultVal == null ? "" : this.ParamDefaultVal.ToString()) + "\r\n";
        }

        /// <summary>
        /// Deserialize IN/OUT variable
        /// </summary>
        /// <param name="sDataLine"> serialized data </param>
        /// <param name="sExcelParamsDataMark"> data mark </param>
        /// <param name="chrExcelParamsDataSeparator"> data separator </param>
        /// <returns> excel param </returns>
        public static nmExcelParam DeSerializeExcelParamData(string sDataLine,
            string sExcelParamsDataMark, char chrExcelParamsDataSeparator)
        {
            string[] dataArray = sDataLine.Split(chrExcelParamsDataSeparator);
            // Fewer than seven fields, or a wrong mark, gives null. The file ID in field 1 is not
            // read here, because the caller has already found the file from it.
            if (dataArray == null || dataArray.Length < 7)
                return null;
            if (sExcelParamsDataMark != dataArray[0])//Is there some internal inconsistency?
                return null;
            try
            {
                nmExcelParam param = new nmExcelParam();
                param.ParamName = dataArray[2];
                param.SheetName = dataArray[3];
                param.Address = dataArray[4];
                param.ParamType = Convert.ToUInt32(dataArray[5]);
                // The default is always read back as a string, whatever type it had when it was
                // written. ParamVal is not saved.
                param.ParamDefaultVal = dataArray[6];
                return param;
            }
            catch
            {
                return null;
            }
        }
        
        /// <summary>
        /// Create new Excel Parameter
        /// </summary>
        /// <param name="sSheetName"> sheet name </param>
        /// <param name="sAddress"> address </param>
        /// <param name="sParamName"> param name </param>
        /// <param name="iParamType"> param type  (IN OUT flag)</param>
        /// <param name="oParamDefaultVal"> default value</param>
        /// <returns> excell param </returns>
        public static nmExcelParam CreateNew(string sSheetName,
                string sAddress, string sParamName,
                uint iParamType, object oParamDefaultVal)
        {
            return new nmExcelParam(sSheetName, sAddress,
                sParamName, iParamType, oParamDefaultVal);
        }

        /// <summary>
        /// Serialize parameter to string
        /// </summary>
        public override string ToString()
        {
            return "";
        }

        /// <summary>
        /// Extract collection data from string
        /// </summary>
        /// <param name="sStr"></param>
        public void FromString(string sStr)
        {
        }


        /// <summary>
        /// Is param coordinates equal
        /// </summary>
        /// <param name="sSheetName">sheet name</param>
        /// <param name="sAddress">address</param>
        /// <returns></returns>
        public bool IsParamCoorEqual(string sSheetName, string sAddress)
        {
            // The compare is exact and case-sensitive on both the sheet name and the address.
            return (sSheetName == this.SheetName && sAddress == this.Address);
        }

        /// <summary>
        /// Is param coordinates equal
        /// </summary>
        /// <param name="paramCoorToTest">an instance of excel param</param>
        /// <returns></returns>
        public bool IsParamCoorEqual(nmExcelParam paramCoorToTest)
        {
            return IsParamCoorEqual(paramCoorToTest.SheetName, paramCoorToTest.Address);
        }

        /// <summary>
        /// Excel sheet name
        /// </summary>
        public string SheetName
        {
            get { return _sSheetName; }
            set { _sSheetName = value; }
        }

        /// <summary>
        /// Param type - IN or OUT
        /// </summary>
        public uint ParamType
        {
            get { return _iParamType; }
            set { _iParamType = value; }
        }

        /// <summary>
        /// Param name 
        /// </summary>
        public string ParamName
        {
            get { return _sParamName; }
            set { _sParamName = value; }
        }

        /// <summary>
        /// Default parameter value
        /// </summary>
        public object ParamDefaultVal
        {
            get { return _oParamDefaultVal; }
            set { _oParamDefaultVal = value; }
        }

        /// <summary>
        /// Parameter value (SC engine use it)
        /// </summary>
        public object ParamVal
        {
            get { return _oParamVal; }
            set { _oParamVal = value; }
        }

        /// <summary>
        /// Parameter address on excell sheet
        /// </summary>
        public string Address
        {
            get { return _sAddress; }
            set { _sAddress = value; }
        }
    }
}
