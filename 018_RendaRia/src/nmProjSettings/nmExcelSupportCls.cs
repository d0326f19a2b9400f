/*
 * Keeps a project's list of Excel workbook entries, each with an ID, a path, two flags, macro
 * names, add-in names and input and output parameters. It writes them to line-based text where
 * each line is a mark, the separator, the file ID and then fixed fields, and reads such text back.
 * Reading sends each line through nmExcelFiles.AddDataFromString, which picks a handler by the
 * line's first field. Input data (counter, files, flags, macros, add-ins, input parameters) and
 * output parameters go into two separate texts, and the input text must be read first because
 * every other line finds its file by ID. Two collections can also be checked for compatibility,
 * and input default values can be copied between them by matching IDs and cell coordinates.
 */
using System;
using System.Text;

using System.Reflection.Emit;

using Microsoft.Office.Interop.Excel;

using System.Windows.Forms;


using System.Collections;

namespace nmProjSettings
{
/// <summary>
/// Has no state and no members beyond an empty constructor.
/// </summary>
public class nmExcelSupportCls
{
public nmExcelSupportCls()
{

}

}

/// <summary>
/// Each serialized line starts with one of these marks as its whole first field, so "IOSOEXFILE"
/// never matches a line whose first field is "IOSOEXFILEPROPS".
/// </summary>
public class DataMarkConsts
{
    public DataMarkConsts() { }

    public static readonly string csExclFileMaxIDMark = "IOSOEXFILEMAXID";
    public static readonly string csExclFileMainDataMark = "IOSOEXFILE";
    public static readonly string csExcelFilePropsMark = "IOSOEXFILEPROPS";

    public static readonly string csMacroesDataMark = "IOSOEXFILEMACRO";
    public static readonly string csAddInsDataMark = "IOSOEXFILEADDIN";

    public static readonly string csExcelInParams = "IOSOEXFILEINPARAM";
    public static readonly string csExcelOutParams = "IOSOEXFILEOUTPARAM";

    /// <summary>
    /// Readers take fields at fixed positions, so a path, name or value that contains this
    /// character is split and only its part before the character is kept.
    /// </summary>
    public static readonly char cchrSeparator = '|';

}

/// <summary>
/// Each Is* method returns the file ID from a line when the line carries the given mark, and 0
/// otherwise, so a line with file ID 0 reads the same as a line that doesn't match.
/// </summary>
public class DataMarkConstsHelper
{
    #region Обобщающие вспомогательные функции
    public static uint IsExcelFileMaxIDMark(string sFileLine)
    {
        return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csExclFileMaxIDMark);
    }
    public static uint IsExcelFile(string sFileLine)
    {
        return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csExclFileMainDataMark);
    }
    public static uint IsExcelFileProps(string sFileLine)
    {
        return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csExcelFilePropsMark);
    }
    public static uint IsMacroesData(string sFileLine)
    {
        return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csMacroesDataMark);
    }
    public static uint IsExcelInParams(string sFileLine)
    {
        return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csExcelInParams);
    }
    public static uint IsExcelOutParams(string sFileLine)
    {
        return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csExcelOutParams);
    }
    public static uint IsAddInData(string sFileLine)
    {
        return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csAddInsDataMark);
    }
    /// <summary>
    /// Splits the line and returns field 1 as a uint only when field 0 equals the mark, e.g.
    /// "IOSOEXFILEPROPS|3|UpdateLinks|True" with the props mark gives 3, and with any other mark
    /// gives 0.
    /// </summary>
    private static uint IsUniversalHelperFunc(string sFileLine, string sStringDataMark)
    {
        string sLine = sFileLine;
        string[] slLine = sLine.Split(DataMarkConsts.cchrSeparator);
        // A line with no separator yields one field and is treated as not matching.
        if ((null == slLine) || (slLine.Length < 2))
            return 0;
        uint ui = 0;
        try
        {
            // Text that isn't a number, a negative number or a value above uint.MaxValue throws;
            // the exception is swallowed and ui stays 0.
            ui = Convert.ToUInt32(slLine[1]);
        }
        catch { }

        // The mark is checked after conversion, so a valid number still gives 0 when the mark
        // differs.
        if (slLine[0] != sStringDataMark)
            ui = 0;

        return ui;

    }
    #endregion
}

/// <summary>
/// Holds the workbook entries and the counter that hands out their IDs, and turns the whole set
/// into the input and output texts and back.
/// </summary>
public class nmExcelFiles
{
    #region Приватные переменные
    /// <summary>
    /// Entries stay in insertion order, and the serialized texts follow that order.
    /// </summary>
    ArrayList _alExcelFiles = new ArrayList();
    /// <summary>
    /// Last ID handed out; it is raised before each automatic assignment, so the first file added
    /// after construction or Clear gets ID 1.
    /// </summary>
    private uint _uiCurrentFileID = 0;
    #endregion
    public nmExcelFiles() { }
    public override string ToString()
    {
        string sRetStr = "";
        return sRetStr;
    }
    public void FromString(string sStr)
    {
    }

