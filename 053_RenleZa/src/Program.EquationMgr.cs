using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using SolidWorks.Interop.sldworks;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace RenleZa {
    internal sealed partial class Program {

        /// <summary>
        /// Sets each global variable record of in.dat (GV_PARAM_ID) as the value of its equation, found
        /// through the map that BuildEqGlobalVarIndexMap made.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        private static bool UpdateModelByEquationMgr(ref EquationMgr swEquationMgr, long fileno_log, ref List<string> records)
        {
            if (swEquationMgr == null)
            {
                return true;
            }

            string variable = "";
            string varVal = "";
            try
            {
                foreach (var fileText in records)
                {
                    if (fileText.IndexOf(GV_PARAM_ID) == -1)
                    {
                        continue;
                    }

                    string TextLine = com_split(fileText);
                    if (TextLine == null | Operators.CompareString(Strings.Trim(TextLine), "", false) == 0)
                    {
                        continue;
                    }

                    value_split(TextLine, ref variable, ref varVal);
                    swEquationMgr.set_Equation(eqGlobalVarIndexMap[variable], "\"" + variable + "\" = " + varVal);
                }

                swEquationMgr.EvaluateAll();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                FileSystem.PrintLine((int)fileno_log, (object)("Stack: " + ex.StackTrace));
                FileSystem.PrintLine((int)fileno_log, (object)("Message: " + ex.ToString()));
                write_status("20", true);
                exitSW(3);
                ProjectData.ClearProjectError();
                return false;
            }

            return true;
        }
    }
}
