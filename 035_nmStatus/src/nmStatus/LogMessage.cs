/*
 * Holds one journal entry, set only in the constructor, and renders it either as a coloured
 * ListView row or as a tab-separated text line, or tests it against a FilterConditions. Both
 * renderers use the same category and journal-type labels, and they look up the core and model
 * display names in dictionaries the caller supplies. Only the row applies colours and cuts the
 * message at the "[lornetro_detail]" marker. The text line removes every copy of the marker and
 * keeps the text around it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using nmShared;

namespace nmStatus
{
    public class LogMessage
    {
        private MessageCategory _category;
        private int _coreID;
        private uint _modelID;
        private DateTime _timestamp;
        private JournalType _type;
        private string _message;

        public LogMessage( MessageCategory category, int coreID, uint modelID, DateTime timestamp, JournalType type, string message )
        {
            _category = category;
            _coreID = coreID;
            _modelID = modelID;
            _timestamp = timestamp;
            _type = type;
            _message = message;
        }

        public ListViewItem ToListViewItem( Dictionary<int, string> cores, Dictionary<uint, string> models )
        {
            // White stays the background for Information and for any category matched by no branch
            // below, which also keeps an empty label; the text colour is dim gray for every
            // category.
            Color color = Color.White;
            Color fore_color = Color.DimGray;
            string category_str = "";

            if( _category == MessageCategory.Information )
            {
                category_str = nmMUI.nmMUISupportForm.nmStatus_MessageType_notification;
            }
            else if( _category == MessageCategory.Error )
            {
                category_str = nmMUI.nmMUISupportForm.nmStatus_MessageType_error;
                color = Color.MistyRose;
            }
            else if( _category == MessageCategory.Warning )
            {
                category_str = nmMUI.nmMUISupportForm.nmStatus_MessageType_warning;
                color = Color.Moccasin;
            }
            else if( _category == MessageCategory.CriticalError )
            {
                category_str = nmMUI.nmMUISupportForm.nmStatus_MessageType_critical;
                color = Color.LightPink;
            }
            else if( _category == MessageCategory.Stop )
            {
                category_str = nmMUI.nmMUISupportForm.nmStatus_MessageType_stop;
                color = Color.LightGreen;
            }

            ListViewItem lvi = new ListViewItem( category_str );
            lvi.BackColor = color;
            lvi.ForeColor = fore_color;
            // The state image is picked by the enum's numeric value, so the images in the ListView
            // must be in MessageCategory order.
            lvi.StateImageIndex = (int) _category;

            // The dictionary indexer throws KeyNotFoundException if either ID is absent; with core
            // 2 named "CPU2" and model 7 named "M7", the column reads "CPU2/M7".
            string mdl_str = cores[_coreID] + "/" + models[_modelID];
            lvi.SubItems.Add( mdl_str );

            // Formatted with the current culture's default date and time pattern.
            lvi.SubItems.Add( _timestamp.ToString() );

            // Any type other than General or StdOut, StdError included, gets the label "stderror".
            string type_str = _type == JournalType.General ? nmMUI.nmMUISupportForm.nmStatus_LogType_common : _type == JournalType.StdOut ? "stdout" : "stderror";
            lvi.SubItems.Add( type_str );

            // The row shows only the text before the first "[lornetro_detail]" marker. For
            // example, "Failed[lornetro_detail]trace" shows as "Failed".
            int begin_pos = _message.IndexOf( "[lornetro_detail]" );
            if( -1 != begin_pos )
            {
                lvi.SubItems.Add( _message.Substring( 0, begin_pos ) );
            }
            else
            {
                lvi.SubItems.Add( _message );
            }

            return lvi;
        }
        /// <summary>
        /// Produces the same five columns as ToListViewItem, separated by tabs, with the same
        /// labels but no colours.
        /// </summary>
        public string ToString( Dictionary<int, string> cores, Dictionary<uint, string> models )
        {
            StringBuilder sb = new StringBuilder();

            string category_str = "";
            if( _category == MessageCategory.Information )
            {
                category_str = nmMUI.nmMUISupportForm.nmStatus_MessageType_notification;
            }
            else if( _category == MessageCategory.Error )
            {
                category_str = nmMUI.nmMUISupportForm.nmStatus_MessageType_error;
            }
            else if( _category == MessageCategory.Warning )
            {
                category_str = nmMUI.nmMUISupportForm.nmStatus_MessageType_warning;
            }
            else if( _category == MessageCategory.CriticalError )
            {
                category_str = nmMUI.nmMUISupportForm.nmStatus_MessageType_critical;
            }
            else if( _category == MessageCategory.Stop )
            {
                category_str = nmMUI.nmMUISupportForm.nmStatus_MessageType_stop;
            }

            // Each column but the last gets a trailing tab, so the message is never followed by a
            // separator.
            sb.Append( category_str + "\t" );

            string mdl_str = cores[_coreID] + "/" + models[_modelID];
            sb.Append( mdl_str + "\t" );

            sb.Append( _timestamp.ToString() + "\t" );

            string type_str = _type == JournalType.General ? nmMUI.nmMUISupportForm.nmStatus_LogType_common : _type == JournalType.StdOut ? "stdout" : "stderror";
            sb.Append( type_str + "\t" );

            // Every marker is removed and the detail text is kept: "Failed[lornetro_detail]trace"
            // becomes "Failedtrace".
            sb.Append( _message.Replace( "[lornetro_detail]", "" ) );

            return sb.ToString();
        }
        /// <summary>
        /// Matches when the core fits or coreID is -1, the model fits or modelID is 0, and the flag
        /// for this entry's journal type is set. For example, with coreID -1, modelID 5 and only
        /// stdout set, a StdOut entry for model 5 on any core matches, but a General one does not.
        /// </summary>
        public bool IsInFilter( FilterConditions conditions )
        {
            if( _coreID == conditions.coreID || conditions.coreID == -1 )
            {
                if( _modelID == conditions.modelID || conditions.modelID == 0 )
                {
                    return ( conditions.general && _type == JournalType.General )
                        || ( conditions.stdout && _type == JournalType.StdOut )
                        || ( conditions.stderror && _type == JournalType.StdError );
                }
            }
            // Reached when the core or the model does not match, whatever the type flags say.
            return false;
        }
    }
}
