namespace nmProjInfo
{
    public partial class nmProjInfoCls
    {
        /// <summary>
        /// Resets the run settings of the task (run limits, accuracies, Pareto point number, input
        /// synthetic check) to the values of a new task. Used by nmTaskSettingCtl.
        /// </summary>
        public void SetDefaultTaskValues(nmTaskInfo task)
        {
            nmTaskInfo def = new nmTaskInfo();
            task.ExecLimit = def.ExecLimit;
            task.AccuracyOfSolution = def.AccuracyOfSolution;
            task.AccuracyOfConstraintsObjective = def.AccuracyOfConstraintsObjective;
            task.ParetoPointNumber = def.ParetoPointNumber;
            task.CheckInputSyn = def.CheckInputSyn;
        }

        /// <summary>
        /// Puts the copy kept when the selected task went into rework mode back in its place and
        /// drops the copy. Used by nmTaskSettingCtl.
        /// </summary>
        public void PreworkModeTaskRestore()
        {
            nmTaskInfo copy = Tasks.PreReworkModeTaskCopy;
            if (copy != null && Tasks.SelectedExists)
            {
                copy.PreReworkMode = false;
                Tasks[Tasks.Selected] = copy;
            }
            Tasks.PreReworkModeTaskCopy = null;
        }
    }
}
