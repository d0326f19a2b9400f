/*
 * Starts Creo Parametric through the pfcls COM API, opens one model and turns parameter values and
 * dimension types into strings. The connection, session and model live in protected static fields
 * that all subclasses share. RunCreoParametric must succeed before LoadCreoProject, because
 * loading reads _session. Failures are not thrown: WriteError stores them in the static Err with
 * code 10 for start or 20 for load, and the method returns false. ReleaseCreo ends the running
 * process and clears the model and connection.
 */
using System;
using System.Windows.Forms;
using pfcls;
using System.Runtime.InteropServices;

namespace WelraRa
{
    public class creoXMLNameConst
    {
        public const string AssemblyName = "assembly";
        public const string PartName = "part";
        public const string DimensionsName = "dimensions";
        public const string FeatureName = "feature";
        public const string DimensionName = "dimension";
        public const string PropertiesName = "Properties";
        public const string PropertyName = "Property";
        public const string massPropertiesName = "massProperties";
        public const string massPropertyName = "MProperty";
        public const string ProjectName = "Project";
        /// <summary>
        /// getValueFromParam returns this marker for an empty string parameter, so an empty value
        /// can be told apart from the null returned for unknown types.
        /// </summary>
        public const string EmptyStringMark = "LORNETRO_EMPTY_STRING_MARK";
    }

    public class nmCreoHelper
    {
        
        //Общие данные для всех классов
        protected static IpfcAsyncConnection _asyncConnection = null;
        /// <summary>
        /// These fields are static, so every subclass shares one connection and one open model, and
        /// a later load replaces _model.
        /// </summary>
        protected static IpfcModel _model = null;
        protected static IpfcBaseSession _session = null;


        //Предупреждения и ошибки Creo
        public struct CreoErrorDesc
        {
            public string sErrMsg;
            public int iErrCode;
        }
        /// <summary>
        /// Holds only the latest error, because each WriteError overwrites it.
        /// </summary>
        static nmCreoHelper.CreoErrorDesc err;

