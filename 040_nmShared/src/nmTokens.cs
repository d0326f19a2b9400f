/*
 * Splits a string on delimiter chars in two forms. nmTokens is a plain enumerable over the split
 * pieces, with empty pieces kept. iosoTokenList keeps only the non-empty pieces, each with its
 * character offset in the source.
 */
using System;
using System.Collections.Generic;

namespace nmShared
{
    public class nmTokens : System.Collections.IEnumerable
    {
        /// <summary>
        /// Split without options keeps empty entries, so "a,,b" yields three elements, the middle
        /// one empty.
        /// </summary>
        private string[] elements;
        public nmTokens(string source, char[] delimiters)
        {
            // Parse the string into tokens:
            elements = source.Split(delimiters);
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return new TokenEnumerator(this);
        }
        private class TokenEnumerator : System.Collections.IEnumerator
        {
            /// <summary>
            /// Starts before the first element, so Current is valid only after MoveNext has
            /// returned true.
            /// </summary>
            private int position = -1;
            private nmTokens t;

            public TokenEnumerator(nmTokens t)
            {
                this.t = t;
            }

            public bool MoveNext()
            {
                // Advances only while a next element exists. Because Split always returns at least
                // one element, the first MoveNext always succeeds.
                if (position < t.elements.Length - 1)
                {
                    position++;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            public void Reset()
            {
                position = -1;
            }
            public object Current
            {
                get
                {
                    return t.elements[position];
                }
            }
        }
    }


    public class iosoToken
    {
        public string Value;
        /// <summary>
        /// -1 marks a token not taken from a split.
        /// </summary>
        public int Index = -1;

        public iosoToken()
        { }

        public iosoToken(string value, int index)
            : this()
        {
            this.Value = value;
            this.Index = index;
        }

        public int Length
        {
            get
            {
                if (this.Value != null)
                    return this.Value.Length;
                return 0;
            }
        }

        public override string ToString()
        {
            return Value;
        }
    }

    public class iosoTokenList : List<iosoToken>
    {
        public iosoTokenList()
        { }

        public iosoTokenList(string source, char[] delimiters)
            : this()
        {
            Split(source, delimiters);
        }

        public void Split(string source, char[] delimiters)
        {
            // The list is cleared first, so calling Split again replaces its contents, and a null
            // source leaves the list empty.
            Clear();

            if (source == null)
                return;

            string[] tokens = source.Split(delimiters, StringSplitOptions.None);

            // index tracks the start offset of the current piece: a token moves it past itself
            // plus one delimiter, and an empty piece moves it past one delimiter. For example,
            // "a,,bc" on ',' gives "a" at 0 and "bc" at 3.
            int index = 0;
            foreach (string token in tokens)
            {
                if (string.IsNullOrEmpty(token))
                    index++;
                else
                {
                    this.Add(new iosoToken(token, index));
                    index += token.Length + 1;
                }
            }
        }
    }
}
