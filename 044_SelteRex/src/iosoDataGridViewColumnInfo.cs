/*
 * Per-column metadata that is kept in a grid column's Tag, plus an Info extension method that
 * reads it back.
 */
using System.Windows.Forms;

namespace SelteRex
{
    public class iosoDataGridViewColumnInfo
    {
        public int ParamIndex = -1;
        public iosoDataGridViewColumnType ColType;
        public CalraTo.SelteRexModel.Algorithms.Algorithm Algorithm;

        public iosoDataGridViewColumnInfo(iosoDataGridViewColumnType colType, int paramIndex, CalraTo.SelteRexModel.Algorithms.Algorithm algorithm)
        {
            this.ColType = colType;
            this.ParamIndex = paramIndex;
            this.Algorithm = algorithm;
        }
    }

    public static class DataGridViewColumnEx
    {
        /// <summary>
        /// Returns the stored info, or null when Tag is empty. For any other Tag it returns a new
        /// placeholder with type None, index int.MinValue and no algorithm. The placeholder is new
        /// on each call, so changes to it are not kept.
        /// </summary>
        public static iosoDataGridViewColumnInfo Info(this DataGridViewColumn col)
        {
            if (col.Tag is iosoDataGridViewColumnInfo)
            {
                return (iosoDataGridViewColumnInfo)col.Tag;
            }
            if (col.Tag == null)
            {
                return null;
            }
            return new iosoDataGridViewColumnInfo(iosoDataGridViewColumnType.None, int.MinValue, null);
        }
    }
}
