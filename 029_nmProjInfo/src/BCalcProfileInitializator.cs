/*
 * Applies values from a profile's flat string dictionary back onto an optimization task.
 * GetTaskByProfileName finds the task whose "prf_task_{ID}" id matches a profile name.
 * SetupTaskInputParams then reads keys made from each parameter's string ID plus suffixes such as
 * "::min" or "::bound_max", the same keys DESCGenerator.BuildXml declares for that profile. A key
 * missing from the dictionary leaves the matching task field unchanged.
 */
using System.Collections.Generic;

namespace nmProjInfo
{
    public class BCalcProfileInitializator
    {
        /// <summary>
        /// Linear search with exact, case-sensitive comparison. Returns null when Tasks is empty or
        /// nothing matches, for example for "prf_sс" or any "prf_doe_" profile.
        /// </summary>
        public static nmTaskInfo GetTaskByProfileName(nmProjInfoCls proj_info, string profile_name)
        {
            foreach (nmTaskInfo task in proj_info.Tasks)
            {
                var opt_desc = $"prf_task_{task.ID}";
                if (string.Equals(profile_name, opt_desc))
                {
                    return task;
                }
            }

            return null;
        }

        public static void SetupTaskInputParams(nmProjInfoCls proj_info, nmTaskInfo task, Dictionary<string, string> input_values)
        {
            string val = "";
            // The time arrives as the text BuildXml wrote from ExecLimit.AsTimeSpan, and
            // TrySetTimeFromString does the parsing.
            if (input_values.TryGetValue("optim::max_time", out val))
            {
                task.ExecLimit.TrySetTimeFromString(val);
            }

            if (input_values.TryGetValue("optim::max_iter", out val))
            {
                task.ExecLimit.Iterations = (int)(System.Convert.ToDouble(val));
            }

            foreach (nmInTaskParamInfo task_par in task.InParams)
            {
                nmFileParamInfo par = proj_info.IdToFileParam(task_par.RefID);
                var param_id = proj_info.GetStringID(task_par);
                // Variable parameters take their search bounds from "<id>::min" and "<id>::max".
                // Any other parameter type takes the raw value under its bare id as its formula.
                if (task_par.Type == nmInTaskParamType.VariableParam)
                {
                    if (input_values.TryGetValue(param_id + "::min", out val))
                    {
                        task_par.LimitBottom = System.Convert.ToDouble(val);
                    }

                    if (input_values.TryGetValue(param_id + "::max", out val))
                    {
                        task_par.LimitTop = System.Convert.ToDouble(val);
                    }
                }
                else
                {
                    if (input_values.TryGetValue(param_id, out val))
                    {
                        task_par.Formula = val;
                    }
                }
            }

            foreach (nmOutTaskParamInfo par in task.OutParams)
            {
                nmFileParamInfo task_par = proj_info.IdToFileParam(par.RefID);

                var param_id = proj_info.GetStringID(par);

                // Only the sides the limit type enables are read: MinLimited reads only bound_min,
                // MaxLimited reads only bound_max, and MinMaxLimited reads both.
                if (par.LimitType != nmOutTaskParamLimitType.NoneLimits)
                {
                    if (par.LimitType == nmOutTaskParamLimitType.MinLimited || par.LimitType == nmOutTaskParamLimitType.MinMaxLimited)
                    {
                        if (input_values.TryGetValue(param_id + "::bound_min", out val))
                        {
                            par.LimitBottom = System.Convert.ToDouble(val);
                        }
                    }
                    if (par.LimitType == nmOutTaskParamLimitType.MaxLimited || par.LimitType == nmOutTaskParamLimitType.MinMaxLimited)
                    {
                        if (input_values.TryGetValue(param_id + "::bound_max", out val))
                        {
                            par.LimitTop = System.Convert.ToDouble(val);
                        }
                    }
                }
            }
        }

    }
}