    /// <summary>
    /// Builds the input text: one counter line, then one block of lines per file.
    /// </summary>
    public string GetInDatFile()
    {
        StringBuilder retVal = new StringBuilder();
        // Writing the counter first lets a reader restore it, so files added after reloading
        // continue numbering past the saved IDs; with counter 4 the line is "IOSOEXFILEMAXID|4".
        retVal.Append(DataMarkConsts.csExclFileMaxIDMark + DataMarkConsts.cchrSeparator + CurrentFileID.ToString() + "\r\n");
        
        //pass through all files
        for (int nFileIndex = 0; nFileIndex < _alExcelFiles.Count; nFileIndex++)
            {
            // Within each block the main line comes first, because AddDataFromString creates the
            // file from that line and later lines find it by ID.
            nmExcelFile exclFile = (nmExcelFile)_alExcelFiles[nFileIndex];
            //Add main info about Excel file
            retVal.Append(exclFile.SerializeExcelFileMainData( DataMarkConsts.csExclFileMainDataMark,
                                                               DataMarkConsts.cchrSeparator));

            //Загружаем и выгружаем свойства
            retVal.Append(exclFile.SerializeUpdateLinksProps( DataMarkConsts.csExcelFilePropsMark,
                                                              DataMarkConsts.cchrSeparator));
            // Both flag lines share the props mark; DeSerializeExcelFileProps tells them apart by
            // the property name in field 2.
            retVal.Append(exclFile.SerializeSaveFileAfterCalcProps( DataMarkConsts.csExcelFilePropsMark,
                                                                    DataMarkConsts.cchrSeparator));

            //Загрзка и выгрузка макросов
            retVal.Append(exclFile.SerializeMacroesData( DataMarkConsts.csMacroesDataMark,
                                                         DataMarkConsts.cchrSeparator));
            //Загрзка и выгрузка надстроек
            retVal.Append(exclFile.SerializeAddInsData(DataMarkConsts.csAddInsDataMark,
                                                       DataMarkConsts.cchrSeparator));

            //Загрузка входных параметров
            retVal.Append(exclFile.SerializeExcelInParamsData(DataMarkConsts.csExcelInParams,
                                                              DataMarkConsts.cchrSeparator));
                        }
        return retVal.ToString();
    }
    /// <summary>
    /// Holds only output-parameter lines, with no counter or main lines, so it can be read only
    /// after an input text that defines the same file IDs.
    /// </summary>
    public string GetInOutFile()
    {
        StringBuilder retVal = new StringBuilder();
        //pass through all files
        for (int nFileIndex = 0; nFileIndex < _alExcelFiles.Count; nFileIndex++)
            {
            nmExcelFile exclFile = (nmExcelFile)_alExcelFiles[nFileIndex];
            
            //Загрузка выходных параметров
            retVal.Append(exclFile.SerializeExcelOutParamsData(DataMarkConsts.csExcelOutParams,
                                                               DataMarkConsts.cchrSeparator));
                        }
        return retVal.ToString();
    }
    /// <summary>
    /// Pairs files by FileID rather than by position and copies input-parameter default values from
    /// objFromUpdate into this object. Nothing happens when the counts differ. At the first file
    /// with no counterpart it returns, so files already handled keep their new values and later
    /// ones are left unchanged.
    /// </summary>
    public void UpdateInputParamValuesFromExcelFilesObj(ref nmExcelFiles objFromUpdate)
    {
        if (null == objFromUpdate)
            return;
        if (objFromUpdate.Count() != Count())
            return;

        //Обновление значений входных параметров
        for (int iii = 0; iii < Count(); iii++)
        {
            nmExcelFile nmefCurr = this.GetExcelFileByIndex(iii);
            // Находим файл с соответствующим идентификатором
            nmExcelFile nmefInUpdState = objFromUpdate.GetExcelFileByID(nmefCurr.FileID);
            if (null == nmefInUpdState)
                return;

            nmExcelParams cpInParams = nmefInUpdState.InParams;
            // Only input parameters are updated; output parameters and all other file data stay as
            // they were.
            nmefCurr.InParams.UpdateParamValuesFromExcelParamsObj(ref cpInParams);
        }

    }

