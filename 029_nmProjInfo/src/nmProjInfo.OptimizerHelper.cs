/*
 * Reads an optimization task from XML into an OptDataIn record and converts between output
 * objective/bound settings and the integer response codes of nmOptIORespType. The parser reads
 * input parameters, then outputs, then algorithm settings, then optional initial points. It writes
 * a readable trace through a task-log delegate and reports bound errors through a main-log
 * delegate. The file also holds a bool display converter, a serializable radar parameter record,
 * and CoorConverter. CoorConverter maps real chart coordinates linearly onto a pixel rectangle,
 * and it narrows that rectangle by measured text sizes when Init, InitDigits,
 * UpdateBoundAfterInitDigits and InitLabels are called in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using System.Xml.Linq;
using iosoLog;
using nmMUI;
using nmOptimizerLib;
using COMNtwrkHlprLibLib;

namespace nmProjInfo
{
    /// <summary>
    /// Shows a bool property as text: the descriptor's display string when the value is true, and
    /// an empty string when it is false.
    /// </summary>
    public class boolTypeConverter : TypeConverter
    {
        /// <summary>
        /// Returning false tells a property grid that this property has no child properties to
        /// expand.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            //true = это значение следует выводить как combo box;
            //false = это значение - строка (текстовое поле);
            return false;
        }

        public override
       object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // The context must supply a BoolDescriptor; any other descriptor type makes this cast
            // throw InvalidCastException, and a null context throws NullReferenceException.
            BoolDescriptor prop = (BoolDescriptor)context.PropertyDescriptor;
            // The shown text comes from the descriptor's own current value, read with a null
            // component; the value and destType arguments are not consulted.
            bool bValue = Convert.ToBoolean(prop.GetValue(null));

            if (bValue) return prop.Display_value;
                return "";
        }
    }

    /// <summary>
    /// Static helpers that build optimizer input from task XML and translate response-type codes in
    /// both directions.
    /// </summary>
    public class nmOptimizerHelper
    {
        /// <summary>
        /// Callers build one log line from pieces: fragments are sent with false, and a final call
        /// with an empty string and true closes the line.
        /// </summary>
        public delegate void AddToTaskLogDelegate(string sStr, bool bAppendNS = true);
        public delegate void AddToMainLogDelegate(string sAddToMainLogMsg, int iResultErrID, string sResultErrStr);


        /// <summary>
        /// Each name begins with a backslash, so concatenating it onto a directory path that lacks
        /// a trailing separator gives a full file path.
        /// </summary>
        public static string sInXMLFileName= "\\in.xml";
        public static string sOutXMLFileName= "\\out.xml";
        public static string sResultXMLFileName= "\\result.xml";
        public static string sTaskHistoryFileName= "\\task_history.bin";
        public static string sParetoHistoryFileName= "\\pareto_history.bin";
        public static string sOptimContinueMainDataFileName= "\\continue.bin";

        /// <summary>
        /// No-op substitutes used when a caller passes null for a logging delegate, so the parser
        /// can log unconditionally.
        /// </summary>
        public static void AddToTaskLogDummy(string sStr, bool bAppendNS = true)
        {
        }
        public static void AddToMainLogDummy(string sAddToMainLogMsg, int iResultErrID, string sResultErrStr)
        {
        }

        /// <summary>
        /// Convenience overload for callers that do not need the independent-input, objective and
        /// constraint counts.
        /// </summary>
        public static OptDataIn OptimizerGetDataInStructFromXML(XDocument taskInXMLForm, AddToTaskLogDelegate TaskLogWork, AddToMainLogDelegate AddToMainLogWork, 
            out bool bErr)
        {
            int iIndependent, iCriter, iOgrn;
            return OptimizerGetDataInStructFromXML(taskInXMLForm, TaskLogWork, AddToMainLogWork, out bErr, out iIndependent, out iCriter, out iOgrn);
        }
        public static OptDataIn OptimizerGetDataInStructFromXML(XDocument taskInXMLForm, AddToTaskLogDelegate TaskLogWork, AddToMainLogDelegate AddToMainLogWork,
            out bool bErr, out int iIndependent, out int iCriter, out int iOgrn)
        {
            // Root is dereferenced by the next overload, so a document without a root element ends
            // in NullReferenceException.
            return OptimizerGetDataInStructFromXML(taskInXMLForm.Root, TaskLogWork, AddToMainLogWork, out bErr, out iIndependent, out iCriter, out iOgrn);
        }

        /// <summary>
        /// Required elements and attributes are read through .Value without checks, so a missing
        /// one throws NullReferenceException, and bad numbers throw FormatException. A lower bound
        /// that is not below its upper bound is handled differently: it logs an error, sets bErr
        /// and returns the partly filled dataIn, so callers must check bErr before using the
        /// result.
        /// </summary>
        public static OptDataIn OptimizerGetDataInStructFromXML(XElement root, AddToTaskLogDelegate TaskLogWork, AddToMainLogDelegate AddToMainLogWork,
            out bool bErr, out int iIndependent, out int iCriter, out int iOgrn)
        {
            bErr = false;
            OptDataIn dataIn =new OptDataIn();
            //Задание функций-заглушек, если не переданы параметры
            AddToTaskLogDelegate TaskLogWork_ =  TaskLogWork != null ? TaskLogWork : AddToTaskLogDummy;
            AddToMainLogDelegate AddToMainLogWork_ =  AddToMainLogWork != null ? AddToMainLogWork : AddToMainLogDummy;

            // The out counters are set before any early return, because C# requires every out
            // parameter to be assigned on each exit path.
            iIndependent = 0;
            iCriter = 0;
            iOgrn = 0;
            // Initial setup arrays of input parameters
            var elementInputParameters = root.Element("ProjectInputParameters").
                Elements("ProjectInputParameter");
            // The count fixes the array sizes, and the loop below fills the arrays in document
            // order, so slot i matches the i-th element and not its index attribute.
            dataIn.iInParamNum = elementInputParameters.Count();
            AnalysisInputDef[] arrAnalysisInputs = new AnalysisInputDef[dataIn.iInParamNum];
            string[] arrAnalysisInputNames = new string[dataIn.iInParamNum];

            TaskLogWork_("Input parameters count: " + dataIn.iInParamNum,true);
            TaskLogWork_("Input parameters list(index/name/type (lowerbound<name<upperbound): ",true);

            // Keyed by the same offset ID as the input, and it only gets entries for independent
            // inputs that carry an enum attribute; a repeated index with enum makes Add throw
            // ArgumentException.
            Dictionary<int, AnalysisInputDefExtended> dicInputExtendedAtributes = 
                new Dictionary<int, AnalysisInputDefExtended>();
            int i=0;
            foreach (var element in elementInputParameters)
            {
                var curAnalysisInputParam = new AnalysisInputDef();
                // IDs are offset by 1000, so index 3 becomes 1003; outputs use 5000 below, so the
                // two ranges stay apart for indices under 4000.
                curAnalysisInputParam.iID = 1000+System.Convert.ToInt32(element.Attribute("index").Value);

                // The comparison is exact and case-sensitive, so any type text other than
                // "Independent", including "independent", makes the input Dependent.
                curAnalysisInputParam.iAnalysisInputType = (element.Attribute("type").Value == "Independent") ? nmOptIOInputType.Independent : nmOptIOInputType.Dependent; 
                arrAnalysisInputNames[i]=element.Attribute("name").Value;

                TaskLogWork_("\t"+ element.Attribute("index").Value,false);
                TaskLogWork_("/" + arrAnalysisInputNames[i],false);
                TaskLogWork_("/" + element.Attribute("type").Value,false);

                if (curAnalysisInputParam.iAnalysisInputType == nmOptIOInputType.Independent)
                {
                    iIndependent++;

                    var enumAttr = element.Attribute("enum");
                    if (enumAttr != null)
                    {
                        AnalysisInputDefExtended newItem = new AnalysisInputDefExtended();
                        newItem.sEnum = element.Attribute("enum").Value;
                        dicInputExtendedAtributes.Add(curAnalysisInputParam.iID, newItem);
                    }

                    // Bounds are required only for independent inputs and are parsed with the
                    // invariant culture, so "0.5" reads the same on any machine locale.
                    curAnalysisInputParam.dLower = Convert.ToDouble(element.Attribute("lowerbound").Value, CultureInfo.InvariantCulture);
                    curAnalysisInputParam.dUpper = Convert.ToDouble(element.Attribute("upperbound").Value, CultureInfo.InvariantCulture);
                    if (curAnalysisInputParam.dLower >= curAnalysisInputParam.dUpper)
                    {
                        AddToMainLogWork_("task.xml content error, see result log... ", (int)nmErrorsMes.nmMathParserUIUpperBorderLessLower, "Parameter " + arrAnalysisInputNames[i] +
                              " " + nmMUISupport.nmMathParserUIUpperBorderLessLower);
                        bErr = true;
                        return dataIn;
                    }

                    TaskLogWork_(" (" + element.Attribute("lowerbound").Value + " < ",false);
                    TaskLogWork_(arrAnalysisInputNames[i] + " < ", false);
                    TaskLogWork_(element.Attribute("upperbound").Value + ")",false);
                }

                // Dependent inputs keep whatever dLower and dUpper a new AnalysisInputDef starts
                // with.
                arrAnalysisInputs[i] = curAnalysisInputParam;
                i++;

                // An empty string with true ends the log line that was assembled from the
                // fragments above.
                TaskLogWork_("", true);
            }

            dataIn.arrAnalysisInputs = arrAnalysisInputs;
            dataIn.arrAnalysisInputNames = arrAnalysisInputNames;
            dataIn.dicInputExtendedAtributes = dicInputExtendedAtributes;

            // Initial setup arrays of output parameters
            var elementOutputParameters = root.Element("ProjectOutputParameters").
                Elements("ProjectOutputParameter");
            dataIn.iOutParamNum = elementOutputParameters.Count();
            AnalysisResponseDef[] arrAnalysisResponses = new AnalysisResponseDef[dataIn.iOutParamNum];
            string[] arrAnalysisResponseNames = new string[dataIn.iOutParamNum];

            TaskLogWork_("Output parameters count: " + dataIn.iOutParamNum, true);
            TaskLogWork_("Output parameters list(index/name/objective/importance (lowerbound<name<upperbound): ", true);

            i = 0;
            foreach (var element in elementOutputParameters)
            {
                var curAnalysisResponseParam = new AnalysisResponseDef();
                // Output IDs use a 5000 offset, so index 2 becomes 5002.
                curAnalysisResponseParam.iID = 5000 + System.Convert.ToInt32(element.Attribute("index").Value);

                arrAnalysisResponseNames[i] = element.Attribute("name").Value;

                var attrObjective = element.Attribute("objective");
                // A missing objective means Uncontrolled, exactly "Maximize" means Maximized, and
                // any other text, "Minimize" included, means Minimized.
                nmOutTaskParamType objective = attrObjective == null ? nmOutTaskParamType.Uncontrolled :
                    attrObjective.Value == "Maximize" ? nmOutTaskParamType.Maximized : nmOutTaskParamType.Minimized;
                // iCriter counts outputs with an objective, and iOgrn below counts outputs with at
                // least one bound attribute.
                if (objective != nmOutTaskParamType.Uncontrolled) iCriter++;
                var attrLowerBd= element.Attribute("lowerbound");
                var attrUpperBd = element.Attribute("upperbound");
                // The limit kind follows only from which bound attributes exist: lower only gives
                // MinLimited, upper only gives MaxLimited, and both give MinMaxLimited.
                nmOutTaskParamLimitType limitType= attrLowerBd == null && attrUpperBd ==null ? nmOutTaskParamLimitType.Unlimited :
                    attrLowerBd != null && attrUpperBd == null ? nmOutTaskParamLimitType.MinLimited :
                    attrLowerBd == null && attrUpperBd != null ? nmOutTaskParamLimitType.MaxLimited : nmOutTaskParamLimitType.MinMaxLimited;
                if (limitType != nmOutTaskParamLimitType.Unlimited) iOgrn++;
                // For example, objective "Maximize" with only an upperbound attribute gives
                // Maximized and MaxLimited, which encodes as nmOptIORespType.MaximizeLowerBd.
                curAnalysisResponseParam.iAnalysisResponseType = nmOptimizerHelper.GetOptOutType(objective, limitType);

                // Importance defaults to 1.0. A missing bound is stored as 0.0, so the response
                // type, not dLower or dUpper, records whether a bound exists.
                curAnalysisResponseParam.dImportance = (element.Attribute("importance") == null) ? 1.0 :
                    Convert.ToDouble(element.Attribute("importance").Value, CultureInfo.InvariantCulture);
                curAnalysisResponseParam.dLower = (attrLowerBd == null) ? 0.0 :
                    Convert.ToDouble(attrLowerBd.Value, CultureInfo.InvariantCulture);
                curAnalysisResponseParam.dUpper = (attrUpperBd == null) ? 0.0 :
                    Convert.ToDouble(attrUpperBd.Value, CultureInfo.InvariantCulture);
                // Ordering is checked only when both bounds exist; a single bound may take any
                // value.
                if (attrLowerBd != null && attrUpperBd !=null &&
                    curAnalysisResponseParam.dLower >= curAnalysisResponseParam.dUpper)
                {
                    // This exit leaves the input arrays on dataIn, but the output arrays are not
                    // yet assigned there.
                    AddToMainLogWork_("task.xml content error, see result log... ", (int)nmErrorsMes.nmMathParserUIUpperBorderLessLower, "Parameter " + arrAnalysisResponseNames[i] +
                          " " + nmMUISupport.nmMathParserUIUpperBorderLessLower);
                    bErr = true;
                    return dataIn;
                }

                TaskLogWork_("\t" + element.Attribute("index").Value, false);
                TaskLogWork_("/" + arrAnalysisResponseNames[i], false);
                TaskLogWork_("/" + (attrObjective==null? "Uncontrolled" : attrObjective.Value), false);
                TaskLogWork_("/" + (element.Attribute("importance") == null ? "1" : element.Attribute("importance").Value), false);

                // Exactly one of these four branches matches, mirroring the limit kind chosen
                // above.
                if (attrLowerBd == null && attrUpperBd == null)
                {
                    TaskLogWork_(" Unlimited", false);
                }

                if (attrLowerBd != null && attrUpperBd == null)
                {
                    TaskLogWork_(" ( " +attrLowerBd.Value + " < " + arrAnalysisResponseNames[i]+ ")", false);
                }

                if (attrLowerBd == null && attrUpperBd != null)
                {
                    TaskLogWork_(" ( " + arrAnalysisResponseNames[i] + " < " + attrUpperBd.Value + ")", false);
                }

                if (attrLowerBd != null && attrUpperBd != null)
                {
                    TaskLogWork_(" ( " + attrLowerBd.Value + " < " + arrAnalysisResponseNames[i] + " < " + attrUpperBd.Value+ ")", false);
                }

                TaskLogWork_("", true);

                arrAnalysisResponses[i] = curAnalysisResponseParam;
                i++;
            }

            dataIn.arrAnalysisResponses = arrAnalysisResponses;
            dataIn.arrAnalysisResponseNames = arrAnalysisResponseNames;

            // No synthetic parameters come from the XML; the code stores an empty array rather
            // than null.
            dataIn.iSyntheticsNum = 0;
            SyntheticDef[] arrSynthetics = new SyntheticDef[0];
            dataIn.arrSynthetics = arrSynthetics;
            dataIn.iExchangeType = 1; // See nmTaskPhysModelExchangeType for details

            // Read optimizer parameters
            var algSettings = root.Element("AlgSettings");

            //MaxTime
            dataIn.iOptCalcMaxTimeDay = System.Convert.ToInt32(algSettings.Element("MaxTime").Attribute("day").Value);
            // Day, hour and minute are kept as separate integers, so "1", "2" and "30" are stored
            // as given, without conversion to a single duration.
            dataIn.iOptCalcMaxTimeHours = System.Convert.ToInt32(algSettings.Element("MaxTime").Attribute("hour").Value);
            dataIn.iOptCalcMaxTimeMin = System.Convert.ToInt32(algSettings.Element("MaxTime").Attribute("min").Value);
            //MaxIter
            dataIn.iMaxIterCount = System.Convert.ToInt32(algSettings.Element("MaxIter").Attribute("count").Value);
            //AccuracyOfSolution
            dataIn.dAccuracy = Convert.ToDouble(algSettings.Element("AccuracyOfSolution").Attribute("value").Value, CultureInfo.InvariantCulture);
            //AccuracyOfConstraintsObjective
            dataIn.dAccuracyConstraintsObservation = Convert.ToDouble(algSettings.Element("AccuracyOfConstraintsObjective").Attribute("value").Value, CultureInfo.InvariantCulture);
            //ParetoCount
            dataIn.iParetoOptPntCount = System.Convert.ToInt32(algSettings.Element("ParetoCount").Attribute("value").Value);
            //CPUCount
            dataIn.iCalcNodeCount = Convert.ToInt32(algSettings.Element("CPUCount").Attribute("value").Value);
            // The node count is capped at 32, so a value of 64 becomes 32; values of 32 or less,
            // zero and negatives included, pass through unchanged.
            if (dataIn.iCalcNodeCount > 32) dataIn.iCalcNodeCount = 32;

            // The log re-reads the raw attribute text, so it shows what the XML says rather than
            // the stored value; a CPUCount of 64 is logged as 64 although 32 is stored.
            TaskLogWork_("Task settings: ",true);
            TaskLogWork_("\tMaximum time, day: " + algSettings.Element("MaxTime").Attribute("day").Value, true);
            TaskLogWork_("\tMaximum time, hour: " + algSettings.Element("MaxTime").Attribute("hour").Value, true);
            TaskLogWork_("\tMaximum time, min: " + algSettings.Element("MaxTime").Attribute("min").Value, true);
            TaskLogWork_("\tMaximum iteration:" + algSettings.Element("MaxIter").Attribute("count").Value, true);
            TaskLogWork_("\tAccuracy of solution: " + algSettings.Element("AccuracyOfSolution").Attribute("value").Value, true);
            TaskLogWork_("\tAccuracy of constraints objective: " + algSettings.Element("AccuracyOfConstraintsObjective").Attribute("value").Value, true);
            TaskLogWork_("\tPareto count: " + algSettings.Element("ParetoCount").Attribute("value").Value, true);
            TaskLogWork_("\tCPU count: " + algSettings.Element("CPUCount").Attribute("value").Value, true);

            // Read initial points
            var initPoints = root.Element("InitialPoints");
            // InitialPoints is optional. When it is absent, iInitialPointsCount and
            // arrInitialPoints keep their OptDataIn defaults.
            if (initPoints!=null)
            {
                TaskLogWork_("Initial point List:", true);

                var elementInitPoints = initPoints.Elements("InitialPoint");
                dataIn.iInitialPointsCount = elementInitPoints.Count();
                dataIn.arrInitialPoints = new InitialPoint[dataIn.iInitialPointsCount];

                int j=0;
                foreach (var element in elementInitPoints)
                {
                    var elementInputParameters1 = element.Descendants("InputParameter");
                    var inputParams = elementInputParameters1.Select(inputParameterElement => Convert.ToDouble(inputParameterElement.Attribute("value").Value, CultureInfo.InvariantCulture));

                    var elementOutputParameters1 = element.Element("OutputParameters");
                    double[] outputParams = null;
                    // The presence of an OutputParameters element decides that the point is
                    // already calculated. The values themselves are taken from OutputParameter
                    // descendants anywhere inside the point.
                    if (elementOutputParameters1 != null)
                    {
                        var elementInputOutputParameters = element.Descendants("OutputParameter");
                        outputParams = elementInputOutputParameters.Select(outputParameterElement => Convert.ToDouble(outputParameterElement.Attribute("value").Value, CultureInfo.InvariantCulture)).ToArray(); ;
                    }

                    // A point without output values is marked Planned, and a point with them is
                    // marked Calculated.
                    dataIn.arrInitialPoints[j] = new InitialPoint((outputParams==null)?(int)nmOptInitialPointType.Planned : (int)nmOptInitialPointType.Calculated, inputParams.ToArray(), outputParams, null);

                    TaskLogWork_("\tInitial point " + element.Attribute("index").Value, true);
                    // Aggregate needs at least one element, so a point with no InputParameter
                    // values throws InvalidOperationException here. The numbers are printed with
                    // the current culture, not the invariant one used for parsing.
                    TaskLogWork_("\t\tInput params:\t" + inputParams.Select(elem=>elem.ToString()).Aggregate((first, second) => first + ", " + second), true);
                    TaskLogWork_("\t\tOutput params:\t" + ((outputParams==null)? "calculation need " : string.Join(", ", outputParams.Select(elem => elem.ToString()))), true);

                    j++;
                }
            }
            // Progress counters start at zero, which suits a fresh run built from the XML.
            dataIn.iPlanPointsCount = 0;
            dataIn.iEndedCalcCnt = 0;
            dataIn.iEndedIter= 0;
            return dataIn;
        }

        /// <summary>
        /// Encodes an objective and limit pair as an nmOptIORespType code, checking the pairs one
        /// by one. Lower-only (MinLimited) pairs map to codes named with UpperBd, and upper-only
        /// (MaxLimited) pairs map to codes named with LowerBd. Any pair not matched returns -1.
        /// </summary>
        public static int GetOptOutType(nmOutTaskParamType type, nmOutTaskParamLimitType LimitType)
        {
            if (type == nmOutTaskParamType.Uncontrolled && LimitType == nmOutTaskParamLimitType.Unlimited) return nmOptIORespType.Unocontrolled;
            if (type == nmOutTaskParamType.Minimized && LimitType == nmOutTaskParamLimitType.Unlimited) return nmOptIORespType.Minimize;
            if (type == nmOutTaskParamType.Maximized && LimitType == nmOutTaskParamLimitType.Unlimited) return nmOptIORespType.Maximize;

            if (type == nmOutTaskParamType.Minimized && LimitType == nmOutTaskParamLimitType.MinLimited) return nmOptIORespType.MinimizeUpperBd;
            if (type == nmOutTaskParamType.Maximized && LimitType == nmOutTaskParamLimitType.MinLimited) return nmOptIORespType.MaximizeUpperBd;

            if (type == nmOutTaskParamType.Minimized && LimitType == nmOutTaskParamLimitType.MaxLimited) return nmOptIORespType.MinimizeLowerBd;
            if (type == nmOutTaskParamType.Maximized && LimitType == nmOutTaskParamLimitType.MaxLimited) return nmOptIORespType.MaximizeLowerBd;

            if (type == nmOutTaskParamType.Minimized && LimitType == nmOutTaskParamLimitType.MinMaxLimited) return nmOptIORespType.MinimizeLowerUpperBd;
            if (type == nmOutTaskParamType.Maximized && LimitType == nmOutTaskParamLimitType.MinMaxLimited) return nmOptIORespType.MaximizeLowerUpperBd;

            if (type == nmOutTaskParamType.Uncontrolled && LimitType == nmOutTaskParamLimitType.MinLimited) return nmOptIORespType.UpperBd;
            if (type == nmOutTaskParamType.Uncontrolled && LimitType == nmOutTaskParamLimitType.MaxLimited) return nmOptIORespType.LowerBd;
            if (type == nmOutTaskParamType.Uncontrolled && LimitType == nmOutTaskParamLimitType.MinMaxLimited) return nmOptIORespType.LowerUpperBd;

            return -1;
        }

        /// <summary>
        /// Reverses the encoder above, so a round trip restores both values: Maximized with
        /// MinLimited gives MaximizeUpperBd, which gives back Maximized with MinLimited.
        /// </summary>
        public static void GetOptOutType(int iOptIORespType, out nmOutTaskParamType type, out nmOutTaskParamLimitType LimitType)
        {
            // These defaults satisfy the out-parameter rule and are the answer for
            // nmOptIORespType.Unocontrolled and for any unknown code, since neither has a branch
            // below.
            type = nmOutTaskParamType.Uncontrolled;
            LimitType = nmOutTaskParamLimitType.Unlimited;

            if (iOptIORespType == nmOptIORespType.Minimize)
            {
                type = nmOutTaskParamType.Minimized;
                LimitType = nmOutTaskParamLimitType.Unlimited;
                return;
            }
            if (iOptIORespType == nmOptIORespType.Maximize)
            {
                type = nmOutTaskParamType.Maximized;
                LimitType = nmOutTaskParamLimitType.Unlimited;
                return;
            }
            if (iOptIORespType == nmOptIORespType.MinimizeUpperBd)
            {
                type = nmOutTaskParamType.Minimized;
                LimitType = nmOutTaskParamLimitType.MinLimited;
                return;
            }
            if (iOptIORespType == nmOptIORespType.MaximizeUpperBd)
            {
                type = nmOutTaskParamType.Maximized;
                LimitType = nmOutTaskParamLimitType.MinLimited;
                return;
            }
            if (iOptIORespType == nmOptIORespType.MinimizeLowerBd)
            {
                type = nmOutTaskParamType.Minimized;
                LimitType = nmOutTaskParamLimitType.MaxLimited;
                return;
            }
            if (iOptIORespType == nmOptIORespType.MaximizeLowerBd)
            {
                type = nmOutTaskParamType.Maximized;
                LimitType = nmOutTaskParamLimitType.MaxLimited;
                return;
            }
            if (iOptIORespType == nmOptIORespType.MinimizeLowerUpperBd)
            {
                type = nmOutTaskParamType.Minimized;
                LimitType = nmOutTaskParamLimitType.MinMaxLimited;
                return;
            }
            if (iOptIORespType == nmOptIORespType.MaximizeLowerUpperBd)
            {
                type = nmOutTaskParamType.Maximized;
                LimitType = nmOutTaskParamLimitType.MinMaxLimited;
                return;
            }
            if (iOptIORespType == nmOptIORespType.UpperBd)
            {
                type = nmOutTaskParamType.Uncontrolled;
                LimitType = nmOutTaskParamLimitType.MinLimited;
                return;
            }
            if (iOptIORespType == nmOptIORespType.LowerBd)
            {
                type = nmOutTaskParamType.Uncontrolled;
                LimitType = nmOutTaskParamLimitType.MaxLimited;
                return;
            }
            if (iOptIORespType == nmOptIORespType.LowerUpperBd)
            {
                type = nmOutTaskParamType.Uncontrolled;
                LimitType = nmOutTaskParamLimitType.MinMaxLimited;
                return;
            }
        }

    }

    /// <summary>
    /// The debugger shows each value as its name and requirement instead of the struct type name.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Name = {Name}, req = {dRequirement}")]

    public struct RadarParam
    {
        public override string ToString()
        {
            // String.Format prints a null requirement as an empty string.
            return String.Format("Name = {0}, Requirement = {1}", Name, dRequirement);
        }

        public string Name;
        public Int32 index;
        public bool bUsed;
        /// <summary>
        /// Typed as Object, so the requirement can hold a value of any type.
        /// </summary>
        public Object dRequirement;
        public bool bInverseRelation;
    }

    /// <summary>
    /// Класс - конвертер координат из реальных координат
    /// в пиксели окна. Можно оперировать как с одной точкой,
    /// так и с линией, имея только координаты начала и конца.
    /// </summary>
    [Serializable]
    public class CoorConverter
    {
        /// <summary>
        /// The measured sizes start empty, because InitDigits only ever enlarges them to the
        /// largest text measured.
        /// </summary>
        public CoorConverter()
        {
            _szDigitLeftSize = SizeF.Empty;
            _szDigitBottomSize = SizeF.Empty;
        }

        /// <summary>
        /// Инициализация границ в пикселах
        /// </summary>
        public void Init(Rectangle rect)
        {
            // The edges are stored as absolute coordinates: a rectangle at (10, 20) with size
            // 100×50 gives x1=10, x2=110, y1=20 and y2=70.
            x1 = rect.X;
            y1 = rect.Y;
            x2 = rect.X + rect.Width;
            y2 = rect.Y + rect.Height;
        }

        public double x1, y1, x2, y2; // установленные границы в пикселах окна

        public double fMinX, fMinY, fMaxX, fMaxY; // границы в реальных координатах

        /// <summary>
        /// Задание максимального разброса геометрического пространства по X и Y
        /// </summary>
        public void InitMinMaxVals(double fpMinX, double fpMinY, double fpMaxX, double fpMaxY)
        {
            // The ranges are not checked; when a minimum equals its maximum, ConvertCoor
            // substitutes a span of 1 to avoid dividing by zero.
            fMinX = fpMinX;
            fMinY = fpMinY;
            fMaxX = fpMaxX;
            fMaxY = fpMaxY;
        }

        /// <summary>
        /// Counts significant digits after the decimal point by repeatedly multiplying the fraction
        /// by ten and dropping the integer part. For 12.345 the fraction goes 0.345, 0.45, 0.5, 0
        /// and returns 3. Trailing zeros are not counted, so 1.50m gives 1. The loop ends because
        /// decimal fractions are exact. An integer part beyond the range of long throws
        /// OverflowException at the cast.
        /// </summary>
        public static int GetDecimalPlaces(decimal n)
        {
            // make sure it is positive.
            n = Math.Abs(n);

            //remove the integer part of the number.
            n -= (long)n;

            var decimalPlaces = 0;
            while (n > 0)
            {
                // Shift the decimal separator
                decimalPlaces++;
                n *= 10;

                //Remove the integer part of the number
                n -= (long)n;
            }

            return decimalPlaces;
        }

        /// <summary>
        /// Call this once for each tick label, before UpdateBoundAfterInitDigits; each call keeps
        /// the widest and tallest text seen for that axis. Both axes are measured as horizontal
        /// text.
        /// </summary>
        public void InitDigits(Graphics g, string sDigitText, Font DigitFont, bool bIsLeftDigits)
        {
            if (bIsLeftDigits)
            {
                SizeF fp = MeasureString(g, sDigitText, DigitFont, false);
                if (_szDigitLeftSize.Width < fp.Width) _szDigitLeftSize.Width = fp.Width;
                if (_szDigitLeftSize.Height < fp.Height) _szDigitLeftSize.Height = fp.Height;
            }
            else
            {
                   
                SizeF fp = MeasureString(g, sDigitText, DigitFont, false);
                if (_szDigitBottomSize.Width < fp.Width) _szDigitBottomSize.Width = fp.Width;
                if (_szDigitBottomSize.Height < fp.Height) _szDigitBottomSize.Height = fp.Height;
            }
        }

        /// <summary>
        /// These fields are excluded from serialization, so after deserialization they come back as
        /// empty sizes and false.
        /// </summary>
        [NonSerialized]
        public SizeF _szDigitLeftSize;
        [NonSerialized]
        public SizeF _szDigitBottomSize;
 
        /// <summary>
        /// Acts only when _bIsFilterHist is set, and then insets both x edges by the widest left
        /// digit. If twice that width exceeds the span, both edges move to the middle: x1=0, x2=100
        /// and width 60 give x1=x2=50. A width of 30.7 is truncated to 30, giving x1=30 and x2=70.
        /// </summary>
        public void UpdateBoundAfterInitDigits()
        {
            if (_bIsFilterHist)
            {
                if ((_szDigitLeftSize.Width * 2) > x2 - x1)
                {
                    double fn = (x2 - x1) / 2;
                    x1 = x1 + fn;
                    x2 = x2 - fn;
                }
                else
                {
                    x1 = x1 + (int) _szDigitLeftSize.Width; x2 = x2 - (int) _szDigitLeftSize.Width;
                }
            }
         }

        /// <summary>
        /// Each call narrows the area again, so call it once per axis label, after Init and the
        /// digit setup. A left label is measured vertically: x1 grows by its width and x2 shrinks
        /// by twice the width. The cast binds before the multiplication, so a width of 15.8 moves
        /// x2 by 30. A bottom label moves the top edge y1 down by its height.
        /// </summary>
        public void InitLabels(Graphics g, string sLabelText, Font labelFont, bool bIsLeftLabel)
        {
            if (bIsLeftLabel)
            {
                SizeF szLeft = MeasureString(g, sLabelText, labelFont, true);
                x1 = x1 + (int)szLeft.Width;
                x2 = x2 - (int)szLeft.Width * 2;
            }
            else
            {
                SizeF szBtm = MeasureString(g, sLabelText, labelFont, false);
                y1 = y1 + (int)szBtm.Height;
            }
        }

        //a1, b1 - значения границы диапазонов
        //a2, b2 - ограничения в пикселах, x - преобразуемая координата
        //далее x -должен находится в диапазоне a2...b2
        public double ConvertCoor(double a1, double b1, double a2, double b2, double ax)
        {
            // A linear map from [a1, b1] onto [a2, b2] that uses absolute span lengths. With a1=0,
            // b1=10, a2=100, b2=300 and ax=2.5, the result is 100 + 200·0.25 = 150. Values outside
            // the source range extrapolate. Since fMinY maps to y1, the top edge set by Init,
            // larger real Y values land lower in the window.
            double A1 = Math.Abs(a1 - b1), A2 = ax - a1, A3 = 0;
            if (A1 == 0) A1 = 1;
            if (A2 == 0) A3 = 0; else A3 = A2 / A1;
            return a2 + Math.Abs(a2 - b2) * A3;
        }

        //Линейное преобразование координат реальных в координаты пискелов окна
        public SizeF GetLabelXY(Graphics g, String sDigitText, Font labelFont, bool bIsLeftDigit, int iPixelLen)
        {
            // The anchor for a left title is the pixel at fMinX at mid-height; for a bottom title
            // it is the horizontal middle at the fMinY line.
            double PixelX1 = 0, PixelY1 = 0;
            if (bIsLeftDigit)
            {
                PixelX1 = Real2WinX(fMinX);
                PixelY1 = Real2WinY(fMinY + (fMaxY - fMinY) / 2);
            }
            else
            {
                PixelX1 = Real2WinX(fMinX + (fMaxX - fMinX) / 2);
                PixelY1 = Real2WinY(fMinY);
            }
            if (!bIsLeftDigit)
            {
                SizeF szBTM = MeasureString(g, sDigitText, labelFont, false);
                // The bottom title is centred on the anchor and raised by iPixelLen: a
                // 40-pixel-wide text at x=200 starts at x=180.
                PixelX1 -= szBTM.Width / 2;
                PixelY1 -= iPixelLen;
            }
        
            else
            {
                SizeF szBTM = MeasureString(g, sDigitText, labelFont, true);
                // The left title is measured as vertical text, set its own width plus iPixelLen to
                // the left of the axis, and centred vertically on the anchor.
                PixelX1 = PixelX1 - szBTM.Width - iPixelLen;
                PixelY1 -= szBTM.Height / 2;
            }

            return new SizeF((float)PixelX1, (float)PixelY1);
        }

        /// <summary>
        /// Places a tick label next to an already converted pixel point. A bottom label is centred
        /// horizontally with y unchanged, and a left label ends at the point and is shifted down by
        /// half its height.
        /// </summary>
        public SizeF GetDigitalXY(Graphics g, String sDigitText, Font labelFont, double PixelX1, double PixelY1, bool bIsLeftDigit)
        {
            if (!bIsLeftDigit)
            {
                SizeF szBTM = MeasureString(g, sDigitText, labelFont, false);
                PixelX1 -= szBTM.Width/2;
            }
            else
            {
                SizeF szBTM = MeasureString(g, sDigitText, labelFont, false);
                PixelX1 -= szBTM.Width;
                PixelY1 += szBTM.Height / 2;
            }
            return new SizeF((float)PixelX1, (float)PixelY1);
        }

        public SizeF MeasureString(Graphics g, string sText, Font fnt, bool IsVertical)
        {
            // A 10000-unit limit keeps the measured text effectively unwrapped on both the
            // vertical and the horizontal path.
            const int CalcMax = 10000;
            SizeF m_size = new Size(CalcMax, CalcMax);
            if (IsVertical)
            {
                StringFormat fm_format = new StringFormat();
                fm_format.FormatFlags = StringFormatFlags.DirectionVertical;
                // DirectionVertical makes the measured width and height describe the text when it
                // is drawn rotated, as left-axis labels are.
                m_size = g.MeasureString(sText, fnt, CalcMax, fm_format);
            }
            else
            {
                m_size = g.MeasureString(sText, fnt,m_size);
            }
            return m_size;
        }

        //Преобразование реальных координат в координаты окна
        public double Real2WinX(double x) { return ConvertCoor(fMinX, fMaxX, x1, x2, x); }
        //Преобразование реальных координат в координаты окна
        public double Real2WinY(double y) { return ConvertCoor(fMinY, fMaxY, y1, y2, y); }
        //Преобразование координат окна в реальные координаты
        public double WinX2Real(double x) { return ConvertCoor(x1, x2, fMinX, fMaxX, x); }
        //Преобразование координат окна в реальные координаты
        public double WinY2Real(double y) { return ConvertCoor(y1, y2, fMinY, fMaxY, y); }

        public double m_fKMash = 1;
        public bool m_bXLogMash = false;
        public bool m_bYLogMash = false;

        /// <summary>
        /// Вычисление размеров зоны для рисования в пикселах 
        /// с учетом задания трансформации в виде матрицы трансформации.
        /// Точка с координатами (ширина, высота) исходной области
        /// переводится матрицей трансформации, и из полученных данных
        /// получаем ширину и высоту области рисования в пикселах.
        /// </summary>
        /// <param name="mtr">матрица трансформации кобласти рисования в пикселах, из которой
        /// мы хотим получить область рисования в пикселах</param>
        /// <param name="dBaseW">ширина преобразуемой области(область рисования 
        /// нулевого приближения)</param>
        /// <param name="dBaseH">высота преобразуемой области(область рисования 
        /// нулевого приближения)</param>
        /// <returns>SizeF размер рассчитанной области рисования</returns>
        public SizeF GetPixelTransformedDrawArea(Matrix mtr, double dBaseW, double dBaseH)
        {
            // Only the corner point (width, height) is transformed, so any translation in the
            // matrix is added to the result.
            PointF ptSrcDB = new PointF((float)dBaseW, (float)dBaseH);
            PointF[] ptArraryOut = new PointF[] { ptSrcDB };
            mtr.TransformPoints(ptArraryOut);

            // The height is made positive so that a matrix that flips Y still gives a usable size:
            // scale (2, -1) applied to 100×50 gives (200, -50), which becomes 200×50.
            return new SizeF(ptArraryOut[0].X, Math.Abs(ptArraryOut[0].Y));
        }

        /// <summary>
        /// When false, the default, UpdateBoundAfterInitDigits leaves the x edges unchanged.
        /// </summary>
        [NonSerialized]
        public bool _bIsFilterHist;
    }
}