        //Методы для получения значений всякого добра.
        public static string getValueFromParam(IpfcParamValue paramValue)
        {
            // Casts discr to EpfcParamValueType and reads only the matching accessor. For example,
            // a double 2.5 gives "2.5" in the current culture, so a comma can appear, and any
            // other type gives null.
            string val;
            switch ((EpfcParamValueType)paramValue.discr)
            {
                case EpfcParamValueType.EpfcPARAM_BOOLEAN:
                    val = Convert.ToString(paramValue.BoolValue);
                    break;
                case EpfcParamValueType.EpfcPARAM_DOUBLE:
                    val = Convert.ToString(paramValue.DoubleValue);
                    break;
                case EpfcParamValueType.EpfcPARAM_INTEGER:
                    val = Convert.ToString(paramValue.IntValue);
                    break;
                case EpfcParamValueType.EpfcPARAM_STRING:
                    // Empty text becomes EmptyStringMark instead of an empty string.
                    if (paramValue.StringValue == string.Empty)
                        val = creoXMLNameConst.EmptyStringMark;
                    else
                        val = paramValue.StringValue;
                    break;
                default:
                    val = null;
                    break;
            }
            return val;
        }
        public static string getTypeFromParam(IpfcParamValue paramValue)
        {
            // The cases match getValueFromParam, with double named "Real", and any other
            // discriminator gives null.
            string type;
            switch ((EpfcParamValueType)paramValue.discr)
            {
                case EpfcParamValueType.EpfcPARAM_BOOLEAN:
                    type = @"Boolean";
                    break;
                case EpfcParamValueType.EpfcPARAM_DOUBLE:
                    type = "Real";
                    break;
                case EpfcParamValueType.EpfcPARAM_INTEGER:
                    type = @"Integer";
                    break;
                case EpfcParamValueType.EpfcPARAM_STRING:
                    type = "String";
                    break;
                default:
                    type = null;
                    break;
            }
            return type;
        }
        public static string getTypeFromDim(IpfcBaseDimension dimension)
        {
            // The explicit nil member yields "Nil", while a value not listed yields null.
            string type;
            switch ((EpfcDimensionType)dimension.DimType)
            {
                case EpfcDimensionType.EpfcDIM_LINEAR:
                    type = @"Linear";
                    break;
                case EpfcDimensionType.EpfcDIM_RADIAL:
                    type = "Radial";
                    break;
                case EpfcDimensionType.EpfcDIM_DIAMETER:
                    type = @"Diameter";
                    break;
                case EpfcDimensionType.EpfcDIM_ANGULAR:
                    type = "Angular";
                    break;
                case EpfcDimensionType.EpfcDimensionType_nil:
                    type = "Nil";
                    break;
                default:
                    type = null;
                    break;
            }
            return type;
        }
        //Свойства класса
        public static CreoErrorDesc Err
        {
            get { return err; }
            set { err = value; }
        }
        //Методы класса
        public static void WriteError(string sErrMsg, Int32 iStatusCode)
        {
            // A new struct is built and assigned through Err, so no field of the previous error
            // survives.
            CreoErrorDesc newErr = new CreoErrorDesc();
            newErr.sErrMsg = sErrMsg;
            newErr.iErrCode = iStatusCode;
            Err = newErr;
        }
        public static bool IsInitialized()
        {
            // True only when both connection and model are set, which needs both RunCreoParametric
            // and LoadCreoProject to have succeeded. _session is not checked.
            if ((_asyncConnection != null) && (_model != null))
                return true;
            else
                return false;
        }
        public static bool IsCreoRegister()
        {
            //Проверка на регистрацию приложения
            CCpfcAsyncConnection pConnection = null;
            // Registration is tested by creating the COM class for this CLSID. Any exception
            // during creation gives false, and the created object is not kept.
            Guid aKey = new Guid("456E0110-2031-3907-AFE5-9201C97A915E");
            Type oType = System.Type.GetTypeFromCLSID(aKey);
            try
            {
                pConnection = (CCpfcAsyncConnection)System.Activator.CreateInstance(oType);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        protected static bool RunCreoParametric(string sCreoParametricPath, bool bShowGui = true)
        {
            try
            {
                //Установка соединения
                CCpfcAsyncConnection aConnection = null;
                Guid aKey = new Guid("456E0110-2031-3907-AFE5-9201C97A915E");
                Type oType = System.Type.GetTypeFromCLSID(aKey);
                aConnection = (CCpfcAsyncConnection)System.Activator.CreateInstance(oType);
                // Without GUI, switches are appended to sCreoParametricPath, so that string must
                // be a command line the switches can follow.
                if (bShowGui)
                    _asyncConnection = aConnection.Start(sCreoParametricPath, @".");
                else
                    _asyncConnection = aConnection.Start(sCreoParametricPath + " -g:no_graphics -i:rpc_input", @".");
                aConnection = null;
                //получение сессии
                _session = _asyncConnection.Session;
                // Sets the session's working directory to the executable's folder, then sets the
                // regen_failure_handling config option.
                _session.ChangeDirectory(Application.StartupPath);
                _session.SetConfigOption("regen_failure_handling", "resolve_mode");
            }
            catch (Exception ex)
            {
                // Any exception, from COM creation through the config calls, is recorded as code
                // 10. _asyncConnection may already be assigned when this happens.
                WriteError(ex.Message, 10);
                return false;
            }
            return true;
        }
        protected static bool LoadCreoProject(string sPathToProject, bool bShowCreoGUI)
        {
            try
            {
                // The descriptor comes from a second COM class. If RunCreoParametric has not set
                // _session, OpenFile throws and the error is recorded as code 20.
                Guid aKey = new Guid("74D4E90E-031B-3734-8CE1-36D5730A6728");
                Type oType = System.Type.GetTypeFromCLSID(aKey);
                CCpfcModelDescriptor pDes = (CCpfcModelDescriptor)System.Activator.CreateInstance(oType);
                IpfcModelDescriptor mdldescr = pDes.CreateFromFileName(sPathToProject);
                _model = _session.OpenFile(mdldescr).Model;
            }
            catch (Exception ex)
            {
                WriteError(ex.Message, 20);
                return false;
            }
            return true;
        }
        public static void ReleaseCreo()
        {
            // End is called only when the connection still reports that it is running. _session is
            // not cleared.
            _model = null;
            if (_asyncConnection != null)
                if (_asyncConnection.IsRunning())
                    _asyncConnection.End();
            _asyncConnection = null;

        }
    }
}
