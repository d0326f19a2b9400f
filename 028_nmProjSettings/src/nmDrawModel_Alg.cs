using System.Drawing;
using nmProjInfo;

namespace nmProjSettings
{
    /// <summary>
    /// The rows of a model block that nmAlgorithmChart tests clicks on: the settings row opens the
    /// model properties, the files row its files.
    /// </summary>
    public static class nmDrawModelElementType
    {
        public const int Property = 1;
        public const int Calc = 2;
    }

    /// <summary>
    /// A model block of the algorithm diagram: the project diagram's block drawn in algorithm
    /// mode, linked through its header connectors.
    /// </summary>
    public class nmDrawModel_Alg : nmDrawModel, IDrawElementAlg
    {
        public nmDrawModel_Alg(nmModelInfo hostModel, Image image)
            : base(hostModel, image, true)
        {
        }

        public bool Selected
        {
            get { return IsSelected; }
            set { if (value) Select(); else ClearSelect(); }
        }

        public Point In_Connector
        {
            get { return Header_In_Connector; }
            set { Header_In_Connector = value; }
        }

        public Point Out_Connector
        {
            get { return Header_Out_Connector; }
            set { Header_Out_Connector = value; }
        }
    }

    /// <summary>The block of a loop model: its output header connector starts the loop line.</summary>
    public class nmDrawLoop : nmDrawModel_Alg
    {
        public nmDrawLoop(nmModelInfo hostModel, Image image)
            : base(hostModel, image)
        {
        }
    }
}
