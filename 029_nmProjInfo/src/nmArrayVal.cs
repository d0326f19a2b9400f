// nmArrayVal: the value of an array parameter of a model file: its rows, each a row of column values
// (as read from the file text). Its callers: the file readers, the temporary parameter set, the
// safe-file hash, the array copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace nmProjInfo
{
    [Serializable]
    public class nmArrayVal : IEnumerable<object[]>
    {
        private List<object[]> _rows = new List<object[]>();

        public nmArrayVal() { }

        public nmArrayVal(List<object[]> rows)
        {
            foreach (object[] row in rows)
                _rows.Add((object[])row.Clone());
        }

        /// <summary>
        /// Reads the array from the text at startLineCharIndex (nmShared.nmArrayInfoParser); a negative
        /// fixedRows reads every row of the table.
        /// </summary>
        public nmArrayVal(string text, int startLineCharIndex, out char usedDelimiter, out char usedDecimalSeparator,
            char[] delimiters, bool multiDelimiters, int fixedRows, int startCol, int countCol)
            : this(nmShared.nmArrayInfoParser.ParseArray(text, startLineCharIndex, out usedDelimiter, out usedDecimalSeparator,
                delimiters, multiDelimiters, fixedRows < 0 ? int.MaxValue : fixedRows, startCol, countCol))
        {
        }

        public int RowCount { get { return _rows.Count; } }

        public object[] this[int row] { get { return _rows[row]; } }

        public List<object[]> ToList()
        {
            return new List<object[]>(_rows);
        }

        public nmArrayVal CreateCopy()
        {
            return new nmArrayVal(_rows);
        }

        /// <summary>
        /// A hash of the values (equal contents give equal hashes), for the comparison of safe files.
        /// </summary>
        public int GetContentHash()
        {
            unchecked
            {
                int hash = 17;
                foreach (object[] row in _rows)
                {
                    hash = hash * 31 + row.Length;
                    foreach (object v in row)
                        hash = hash * 31 + (v == null ? 0 : Convert.ToString(v, CultureInfo.InvariantCulture).GetHashCode());
                }
                return hash;
            }
        }

        public IEnumerator<object[]> GetEnumerator() { return _rows.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return _rows.GetEnumerator(); }
    }
}
