/*
 * Pairs a protocol point with its source: a default start point, an optimization task's
 * calculation protocol or a parametric study's protocol. The static factories either take the last
 * entry of a task's or study's protocol or build a default point filled with the project's
 * parameter defaults, and they store the result of the point's CreateCopy rather than the
 * protocol's own entry. GetDefinition later looks up SrcID in the project to describe that source
 * as display text.
 */
using nmMUI;
using nmProjInfo;
using System;
using System.Linq;

namespace nmProjInfo
{
    public partial class iosoProjectDataPoint
    {
        /// <summary>
        /// Aliases share numeric values, so a value set under one module's name compares equal to
        /// the same value under another module's name.
        /// </summary>
        public enum SrcTypes
        {
            Unknown = 0,
            Default = 1,
            Optimization = 2,
            Parametric = 3,
            NotSelected = Unknown, // The same values under the names that nmProjSettings uses.
            _isParamStudyGrid_ = Parametric, // The names that nmParamStudies uses.
            Undefined = Unknown, Task = Optimization, ParamStudy = Parametric // The names that nmMain uses.
        };

        public nmProtocolPoint Protocol = null;
        public SrcTypes SrcType = SrcTypes.Unknown;
        public uint SrcID = 0U;
        public int CallIndex = -1; //Only for SrcTypes.Optimisation and SrcTypes.Parametic

        /// <summary>
        /// Создает пустой объект с типом SrcTypes.Unknown
        /// </summary>
        public iosoProjectDataPoint()
        {
        }

        public iosoProjectDataPoint(iosoProjectDataPoint.SrcTypes srcType, uint srcID, int callIndex, nmProtocolPoint protocol)
        {
            SrcType = srcType;
            CallIndex = callIndex;
            SrcID = srcID;
            Protocol = protocol;
        }
    
        public iosoProjectDataPoint CreateCopy()
        {
            // A null Protocol stays null in the copy; a non-null one is passed through its
            // CreateCopy.
            return new iosoProjectDataPoint(SrcType, SrcID, CallIndex, Protocol == null ? null : Protocol.CreateCopy());
        }
        
        public string GetDefinition(nmProjInfoCls projInfo)
        {
            if (projInfo == null)
                return "";

            // The lookup runs once for every source type but is only read by the Optimization and
            // Parametric branches.
            var obj = projInfo.ElemFromID(SrcID);

            switch (SrcType)
            {
                case SrcTypes.Default:
                    return nmMUISupport.iosoProjectDataPointDefinition_Default;
                case SrcTypes.Optimization:
                    // If SrcID resolves to nothing or to an element that is not an nmTaskInfo, the
                    // text shows "ERROR" in place of a name.
                    return string.Format(nmMUISupport.iosoProjectDataPointDefinition_Optimization, CallIndex, obj != null && obj is nmTaskInfo ? ((nmTaskInfo)obj).Name : "ERROR");
                case SrcTypes.Parametric:
                    return string.Format(nmMUISupport.iosoProjectDataPointDefinition_Parametric, CallIndex, obj != null && obj is nmParametricTask ? obj.ToString() : "ERROR");
                default:
                    // Unknown and any value outside the named cases end up here, still showing
                    // CallIndex, which is -1 unless set.
                    return string.Format(nmMUISupport.iosoProjectDataPointDefinition_Unknown, CallIndex);
            }
        }

        /// <summary>
        /// Генерация начальной точки, для того, чтобы корректно работали все формы
        /// </summary>
        /// <returns></returns>
        public static iosoProjectDataPoint GenerateDefaultDataPoint(nmProjInfoCls projInfo)
        {
            if (projInfo == null)
                return new iosoProjectDataPoint();

            // Only one point is requested, so index 0 is the sole result.
            nmProtocolPoint startP = projInfo.GenerateProtocolPoints(1, true, projInfo.SharedSynchronizedTask)[0];

            // An incorrect generated point yields an empty Unknown object rather than null.
            if (!startP.IsCorrectPoint())
                return new iosoProjectDataPoint();
            else
            {
                nmFileParamInfoCln inParams =
                    nmProjInfoHelper.GetParams(projInfo, true, false, false, false, null, false);
                nmFileParamInfoCln outParams =
                    nmProjInfoHelper.GetParams(projInfo, false, false, true, false, null, false);

                // Values are matched by position: the i-th parameter's default fills the i-th
                // slot.
                for (int i = 0; i < startP.InParams.Length; i++)
                    startP.InParams[i] = inParams[i].defaultValue;

                for (int i = 0; i < startP.OutParams.Length; i++)
                    startP.OutParams[i] = outParams[i].defaultValue;

                // Default points carry SrcID 0 and CallIndex -1, since they refer to no task or
                // study.
                return new iosoProjectDataPoint(SrcTypes.Default, 0, -1, startP);
            }
        }

        public static iosoProjectDataPoint LastProtocolDataPoint(nmParametricTask study, bool onlyFullyCalculated = true,
            bool updateFullCalcState = true)
        {
            nmProtocolPointCln protocol = study.ParamStudioProtocol;
            // With onlyFullyCalculated false the last point is taken even if incomplete; either
            // way -1 means no point.
            int pointIndex = onlyFullyCalculated
                ? protocol.LastFullyPointIndex(updateFullCalcState)
                : protocol.Count - 1;

            if (pointIndex < 0)
                return null;

            // CallIndex is one-based here: a point at index 4 is stored with CallIndex 5.
            return new iosoProjectDataPoint(SrcTypes.Parametric, study.ID, pointIndex + 1, protocol[pointIndex].CreateCopy());
        }

        public static iosoProjectDataPoint LastProtocolDataPoint(nmTaskInfo task)
        {
            nmCalcProtocolPointCln protocol = task.CalcProtocol;

            if (protocol.Count <= 0)
                return null;
            // Unlike the parametric overload, CallIndex is taken from the stored point itself, not
            // from its position.
            nmCalcProtocolPoint protPoint = protocol[protocol.Count - 1];
            return new iosoProjectDataPoint(SrcTypes.Optimization, task.ID, protPoint.CallIndex, protPoint.Protocol.CreateCopy());
        }

    }
}