    /// <summary>
    /// True only when both sets have the same count and every file here has a counterpart with the
    /// same ID for which nmExcelFile.IsCompatibleExcelFileObject holds; because of the lookup by ID
    /// the two lists may be in different orders.
    /// </summary>
    public bool IsCompatibleExcelFilesObject(ref nmExcelFiles objToTest)
    {
        if (null == objToTest)
            return false;
        if(objToTest.Count() != Count())
            return false;
        for (int iii = 0; iii < Count(); iii++)
        {
            nmExcelFile nmefCurr = this.GetExcelFileByIndex(iii);
            // Находим файл с соответствующим идентификатором
            nmExcelFile nmefToTest = objToTest.GetExcelFileByID(nmefCurr.FileID);
            if (null == nmefToTest)
                return false;
            if (false == nmefCurr.IsCompatibleExcelFileObject(ref nmefToTest))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Feeds every line of the input text and then every line of the output text to
    /// AddDataFromString. It doesn't clear first, so the entries are appended to any already held,
    /// and the order of the two texts matters because output lines need their files to exist.
    /// </summary>
    public void CreateFromDatFiles(string sInDat, string sOutDat)
    {
        using (System.IO.TextReader reader = new System.IO.StringReader(sInDat))
            {
            while (true)
                {
                string line = reader.ReadLine();
                if (null == line)
                    break;
                AddDataFromString(line);
                }
            }

        using (System.IO.TextReader readerOut = new System.IO.StringReader(sOutDat))
        {
            while (true)
                {
                string line = readerOut.ReadLine();
                if (null == line)
                    break;
                AddDataFromString(line);
                }
            }

    }
    /// <summary>
    /// Tries each mark in turn; the first one that matches handles the line and returns. Lines with
    /// no known mark, or with file ID 0, are ignored.
    /// </summary>
    public void AddDataFromString(string sDataLine)
    {
        uint uiRetVal = 0;
        
        uiRetVal = DataMarkConstsHelper.IsExcelFileMaxIDMark(sDataLine);
        // A counter value of 0 isn't recognised, so in that case the counter keeps its previous
        // value.
        if (uiRetVal != 0)
            {
            this.CurrentFileID = uiRetVal;
            return;
            }
        uiRetVal = DataMarkConstsHelper.IsExcelFile(sDataLine);
        if (uiRetVal != 0)
        {
            nmExcelFile exclFile = nmExcelFile.DeSerializeExcelFileMainData( sDataLine ,
                                                                DataMarkConsts.csExclFileMainDataMark,
                                                                DataMarkConsts.cchrSeparator);
            // Passing false keeps the ID read from the text and leaves the counter unchanged; the
            // counter line sets the counter instead.
            this.AddExcelFile(exclFile, false);
            return;
        }
        uiRetVal = DataMarkConstsHelper.IsExcelFileProps(sDataLine);
        if (uiRetVal != 0)
        {
            // GetExcelFileByID returns null if the file's main line hasn't been read yet, and the
            // call on that null reference then throws. For "IOSOEXFILEPROPS|3|UpdateLinks|True"
            // the UpdateLinks flag of file 3 is set to true.
            nmExcelFile exclFile = this.GetExcelFileByID(uiRetVal);
            exclFile.DeSerializeExcelFileProps(sDataLine,
                                               DataMarkConsts.csExcelFilePropsMark,
                                               DataMarkConsts.cchrSeparator);
            return;
        }
        uiRetVal = DataMarkConstsHelper.IsMacroesData(sDataLine);
        if (uiRetVal != 0)
        {
            nmExcelFile exclFile = this.GetExcelFileByID(uiRetVal);
            exclFile.Macroes.DeSerializeMacroesData(sDataLine,
                                                    DataMarkConsts.csMacroesDataMark,
                                                    DataMarkConsts.cchrSeparator);
            return;
        }
        uiRetVal = DataMarkConstsHelper.IsAddInData(sDataLine);
        if (uiRetVal != 0)
        {
            nmExcelFile exclFile = this.GetExcelFileByID(uiRetVal);
            exclFile.AddIns.DeSerializeAddInsData(sDataLine,
                                                  DataMarkConsts.csAddInsDataMark,
                                                  DataMarkConsts.cchrSeparator);
         return;
        }
        uiRetVal = DataMarkConstsHelper.IsExcelInParams(sDataLine);
        if (uiRetVal != 0)
        {
            nmExcelFile exclFile = this.GetExcelFileByID(uiRetVal);
            // DeSerializeExcelParamData returns null for a line with fewer than seven fields or a
            // bad type field, and AddParam drops a null, so such a line adds nothing.
            nmExcelParam nmepParam = nmExcelParam.DeSerializeExcelParamData(sDataLine,
                                                                            DataMarkConsts.csExcelInParams,
                                                                            DataMarkConsts.cchrSeparator);
            exclFile.InParams.AddParam(nmepParam);
            return;
        }
        uiRetVal = DataMarkConstsHelper.IsExcelOutParams(sDataLine);
        if (uiRetVal != 0)
        {
            nmExcelFile exclFile = this.GetExcelFileByID(uiRetVal);
            nmExcelParam nmepParam = nmExcelParam.DeSerializeExcelParamData(sDataLine,
                                                                            DataMarkConsts.csExcelOutParams,
                                                                            DataMarkConsts.cchrSeparator);
            exclFile.OutParams.AddParam(nmepParam);

            return;
        }
    }

    /// <summary>
    /// Gathers the input and then the output parameter names of each file, in list order, keeping
    /// duplicates; returns null instead of an empty array when there are no parameters at all.
    /// </summary>
    public string[] GetParamNamesArray()
    {
        ArrayList al = new ArrayList();
        // Пробегаем по всем файлам
        for (int nFileIndex = 0; nFileIndex < _alExcelFiles.Count; nFileIndex++)
            {
            nmExcelFile nmefCurrentFile = (nmExcelFile)_alExcelFiles[nFileIndex];
            // Обрабатываем название входных параметров
            for (int jjj = 0; jjj < nmefCurrentFile.InParams.Count(); jjj++)
            {
                nmExcelParam nmpParam = nmefCurrentFile.InParams.GetParamByIndex(jjj);
                al.Add(nmpParam.ParamName);
            }
            // Обрабатываем название выходных  параметров
            for (int jjj = 0; jjj < nmefCurrentFile.OutParams.Count(); jjj++)
                {
                nmExcelParam nmpParam = nmefCurrentFile.OutParams.GetParamByIndex(jjj);
                al.Add(nmpParam.ParamName);
                }
            }
        if(al.Count <= 0)
            return null;

        // Добавлем название параметра
        string[] sArrayModul = new string[al.Count];
        // ToArray with typeof(string) builds a typed string array, which replaces the array
        // allocated on the line above.
        sArrayModul = (string [])al.ToArray(typeof(string));
        return sArrayModul;
    }
    /// <summary>
    /// Compares exactly and case-sensitively across every file's input and output names, and
    /// returns false when there are no parameters.
    /// </summary>
    public bool IsParamNamePresent(string sNewParamName)
    {
        string [] sParams = GetParamNamesArray();
        if (null == sParams)
            return false;
        for (int ii = 0; ii < sParams.Length; ii++)
            if (sParams[ii] == sNewParamName)
                return true;
        return false;
    }
    #region Свойства класса
    public uint CurrentFileID
    {
        get
        {
            return _uiCurrentFileID;
        }
        set
        {
            _uiCurrentFileID = value;
        }

    }
    #endregion

    #region Методы для работы с файлами Excel
    /// <summary>
    /// Always assigns a fresh ID taken from the counter.
    /// </summary>
    public uint AddExcelFile(nmExcelFile file)
    {
        return this.AddExcelFile(file, true);
    }

    /// <summary>
    /// With bAddIDNeed false the file keeps its own ID and the counter doesn't move. If a null file
    /// is added this way it is still put in the list and 0 is returned.
    /// </summary>
    public uint AddExcelFile(nmExcelFile file, bool bAddIDNeed)
    {
        uint uiRetVal = 0;
        if (bAddIDNeed)
            {
            // With the counter at 4, the file gets ID 5 and the counter becomes 5.
            CurrentFileID++;
            file.FileID = CurrentFileID;
            }
        _alExcelFiles.Add(file);
        uiRetVal = 0;
        if (null != file)
            uiRetVal = file.FileID;
        return uiRetVal;
    }
    public nmExcelFile AddNewExcelFile(string sPathToFile, bool bSaveFileAfterCalc, bool bUpdateLinks)
    {
        // The 0 passed here is overwritten by AddExcelFile, which assigns the next counter value.
        nmExcelFile nmefRetVal = new nmExcelFile(0, sPathToFile, bSaveFileAfterCalc, bUpdateLinks);
        this.AddExcelFile(nmefRetVal);
        return nmefRetVal;
    }
    public nmExcelFile GetExcelFileByIndex(int iIndex)
    {
        // An index outside the list throws ArgumentOutOfRangeException.
        return (nmExcelFile)this._alExcelFiles[iIndex];
    }
    /// <summary>
    /// Linear scan that returns the first entry with this ID, or null if there is none.
    /// </summary>
    public nmExcelFile GetExcelFileByID(uint uiFileID)
    {
        for (int ii = 0; ii < _alExcelFiles.Count; ii++)
        {
            nmExcelFile excelFile = (nmExcelFile)_alExcelFiles[ii];
            if (excelFile.FileID == uiFileID)
                return excelFile;
        }
        return null;
    }
    /// <summary>
    /// The path comparison is exact and case-sensitive, and the first match is returned.
    /// </summary>
    public nmExcelFile GetExcelFileByPath(string sPathToFile)
    {
        for (int ii = 0; ii < _alExcelFiles.Count; ii++)
        {
            nmExcelFile excelFile = (nmExcelFile)_alExcelFiles[ii];
            if (excelFile.PathToFile == sPathToFile)
                return excelFile;
        }
        return null;
    }
    /// <summary>
    /// Removes the first entry with this ID and does nothing if there is none. The counter isn't
    /// lowered, so a removed ID isn't handed out again.
    /// </summary>
    public void RemoveExcelFileByID(uint uiFileID)
    {
        int iii = 0;
        for (int ii = 0; ii < _alExcelFiles.Count; ii++)
        {
            // iii rises together with ii, so both hold the same index; the method returns right
            // after RemoveAt, so the shifting of later entries never affects the loop.
            nmExcelFile excelFile = (nmExcelFile)_alExcelFiles[iii];

            if (excelFile.FileID == uiFileID)
            {
                _alExcelFiles.RemoveAt(iii);
                return;
            }
            iii++;
        }
    }
    public int Count()
    {
        return _alExcelFiles.Count;
    }
    public void Clear()
    {
        // Resetting the counter makes the next automatically added file get ID 1 again.
        _uiCurrentFileID = 0;
        _alExcelFiles.Clear();
        return;
    }
    #endregion



}
/// <summary>
/// One workbook entry: its ID, path, the UpdateLinks and SaveFileAfterCalc flags, macro and add-in
/// names, and input and output parameter lists.
/// </summary>
public class nmExcelFile
{
    #region Приватные переменные
    private uint _uiFileID = 0;
    private string _sPathToFile = "";

    private bool _bUpdateLinks = false;
    private bool _bSaveFileAfterCalc = false;
    private nmExcelMacroes _nmemMacroes = new nmExcelMacroes();
    private nmExcelParams _InParams = new nmExcelParams();
    private nmExcelParams _OutParams = new nmExcelParams();
    private nmExcelAddIns _nmeaiAddIns = new nmExcelAddIns();
    /// <summary>
    /// The live Excel interop workbook is kept only in memory; it is neither serialized nor
    /// compared.
    /// </summary>
    private Microsoft.Office.Interop.Excel.Workbook _Workbook = null;
    #endregion
    #region Конструкторы
    public nmExcelFile() { }

    public nmExcelFile(uint uiFileID, string sPathToFile, bool bSaveFileAfterCalc, bool bUpdateLinks)
    {
        FileID = uiFileID;
        PathToFile = sPathToFile;
        SaveFileAfterCalc = bSaveFileAfterCalc;
        UpdateLinks = bUpdateLinks;
    }
    #endregion

    /// <summary>
    /// Compares ID, both flags and the exact path, then the input and output parameters, then the
    /// add-ins and the macros; it stops at the first difference.
    /// </summary>
    public bool IsCompatibleExcelFileObject(ref nmExcelFile objToTest)
    {
        if (null == objToTest)
            return false;
        if ( (this._uiFileID != objToTest._uiFileID) ||
             (this._bSaveFileAfterCalc != objToTest._bSaveFileAfterCalc) ||
             (this._bUpdateLinks != objToTest._bUpdateLinks) ||
             (this._sPathToFile != objToTest._sPathToFile)
           )
            return false;
        // Passing false compares parameter names, types and coordinates but not default values, so
        // differing values don't make two files incompatible.
        if (false == this._InParams.IsCompatibleExcelParamsObject(ref objToTest._InParams, false))
            return false;
        if (false == this._OutParams.IsCompatibleExcelParamsObject(ref objToTest._OutParams, false))
            return false;
        if (false == this._nmeaiAddIns.IsCompatibleExcelAddInsObject(ref objToTest._nmeaiAddIns))
            return false;
        if (false == this._nmemMacroes.IsCompatibleExcelMacroesObject(ref objToTest._nmemMacroes))
            return false;
        return true;
    }
    public override string ToString()
    {
        string retVal = "";
        return retVal;
    }
    public string SerializeExcelFileMainData(string sFileDataMark, char chrFileDataSeparator)
    {
        // For file 2 with path "calc.xls" this gives "IOSOEXFILE|2|calc.xls" followed by CRLF.
        return (sFileDataMark + chrFileDataSeparator + FileID.ToString() + chrFileDataSeparator + PathToFile + "\r\n");
    }
    public string SerializeSaveFileAfterCalcProps(string sPropDataMark, char chrPropDataSeparator)
    {
        // bool.ToString writes "True" or "False", which Convert.ToBoolean in
        // DeSerializeExcelFileProps reads back.
        return (sPropDataMark + chrPropDataSeparator + FileID.ToString() + chrPropDataSeparator + "SaveFileAfterCalc" + chrPropDataSeparator + SaveFileAfterCalc.ToString() + "\r\n");
    }
    public string SerializeUpdateLinksProps(string sPropDataMark, char chrPropDataSeparator)
    {
        return (sPropDataMark + chrPropDataSeparator + FileID.ToString() + chrPropDataSeparator + "UpdateLinks" + chrPropDataSeparator + UpdateLinks.ToString() + "\r\n");
    }
    public string SerializeMacroesData(string sMacroesDataMark, char chrMacroesDataSeparator)
    {
        return this.Macroes.SerializeMacroesData(this.FileID, sMacroesDataMark, chrMacroesDataSeparator);
    }
    public string SerializeAddInsData(string sAddInsDataMark,    char chrAddInsDataSeparator)
    {
        return this.AddIns.SerializeAddInsData(this.FileID, sAddInsDataMark, chrAddInsDataSeparator);
    }
    public string SerializeExcelInParamsData(string sExcelParamsDataMark, char chrExcelParamsDataSeparator)
    {
        return this.InParams.SerializeExcelParamsData(this.FileID, sExcelParamsDataMark, chrExcelParamsDataSeparator);
    }
    public string SerializeExcelOutParamsData(string sExcelParamsDataMark, char chrExcelParamsDataSeparator)
    {
        return this.OutParams.SerializeExcelParamsData(this.FileID, sExcelParamsDataMark, chrExcelParamsDataSeparator);
    }

    /// <summary>
    /// Returns null for fewer than three fields or a different mark, and uses only fields 1 and 2.
    /// The ID conversion isn't guarded here; when called from AddDataFromString, IsExcelFile has
    /// already checked that field 1 is a nonzero uint.
    /// </summary>
    public static nmExcelFile DeSerializeExcelFileMainData(string sDataLine, 
                                                           string sFileDataMark, char chrFileDataSeparator)
    {
        string sLine = sDataLine;
        string[] slOutputLine = sLine.Split(chrFileDataSeparator);
        if((null == slOutputLine) || (slOutputLine.Length < 3) )
            return null;
        if (sFileDataMark != slOutputLine[0])
            return null;

        nmExcelFile nmefRetVal = new nmExcelFile();
        nmefRetVal.FileID = Convert.ToUInt32(slOutputLine[1]);
        nmefRetVal.PathToFile = slOutputLine[2];
        return nmefRetVal;
    }
    /// <summary>
    /// Expects at least four fields and doesn't check the mark or the ID field. A property name
    /// other than the two known ones is ignored, and a value that Convert.ToBoolean can't read
    /// throws FormatException.
    /// </summary>
    public void DeSerializeExcelFileProps(string sDataLine, 
                                          string sPropDataMark, char chrPropDataSeparator)
    {
        string sLine = sDataLine;
        string[] slLine = sLine.Split(chrPropDataSeparator);
        if (slLine[2] == "SaveFileAfterCalc")
            this.SaveFileAfterCalc = Convert.ToBoolean(slLine[3]);
        if (slLine[2] == "UpdateLinks")
            this.UpdateLinks = Convert.ToBoolean(slLine[3]);

    }
    public void FromString(string sStr)
    {
    }


    #region Свойства класса
    public uint FileID
    {
        get
        {
            return _uiFileID;
        }
        set
        {
            _uiFileID = value;
        }

    }
    public string PathToFile
    {
        get
        {
            return _sPathToFile;
        }
        set
        {
            _sPathToFile = value;
        }
    }
    public bool UpdateLinks
    {
        get
        {
            return _bUpdateLinks;
        }
        set
        {
            _bUpdateLinks = value;
        }
    }
    public bool SaveFileAfterCalc
    {
        get
        {
            return _bSaveFileAfterCalc;
        }
        set
        {
            _bSaveFileAfterCalc = value;
        }
    }
    public nmExcelMacroes Macroes
    {
        get
        {
            return _nmemMacroes;
        }
        set
        {
            _nmemMacroes = value;
        }
    }
    public nmExcelParams InParams
    {
        get
        {
            return _InParams;
        }
        set
        {
            _InParams = value;
        }

    }
    public nmExcelParams OutParams
    {
        get
        {
            return _OutParams;
        }
        set
        {
            _OutParams = value;
        }
    }
    public nmExcelAddIns AddIns
    {
        get
        {
            return _nmeaiAddIns;
        }
        set
        {
            _nmeaiAddIns = value;
        }

    }

    public Microsoft.Office.Interop.Excel.Workbook WorkBook
    {
        get
        {
            return _Workbook;
        }
        set
        {
            _Workbook = value;
        }
    }
    #endregion

}

/// <summary>
/// An ordered list of macro names, duplicates allowed.
/// </summary>
public class nmExcelMacroes
{
    #region Приватные переменные
    ArrayList _alExcelMacroes = new ArrayList();
    #endregion

    #region Конструкторы
    public nmExcelMacroes()
    {
    }

    #endregion
    /// <summary>
    /// True when the counts are equal and every name here is present in objToTest, compared
    /// case-sensitively; with duplicates ["A","A"] against ["A","B"] still passes.
    /// </summary>
    public bool IsCompatibleExcelMacroesObject(ref nmExcelMacroes objToTest)
    {
        if (null == objToTest)
            return false;
        if (this.Count() != objToTest.Count())
            return false;

        // Тестируем
        for (int ii = 0; ii < _alExcelMacroes.Count; ii++)
            {
            string sMacro = (string)_alExcelMacroes[ii];

            if (false == objToTest.IsMacroPresent(sMacro))
                return false;
            }

        return true;
        }
    public bool IsMacroPresent(string sMacroName)
    {
        for (int ii = 0; ii < _alExcelMacroes.Count; ii++)
        {
            string sMacro = (string)_alExcelMacroes[ii];

            if (sMacroName == sMacro)
                return true;
        }

        return false;
    }
    public override string  ToString()
    {
        return "";
    }
    /// <summary>
    /// Writes one "mark|fileID|name" line per macro, so an empty list produces an empty string.
    /// </summary>
    public string SerializeMacroesData(uint uiExcelFileID,
                                       string sMacroesDataMark, 
                                       char chrMacroesDataSeparator)
    {
        StringBuilder str = new StringBuilder();
        for (int ii = 0; ii < _alExcelMacroes.Count; ii++)
            str.Append(sMacroesDataMark + chrMacroesDataSeparator + uiExcelFileID.ToString() + chrMacroesDataSeparator + (string)_alExcelMacroes[ii] + "\r\n");
        return str.ToString();
    }
    /// <summary>
    /// Adds field 2 as a macro name without checking the mark or the ID; a line with fewer than
    /// three fields throws IndexOutOfRangeException.
    /// </summary>
    public void DeSerializeMacroesData(string sDataLine,
                                       string sMacroesDataMark, 
                                       char chrMacroesDataSeparator)
    {
        string sLine = sDataLine;
        string[] slLine = sLine.Split(chrMacroesDataSeparator);
        AddExcelMacro(slLine[2]);
    }
    public void FromString(string sStr)
    {

    }

    /// <summary>
    /// An empty name is refused with -1; otherwise the index returned by ArrayList.Add is passed
    /// back.
    /// </summary>
    public int AddExcelMacro(string sMacroName)
    {
        if (sMacroName != "")
            return _alExcelMacroes.Add(sMacroName);
        else
            return -1;
    }

    public string GetExcelMacroByIndex(int iIndex)
    {
        return (string)_alExcelMacroes[iIndex];
    }
    /// <summary>
    /// Removes only the first exact, case-sensitive match, and does nothing if there is none.
    /// </summary>
    public void RemoveExcelMacroByName(string sMacroName)
    {
        int iii = 0;
        for (int ii = 0; ii < _alExcelMacroes.Count; ii++)
        {
            string sMacro = (string)_alExcelMacroes[iii];

            if (sMacroName == sMacro)
            {
                _alExcelMacroes.RemoveAt(iii);
                return;
            }
            iii++;
        }
    }
    public void RemoveExcelMacroByIndex(int iIndex)
    {
        _alExcelMacroes.RemoveAt(iIndex);
    }
    public void Clear()
    {
        _alExcelMacroes.Clear();
        return;
    }
    public int Count()
    {
        return _alExcelMacroes.Count;
    }

}

/// <summary>
/// An ordered list of add-in names with the same shape as nmExcelMacroes, except that presence
/// checks ignore case.
/// </summary>
public class nmExcelAddIns
{
    #region Приватные переменные
    ArrayList _alExcelAddIns = new ArrayList();
    #endregion

    #region Конструкторы
    public nmExcelAddIns()
    {
    }

    #endregion
    /// <summary>
    /// Goes through IsAddPresent, so "Solver.xlam" against "SOLVER.XLAM" counts as compatible.
    /// </summary>
    public bool IsCompatibleExcelAddInsObject(ref nmExcelAddIns objToTest)
    {
        if (null == objToTest)
            return false;
        if (this.Count() != objToTest.Count())
            return false;

        // Тестируем
        for (int ii = 0; ii < _alExcelAddIns.Count; ii++)
        {
            string sAdd = (string)_alExcelAddIns[ii];

            if (false == objToTest.IsAddPresent(sAdd))
                return false;
        }

        return true;
    }
    public override string  ToString()
    {
        return "";
    }
    public string SerializeAddInsData(uint uiExcelFileID,
                                      string sAddInsDataMark, 
                                      char chrAddInsDataSeparator)
    {
        StringBuilder str = new StringBuilder();
        for (int ii = 0; ii < _alExcelAddIns.Count; ii++)
            str.Append(sAddInsDataMark + chrAddInsDataSeparator + uiExcelFileID.ToString() + chrAddInsDataSeparator + (string)_alExcelAddIns[ii] + "\r\n");
        return str.ToString();
    }
    public void DeSerializeAddInsData(string sDataLine,
                                      string sAddInsDataMark, 
                                      char chrAddInsDataSeparator)
    {
        string sLine = sDataLine;
        string[] slLine = sLine.Split(chrAddInsDataSeparator);
        AddExcelAddIn(slLine[2]);
    }
    public void FromString(string sStr)
    {

    }
    public int AddExcelAddIn(string sAddInName)
    {
        if (sAddInName != "")
            return _alExcelAddIns.Add(sAddInName);
        else
            return -1;
    }
    public bool IsAddPresent(string sAddIn)
    {
        for (int ii = 0; ii < _alExcelAddIns.Count; ii++)
        {
            string sAdd = (string)_alExcelAddIns[ii];
            // Both names are lowered with the current culture's rules before the comparison.
            if (sAddIn.ToLower() == sAdd.ToLower())
                return true;
        }
        return false;
    }
    public string GetExcelAddInByIndex(int iIndex)
    {
        return (string)_alExcelAddIns[iIndex];
    }
    /// <summary>
    /// Unlike IsAddPresent, this match is exact and case-sensitive.
    /// </summary>
    public void RemoveExcelAddInByName(string sAddInName)
    {
        int iii = 0;
        for (int ii = 0; ii < _alExcelAddIns.Count; ii++)
        {
            string sAddIn = (string)_alExcelAddIns[iii];

            if (sAddInName == sAddIn)
            {
                _alExcelAddIns.RemoveAt(iii);
                return;
            }
            iii++;
        }
    }
    public void RemoveExcelAddInByIndex(int iIndex)
    {
        _alExcelAddIns.RemoveAt(iIndex);
    }
    public void Clear()
    {
        _alExcelAddIns.Clear();
        return;
    }
    public int Count()
    {
        return _alExcelAddIns.Count;
    }

}

/// <summary>
/// Parameters identified by sheet name plus cell address; names and types are compared only once a
/// pair has been matched by those coordinates.
/// </summary>
public class nmExcelParams
{
    ArrayList _alParams = new ArrayList();
    #region Конструкторы
    public nmExcelParams() { }
    #endregion

    public override string  ToString()
    {
        return "";
    }

    /// <summary>
    /// Needs equal counts. For each parameter here it finds the one at the same coordinates in
    /// objFromUpdate and copies its default value; at the first coordinate with no match it
    /// returns, leaving values already copied in place.
    /// </summary>
    public void UpdateParamValuesFromExcelParamsObj(ref nmExcelParams objFromUpdate)
    {
        if (null == objFromUpdate)
            return;
        if (Count() != objFromUpdate.Count())
            return ;
        for (int jjj = 0; jjj < _alParams.Count; jjj++)
        {
            nmExcelParam curParam = (nmExcelParam)_alParams[jjj];
            nmExcelParam sendParam = objFromUpdate.GetParamByCoor(curParam.SheetName,
                                                                  curParam.Address);
            if (null == sendParam)
            return;
            curParam.ParamDefaultVal = sendParam.ParamDefaultVal;
        }
    }


    public bool IsCompatibleExcelParamsObject(ref nmExcelParams objToTest)
    {
        // This overload also compares default values.
        return this.IsCompatibleExcelParamsObject(ref objToTest, true);
    }
    /// <summary>
    /// Matches parameters by coordinates, so order may differ; every matched pair must have the
    /// same name and type.
    /// </summary>
    public bool IsCompatibleExcelParamsObject(ref nmExcelParams objToTest, bool bTestValue)
    {
        if (null == objToTest)
            return false;
        if (Count() != objToTest.Count())
            return false;
        for (int jjj = 0; jjj < _alParams.Count; jjj++)
        {
            nmExcelParam curParam = (nmExcelParam)_alParams[jjj];
            nmExcelParam sendParam = objToTest.GetParamByCoor(curParam.SheetName,
                                                              curParam.Address);
            if (null == sendParam)
                return false;
            if ( (curParam.ParamName != sendParam.ParamName) ||
                 (curParam.ParamType != sendParam.ParamType)
               )
                return false;
            if (true == bTestValue)
            {
                // A null value matches only another null; otherwise the values are compared by
                // ToString, so the string "5" and the integer 5 count as equal.
                if (((null == curParam.ParamDefaultVal) &&
                      (null != sendParam.ParamDefaultVal)
                     )
                    ||
                    ((null != curParam.ParamDefaultVal) &&
                     (null == sendParam.ParamDefaultVal)
                     )
                    )
                    return false;
                if ((null != curParam.ParamDefaultVal) &&
                     (null != sendParam.ParamDefaultVal)
                     )
                {
                    if (curParam.ParamDefaultVal.ToString() != sendParam.ParamDefaultVal.ToString())
                        return false;
                }
            }
        }
        return true;

    }

    
    public void FromString(string sStr)
    {
    }

    /// <summary>
    /// Concatenates each parameter's line; an empty list gives an empty string.
    /// </summary>
    public string SerializeExcelParamsData(uint uiExcelFileID,
                                           string sExcelParamsDataMark, 
                                           char chrExcelParamsDataSeparator)
    {
        StringBuilder str = new StringBuilder();
        for (int ii = 0; ii < _alParams.Count; ii++)
            {
            nmExcelParam nmep = (nmExcelParam)_alParams[ii];

            str.Append(nmep.SerializeExcelParamData(uiExcelFileID, sExcelParamsDataMark, chrExcelParamsDataSeparator));
            }
        return str.ToString();
    }
    /// <summary>
    /// A null is refused with -1. Two parameters at the same coordinates are both kept, and lookups
    /// by coordinates return the first one.
    /// </summary>
    public int AddParam(nmExcelParam param)
    {
        if (null != param)
            return _alParams.Add(param);
        else
            return -1;
    }
    public nmExcelParam AddNewParam(string sSheetName, string sAddress, string sParamName, uint iParamType, object oParamDefaultVal)
    {
        nmExcelParam nmep = new nmExcelParam(sSheetName, sAddress, sParamName, iParamType, oParamDefaultVal);
        this.AddParam(nmep);
        return nmep;
    }
    /// <summary>
    /// Linear scan by exact sheet and address; returns -1 when nothing matches.
    /// </summary>
    public int GetParamIndexByCoor(string sSheetName, string sAddress)
    {
        for (int ii = 0; ii < _alParams.Count; ii++)
        {
            nmExcelParam param = (nmExcelParam)_alParams[ii];
            if (param.IsParamCoorEqual(sSheetName, sAddress))
                return ii;
        }
        return -1;
    }

    public nmExcelParam GetParamByCoor(string sSheetName, string sAddress)
    {
        int iParamIndex = this.GetParamIndexByCoor(sSheetName, sAddress);
        if (iParamIndex != -1)
            return (nmExcelParam)_alParams[iParamIndex];
        else
            return null;
    }
    public nmExcelParam GetParamByIndex(int iParamIndex)
    {
        // -1 gives null, but any other index outside the list throws ArgumentOutOfRangeException.
        if (iParamIndex != -1)
            return (nmExcelParam)_alParams[iParamIndex];
        else
            return null;
    }
    public void RemoveParamByIndex(int iParamIndex)
    {
        if (-1 != iParamIndex)
            _alParams.RemoveAt(iParamIndex);
    }
    public void RemoveParamByCoor(string sSheetName, string sAddress)
    {
        // An unknown coordinate gives -1, which RemoveParamByIndex ignores, so nothing is removed.
        this.RemoveParamByIndex(this.GetParamIndexByCoor(sSheetName, sAddress));
    }

    public void Clear()
    {
        _alParams.Clear();

    }
    public int Count()
    {
        return _alParams.Count;
    }
}

/// <summary>
/// One cell-bound parameter: sheet, address, name, numeric type, default value and a current value.
/// </summary>
public class nmExcelParam
{
    #region Приватные переменные
    uint _iParamType = 0;
    string _sSheetName = "";
    string _sParamName = "";
    /// <summary>
    /// Both values start as empty strings rather than null, so a new parameter writes an empty last
    /// field and compares as non-null.
    /// </summary>
    object _oParamDefaultVal = "";
    /// <summary>
    /// The current value is neither serialized, compared nor updated anywhere in this file.
    /// </summary>
    object _oParamVal = "";
    string _sAddress = "";

    #endregion
    #region Конструкторы
    public nmExcelParam() { }
    public nmExcelParam(string sSheetName, string sAddress, string sParamName, uint iParamType, object oParamDefaultVal)
        {
        SheetName = sSheetName;
        Address = sAddress;
        ParamName = sParamName;
        ParamType = iParamType;
        ParamDefaultVal = oParamDefaultVal;
        }
    #endregion

    public string SerializeExcelParamData(uint uiExcelFileID,
                                          string sExcelParamsDataMark, 
                                          char chrExcelParamsDataSeparator)
    {
        // Field order is mark, file ID, name, sheet, address, type, default, e.g.
        // "IOSOEXFILEINPARAM|1|Rate|Sheet1|B2|1|5"; a null default is written as an empty field.
        return (sExcelParamsDataMark + chrExcelParamsDataSeparator + uiExcelFileID.ToString() + chrExcelParamsDataSeparator + ParamName + chrExcelParamsDataSeparator + SheetName + chrExcelParamsDataSeparator + Address + chrExcelParamsDataSeparator + ParamType + chrExcelParamsDataSeparator + ParamDefaultVal + "\r\n");
    }
    public static nmExcelParam DeSerializeExcelParamData(string sDataLine,
                                                         string sExcelParamsDataMark, 
                                                         char chrExcelParamsDataSeparator)
    {
        string sLine = sDataLine;
        string[] slLine = sLine.Split(chrExcelParamsDataSeparator);
        // Any fields after the seventh are ignored, and the file ID field is not read here.
        if ((null == slLine) || (slLine.Length < 7))
            return null;
        if (sExcelParamsDataMark != slLine[0])
            return null;
        try
        {
            nmExcelParam nmep = new nmExcelParam();
            nmep.ParamName = slLine[2];
            nmep.SheetName = slLine[3];
            nmep.Address = slLine[4];
            // A type that isn't a valid uint throws and is caught, giving null. The default value
            // is always stored as a string, so an integer 5 comes back as "5".
            nmep.ParamType = Convert.ToUInt32(slLine[5]);
            nmep.ParamDefaultVal = slLine[6];
            return nmep;
        }
        catch
        {
            return null;
        }

    }

    public static nmExcelParam CreateNew(string sSheetName, string sAddress, string sParamName, uint iParamType, object oParamDefaultVal)
    {
        return new nmExcelParam(sSheetName, sAddress, sParamName, iParamType, oParamDefaultVal);
    }
    public override string ToString()
    {
        return "";
    }

    public void FromString(string sStr)
    {
    }
    public bool IsParamCoorEqual(string sSheetName, string sAddress)
    {
        // Both sheet name and address must match exactly, case-sensitively.
        return ((sSheetName == SheetName) && (sAddress == Address));
    }

    public bool IsParamCoorEqual(nmExcelParam paramCoorToTest)
    {
        // A null argument throws NullReferenceException when its SheetName is read.
        return IsParamCoorEqual(paramCoorToTest.SheetName, paramCoorToTest.Address);
    }


    #region Свойства класса
    public string SheetName
    {
        get
        {
            return _sSheetName;
        }
        set
        {
            _sSheetName = value;
        }
    }
    public uint ParamType
    {
        get
        {
            return _iParamType;
        }
        set
        {
            _iParamType = value;
        }
    }
    public string ParamName
    {

        get
        {
            return _sParamName;
        }
        set
        {
            _sParamName = value;
        }
    }
    public object ParamDefaultVal
    {
        get
        {
            return _oParamDefaultVal;
        }
        set
        {
            _oParamDefaultVal = value;
        }
    }
    public object ParamVal
    {
        get
        {
            return _oParamVal;
        }
        set
        {
            _oParamVal = value;
        }
    }
    public string Address
    {
        get
        {
            return _sAddress;
        }
        set
        {
            _sAddress = value;
        }
        
    }
  #endregion
}

}
