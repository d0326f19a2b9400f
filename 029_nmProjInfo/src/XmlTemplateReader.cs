using System;
using System.Collections.Generic;
using System.Xml;

namespace nmProjInfo
{
    /// <summary>
    /// Allows iteration over an XmlNodeList with C# foreach statement.
    ///                               XmlTemplate reader                  
    ///    USAGE:
    ///	< ?xml version="1.0" standalone="yes"?>
    ///	<request>
    ///	  <TaskToStop id="1.2.1" />
    ///	  <TaskToStop id="50.3.0" />
    ///   <TaskToStop id="50.3.2" />
    ///   <TaskToStop id="50.4.0" />
    ///	  <TaskToStop id="57.2.0" />
    ///   <TaskToStop id="57.2.1" />
    ///   <TaskToStop id="57.2.2" />
    ///   <TaskToStop id="57.2.3" />
    ///   <TaskToStop id="57.4.0" />
    ///   <TaskToStop id="4.1.0"/>
    ///	</request>
    /// 
    ///     XmlTemplateReader tmpNodes = new XmlTemplateReader(_CrashFilePath);
    ///     foreach (XmlElement tmpNode in tmpNodes)
    ///     {
    ///        if (i_cTask.GetTaskID() == tmpNode.Attributes[0].Value)
    ///        {
    ///            string filename = tmpNode.Attributes[1].Value;
    ///            drEndProc = true;
    ///            flgReadCrashInfo = false;
    ///            isReadingCrashInfo = false;            
    ///            break;
    ///        }
    ///     }
    /// 
    /// </summary>
    public class XmlTemplateReader : System.Collections.IEnumerable
    {
        private XmlNodeList nodeList;       

        /// <summary>
        /// Initializes the class for the file provided in string 
        /// </summary>
        ///
        /// <Returns>
        /// XmlTemplate reader object 
        /// </Returns>
        public XmlTemplateReader(String yourFilename)
        {
            // Any load or parse failure, including a missing file or a document with no root, is
            // recorded with the core processor and rethrown as a plain Exception carrying the
            // formatted error text, so the original exception type is not seen by callers.
            try
            {
                XmlDocument doc = new XmlDocument();
                // Clearing the resolver stops the loader from fetching external DTDs or entities
                // named in the file, so only the file itself is read.
                doc.XmlResolver = null;
                doc.Load(yourFilename);
                // Only the direct children of the root element are kept; deeper nodes are reached
                // through those children, not by this enumeration.
                nodeList = doc.DocumentElement.ChildNodes;
            }
            catch(Exception caughtException)
            {                                
                nmCore nmCoreProcessor;
                nmCoreProcessor = nmCore.GetCore(nmCore.ProcessorType.nmLocalMasterProcCore);
                nmCoreProcessor.CharacterizeUnhandledExceptionOccurrence(caughtException, "nmProjInfo.XmlTemplateReader.XmlTemplateReader", yourFilename);
                string strErrMess;
                // The message is looked up by the last error index, which assumes the characterize
                // call above has just added one entry to the core's error count.
                strErrMess = Errors.GetErrorString(nmCoreProcessor.ErrorCount - 1, Errors.ErrorSourceType.ProjInfoLib);
                throw new Exception(strErrMess);
            }
        }//end XmlTemplateReader

        /// <summary>
        /// Initializes the class for the node list provided
        /// </summary>
        public XmlTemplateReader(XmlNodeList thatNodeList)
        {
            // The list is stored as given, not copied, so changes to a live node list show up in
            // later enumerations.
            nodeList = thatNodeList;
        }//XmlTemplateReader


        /// <summary>
        /// Returns an enumerator over the nodes
        /// </summary>
        ///
        /// <Returns>
        /// IEnumerator 
        /// </Returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // A new enumerator is built on every call, so each foreach starts again from the first
            // node.
            IEnumerator<XmlElement> nodeEnum = new NodeEnumerator(nodeList);
            return nodeEnum;
        }//end GetEnumerator

    }
}
