using System;

namespace nmShared
{   /// <summary>
    /// Exception with additional data
    /// </summary>
    public class nmException : Exception
    {
        string m_sCaptionText = "";
        string m_sModelName = "";
        string m_sFileName = "";
        public string ParamName = "";
        public string RefPoint = "";
        public string Recommended = "";

        /// <summary>
        /// Constructor with error message, error code and caption string
        /// </summary>
        /// <param name="iCode">Error code</param>
        /// <param name="sCaptionText">Error caption string</param>
        /// <param name="sMessage">Error message</param>
        public nmException(int iCode, string sCaptionText, string sMessage) 
            : base(sMessage)
        {
            CaptionText = sCaptionText;
            // Code is stored in Exception.HResult, so it shares that field with the standard error
            // code.
            Code = iCode;
        }

        /// <summary>
        /// Constructor with error message, error code and empty caption string
        /// </summary>
        /// <param name="iCode">Error code</param>
        /// <param name="sMessage">Error message</param>
        public nmException(int iCode, string sMessage)
            : base(sMessage)
        {
            Code = iCode;
            CaptionText = "";
        }

		/// <summary>
		/// Constructor with indirect exception
		/// </summary>
		/// <param name="e">Another exception object</param>
		public nmException ( Exception e )
			: base ( e == null ? "" : e.Message )
		{
			// When e is an nmException, all of its fields are copied. For any other type, the cast
			// throws and the empty catch leaves only the message, with Code keeping the base class
			// default. e itself is not kept as InnerException.
			nmException sigEx = null;
			try
			{
				sigEx = ( nmException )e;
				Code = sigEx.Code;
				CaptionText = sigEx.CaptionText;
				ModelName = sigEx.ModelName;
				FileName = sigEx.FileName;
                ParamName = sigEx.ParamName;
                RefPoint = sigEx.RefPoint;
                Recommended = sigEx.Recommended;
			}
			catch { }
		}

		#region Get/Set routines

        /// <summary>
        /// Set/Get Error code
        /// </summary>
        public int Code
        {
            get { return HResult; }
            set { HResult = value; }
        }

        /// <summary>
        /// Set/Get Caption error string
        /// </summary>
        public string CaptionText
        {
            get { return m_sCaptionText; }
            set { m_sCaptionText = value; }
        }

        /// <summary>
        /// Set/Get model name
        /// </summary>
        public string ModelName
        {
            get { return m_sModelName; }
            set { m_sModelName = value; }
        }

        /// <summary>
        /// Set/Get file name
        /// </summary>
        public string FileName
        {
            get { return m_sFileName; }
            set { m_sFileName = value; }
        }

        #endregion

    }
}
