using System;
using System.Linq;
using nmMUI;

namespace nmProjInfo
{
    /// <summary>
    /// Commonly used point in iosoProject. for example it is the default init point.
    /// </summary>
    public partial class iosoProjectDataPoint
    {
#if false // repeat of iosoProjectDataPoint.cs
        /// <summary>
        /// Type of source that created this point.
        /// </summary>
        public enum SrcTypes
        {
            /// <summary>
            /// Unknown
            /// </summary>
            Unknown,

            /// <summary>
            /// Created using defaults from nmFileParamInfo
            /// </summary>
            Default,

            /// <summary>
            /// Created from optimization( for example current reference point). it may be task reference point or not.
            /// </summary>
            Optimization,

            /// <summary>
            /// Created from parametric study task.
            /// </summary>
            Parametric,
        }
        /// <summary>
        /// Protocol of point
        /// </summary>
        public nmProtocolPoint Protocol;
        /// <summary>
        /// Source type.
        /// </summary>
        public SrcTypes SrcType;
        /// <summary>
        /// Source ID. for Optimization it will be task ID, for parametric it will be parametrick task ID.
        /// </summary>
        public uint SrcID;

        /// <summary>
        /// Call index.
        /// </summary>
        public int CallIndex = -1;

        /// <summary>
        /// Default constructor
        /// </summary>
        public iosoProjectDataPoint()
        {

        }

        /// <summary>
        /// Create a new instance and set all members.
        /// </summary>
        /// <param name="srcType"></param>
        /// <param name="srcID"></param>
        /// <param name="callIndex"></param>
        /// <param name="protocol"></param>
        public iosoProjectDataPoint(SrcTypes srcType, uint srcID, int callIndex, nmProtocolPoint protocol)
        {
            SrcType = srcType;
            SrcID = srcID;
            CallIndex = callIndex;
            Protocol = protocol;
        }

        /// <summary>
        /// Create copy of current object.
        /// </summary>
        /// <returns></returns>
        public iosoProjectDataPoint CreateCopy()
        {
            // The protocol is deep-copied when present; a null protocol stays null.
            return new iosoProjectDataPoint(SrcType, SrcID, CallIndex, Protocol != null ? Protocol.CreateCopy() : null);
        }

        /// <summary>
        /// Returns text definition of souce of point.
        /// </summary>
        /// <param name="projInfo"></param>
        /// <returns></returns>
        public string GetDefinition(nmProjInfoCls projInfo)
        {
            // With no project there is nothing to resolve the source against, so an empty string
            // is returned.
            if (projInfo == null)
            {
                // Returns an empty string.
                return "";
            }

            //Get source
            object src = projInfo.ElemFromID(SrcID);

            // src is looked up before the switch, but the Default and Unknown cases do not use it.
            switch (SrcType)
            {
                // A default point has no source, so its text ignores SrcID and CallIndex.
                case SrcTypes.Default:
                    // Returns the fixed text for a default point.
                    return nmMUISupport.iosoProjectDataPointDefinition_Default;
                // Uses "ERROR" as the name when the ID does not resolve to a task.
                case SrcTypes.Optimization:
                    // The format string gets CallIndex as {0} and the task name as {1}.
                    return String.Format(nmMUISupport.iosoProjectDataPointDefinition_Optimization, CallIndex, src != null && src is nmTaskInfo ? ((nmTaskInfo)src).Name : "ERROR");
                // "ERROR" is used when the ID does not resolve to a parametric task.
                case SrcTypes.Parametric:
                    // For a parametric source, {1} is the task's ToString() rather than a name.
                    return String.Format(nmMUISupport.iosoProjectDataPointDefinition_Parametric, CallIndex, src != null && src is nmParametricTask ? ((nmParametricTask)src).ToString() : "ERROR");
                // Covers Unknown and any value outside the enum.
                default:
                    // Only CallIndex is shown here.
                    return String.Format(nmMUISupport.iosoProjectDataPointDefinition_Unknown, CallIndex);
            }
        }
#endif

        /// <summary>
        /// Generate default point for current project instance.
        /// </summary>
        /// <returns></returns>
        public static iosoProjectDataPoint GenerateDefaultCurrentPoint(nmProjInfoCls projInfo)
        {
            // With no project, this returns an empty point: SrcType Unknown, Protocol null and
            // CallIndex -1.
            if (projInfo == null)
            {
                // Returns an empty point.
                return new iosoProjectDataPoint();
            }

            //Create a point
            nmProtocolPoint protocol = projInfo.GenerateProtocolPoints(1, false, null)[0];

            // If the generated point is not usable, an empty point is returned instead of a partly
            // filled one.
            if (!protocol.IsCorrectPoint())
            {
                // Returns an empty point.
                return new iosoProjectDataPoint();
            }

            //Fill input and output parameters with defaults
            nmFileParamInfoCln inParams = nmProjInfoHelper.GetParams(projInfo, true, false, false, false, null, false);
            // The input and output parameters must come back in the same order and number as
            // protocol.InParams and OutParams, because they are matched by index.
            nmFileParamInfoCln outParams = nmProjInfoHelper.GetParams(projInfo, false, false, true, false, null, false);

            // Each input value is taken from the parameter at the same index. inParams must have
            // at least as many entries as InParams.
            for (int i = 0; i < protocol.InParams.Length; i++)
            {
                // Sets the input to the parameter's default value.
                protocol.InParams[i] = inParams[i].defaultValue;
            }

            // Output values are filled from the defaults in the same way.
            for (int i = 0; i < protocol.OutParams.Length; i++)
            {
                // Sets the output to the parameter's default value.
                protocol.OutParams[i] = outParams[i].defaultValue;
            }

            //Return created object
            return new iosoProjectDataPoint(SrcTypes.Default, 0, -1, protocol);
        }
    }
}
