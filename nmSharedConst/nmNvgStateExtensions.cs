// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public static class nmNvgStateExtensions
    {
        public static bool IsSingleCall(this nmNvgState state)
        {
            return state == nmNvgState.nvgCalc_Graph
                || state == nmNvgState.nvgStatus_Calc || state == nmNvgState.nvgSingleCalc || state == nmNvgState.nvgSingleCalc_PointProp;
        }

        public static bool IsParametric(this nmNvgState state)
        {
            return state == nmNvgState.nvgPS || state == nmNvgState.nvgStatus_Parametric || state == nmNvgState.nvgCalc_PointProp;
        }

        public static bool IsTask(this nmNvgState state)
        {
            return state == nmNvgState.nvgTask || state == nmNvgState.nvgTaskDetail || state == nmNvgState.nvgTaskParams
                || state == nmNvgState.nvgTaskProtocol || state == nmNvgState.nvgStatus_Task
                || state == nmNvgState.nvgOptimTask || state == nmNvgState.nvgOptimTaskResult;
        }

        public static bool IsAnyStatus(this nmNvgState state)
        {
            return state == nmNvgState.nvgStatus_Calc || state == nmNvgState.nvgStatus_Parametric || state == nmNvgState.nvgStatus_Task;
        }
    }
}
