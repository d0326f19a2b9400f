/*
 * Plots license usage history as step charts. SetLicRecords takes the log records and the server's
 * licenses. ParseLicenses groups the records by license code, type and host user, and replays
 * Use/Free events into timelines of intervals whose record count is the number of licenses held.
 * The radio buttons pick the total, per-type or per-user view and fill the matching combo, while
 * the period combo and arrow buttons move the two date pickers that define the visible window.
 * Every redraw runs GetTimeBounds, then PrepareAxises (axis ranges and Y labels), then Draw
 * (series points and time-share percentages on the right Y axis), with dtp_ValueChanged_ignored
 * keeping code-driven picker changes from starting redraws of their own.
 */
using CalraLio;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace SIGMAlicServer
{
    public partial class LicStatGraphCtl : UserControl
    {
        /// <summary>
        /// Values are cast directly from cmbPeriod.SelectedIndex, so their order must stay equal to
        /// the combo's item order: Days, Week, Month, Year.
        /// </summary>
        private enum DateIntervalTypes
        {
            Days,
            Week,
            Month,
            Year
        }

        /// <summary>
        /// Chosen by the three radio buttons; the default value Total matches rbLicTotalUsage being
        /// checked at start.
        /// </summary>
        private enum StatTypes
        {
            Total,
            LicType,
            User
        }

        /// <summary>
        /// Time span whose ends default to tick zero, so a fresh instance has zero Duration.
        /// </summary>
        [DebuggerDisplay("{Begin}-{End}")]
        private class TimeInterval
        {
            public DateTime Begin = new DateTime(0);
            public DateTime End = new DateTime(0);
            public TimeSpan Duration { get { return this.End - this.Begin; } }

            public TimeInterval CreateCopy()
            {
                return new TimeInterval() { Begin = new DateTime(this.Begin.Ticks), End = new DateTime(this.End.Ticks) };
            }

            /// <summary>
            /// Clamps this interval in place to bounds. An interval lying outside the bounds, or
            /// only touching them, collapses to zero length so it adds nothing to summed durations.
            /// Example: this 1–10 June with bounds 5–30 June becomes 5–10 June; this 1–5 June with
            /// the same bounds becomes zero length because End equals bounds.Begin.
            /// </summary>
            public void Trim(TimeInterval bounds)
            {
                if (this.End.Ticks <= bounds.Begin.Ticks || this.Begin.Ticks >= bounds.End.Ticks)
                {
                    this.Begin = new DateTime(0);
                    this.End = new DateTime(0);
                    return;
                }

                if (this.Begin.Ticks < bounds.Begin.Ticks)
                    this.Begin = new DateTime(bounds.Begin.Ticks);

                if (this.End.Ticks > bounds.End.Ticks)
                    this.End = new DateTime(bounds.End.Ticks);
            }
        }

        /// <summary>
        /// One step of a usage timeline: the span between two consecutive Use/Free events, plus the
        /// Use records of licenses held during it, keyed by license code. Records.Count is the
        /// height drawn for the step.
        /// </summary>
        [DebuggerDisplay("[{Bounds.Begin}-{Bounds.End}] {Records.Count}")]
        private class LicensesTimeUsedInterval
        {
            public TimeInterval Bounds = new TimeInterval();
            public Dictionary<string, LicRecord> Records = new Dictionary<string, LicRecord>();

            public LicensesTimeUsedInterval() : base() { }
            /// <summary>
            /// Keeps the passed dictionary itself; callers pass a new dictionary when the previous
            /// interval must keep its own contents.
            /// </summary>
            public LicensesTimeUsedInterval(Dictionary<string, LicRecord> licenseRecords) : this()
            {
                this.Records = licenseRecords;
            }
        }

        /// <summary>
        /// Holds every grouping ParseLicenses builds from one record list; SetLicRecords replaces
        /// the whole object.
        /// </summary>
        private class LicensesParsedLists
        {
            /// <summary>
            /// Type key and records, in log order, for one license code.
            /// </summary>
            public class LicStat
            {
                public string LicType = null;
                public List<LicRecord> Records = new List<LicRecord>();
            }

            /// <summary>
            /// For one license type: the codes of that type and all their definition and Use/Free
            /// records in log order.
            /// </summary>
            public class LicTypeStat
            {
                public HashSet<string> Codes = new HashSet<string>();
                public LicStat Stat = new LicStat();
            }

            /// <summary>
            /// Keyed by license code; holds Load/Add/Delete records.
            /// </summary>
            public Dictionary<string, LicStat> Defined = new Dictionary<string, LicStat>();
            /// <summary>
            /// Keyed by license code; holds Use/Free records with LicType left null.
            /// </summary>
            public Dictionary<string, LicStat> Used = new Dictionary<string, LicStat>();
            /// <summary>
            /// Keyed by the Limit string from GetLicInfoStr.
            /// </summary>
            public Dictionary<string, LicTypeStat> LicTypes = new Dictionary<string, LicTypeStat>();
            /// <summary>
            /// Keyed by HostUser.
            /// </summary>
            public Dictionary<string, List<LicRecord>> Users = new Dictionary<string, List<LicRecord>>();
            /// <summary>
            /// Timeline over the whole record list.
            /// </summary>
            public List<LicensesTimeUsedInterval> TotalUsage = new List<LicensesTimeUsedInterval>();
            /// <summary>
            /// Timelines per type key, with the same keys as LicTypes.
            /// </summary>
            public Dictionary<string, List<LicensesTimeUsedInterval>> LicTypeUsage = new Dictionary<string, List<LicensesTimeUsedInterval>>();
            /// <summary>
            /// Timelines per host user, with the same keys as Users.
            /// </summary>
            public Dictionary<string, List<LicensesTimeUsedInterval>> UserUsage = new Dictionary<string, List<LicensesTimeUsedInterval>>();
        }

        /// <summary>
        /// Only the sOptDesc values are read, to build _existingLicenseTypes.
        /// </summary>
        private Dictionary<uint, LicenseData> _existingLicenses = null; // licences defined in server
        /// <summary>
        /// Holds type keys in the same Limit-string form as LicTypes keys, so cmb_DrawItem can
        /// match combo text against them.
        /// </summary>
        private HashSet<string> _existingLicenseTypes = new HashSet<string>(); // license types defined in server
        private List<LicRecord> _licRecords = new List<LicRecord>(); // history 
        /// <summary>
        /// Starts empty so the control can draw before SetLicRecords; the constructor's period
        /// selection already draws once.
        /// </summary>
        private LicensesParsedLists _licParsedRecords = new LicensesParsedLists();
        /// <summary>
        /// Year agrees with the SelectedIndex 3 the constructor assigns.
        /// </summary>
        private DateIntervalTypes _dateIntervalType = DateIntervalTypes.Year;
        private StatTypes _statType;

        public LicStatGraphCtl()
        {
            InitializeComponent();

            // Selecting index 3 (Year) fires cmbPeriod_SelectedIndexChanged, which sets the
            // pickers to the full year of their date and draws the still empty data.
            this.cmbPeriod.SelectedIndex = 3;
        }

        /// <summary>
        /// Loads new data and redraws in the current mode and period. Picker values and the
        /// selected mode are kept; only the parsed lists and the combo contents change.
        /// </summary>
        public void SetLicRecords(List<LicRecord> licRecords, Dictionary<uint, LicenseData> existingLicenses)
        {
            this._existingLicenses = existingLicenses;
            this._licRecords = licRecords;

            this._existingLicenseTypes = new HashSet<string>();
            // Each server license is converted to the same Limit string that history records
            // carry, so defined types can be highlighted in cmbLicTypes.
            foreach (var kvp in this._existingLicenses)
            {
                string key = new LicRecord.Info(LicServer.GetLicType(kvp.Value.sOptDesc)).Limit.ToString();
                this._existingLicenseTypes.Add(key);
            }

            // Must run after _licRecords is assigned, because ParseLicenses reads that field.
            this._licParsedRecords = this.ParseLicenses();

            // Calling the handler of the checked button directly rebuilds that mode's combo list
            // from the new parse and redraws. UpdateView below then draws a second time.
            if (this.rbLicTotalUsage.Checked)
                this.rbLicTotalUsage_CheckedChanged(null, EventArgs.Empty);
            else if (this.rbLicTypeUsage.Checked)
                this.rbLicTypeUsage_CheckedChanged(null, EventArgs.Empty);
            else if (this.rbLicUserUsage.Checked)
                this.rbLicUserUsage_CheckedChanged(null, EventArgs.Empty);

            this.UpdateView();
        }

        /// <summary>
        /// Returns a record's type key, the text of the Limit in its LicRecord.Info. Records
        /// without such info are logged and give null.
        /// </summary>
        private static string GetLicInfoStr(LicRecord licRecord)
        {
            if (!(licRecord.AdditionalInfo is LicRecord.Info))
            {
                LicServerClient.WriteDebugLog("Cannot read license info. Maybe the license action record not contain this information. Action: " + licRecord.Action + ". License code: " + licRecord.LicCode);
                return null;
            }
            return ((LicRecord.Info)licRecord.AdditionalInfo).Limit.ToString();
        }

        /// <summary>
        /// Collects Load/Add/Delete records per license code. The type is taken from the first such
        /// record of each code, and later records only append.
        /// </summary>
        private static Dictionary<string, LicensesParsedLists.LicStat> GetLicensesDefined(List<LicRecord> licRecords)
        {
            Dictionary<string, LicensesParsedLists.LicStat> licsDefined = new Dictionary<string, LicensesParsedLists.LicStat>();
            foreach (var r in licRecords)
            {
                switch (r.Action)
                {
                    case LicRecord.Actions.Load:
                    case LicRecord.Actions.Add:
                    case LicRecord.Actions.Delete:
                        {
                            if (!licsDefined.ContainsKey(r.LicCode))
                            {
                                var wrap = new LicensesParsedLists.LicStat();
                                wrap.LicType = GetLicInfoStr(r);
                                licsDefined.Add(r.LicCode, wrap);
                            }
                            licsDefined[r.LicCode].Records.Add(r);
                            break;
                        }
                }
            }
            return licsDefined;
        }

        /// <summary>
        /// Collects Use/Free records per license code without reading their type.
        /// </summary>
        private static Dictionary<string, LicensesParsedLists.LicStat> GetLicensesUsed(List<LicRecord> licRecords)
        {
            Dictionary<string, LicensesParsedLists.LicStat> licsUsed = new Dictionary<string, LicensesParsedLists.LicStat>();
            foreach (var r in licRecords)
            {
                switch (r.Action)
                {
                    case LicRecord.Actions.Use:
                    case LicRecord.Actions.Free:
                        {
                            if (!licsUsed.ContainsKey(r.LicCode))
                            {
                                var wrap = new LicensesParsedLists.LicStat();
                                wrap.LicType = null;
                                wrap.Records.Add(r);
                                licsUsed.Add(r.LicCode, wrap);
                            }
                            else
                                licsUsed[r.LicCode].Records.Add(r);
                            break;
                        }
                }
            }
            return licsUsed;
        }

        /// <summary>
        /// Groups definition records by type and attaches each Use/Free record to the type of its
        /// code. licsCodeType remembers the type from the first definition record of each code. A
        /// Use/Free record whose code was not defined earlier in the list makes the whole result
        /// null, so log order matters.
        /// </summary>
        private static Dictionary<string, LicensesParsedLists.LicTypeStat> GetLicensesTypes(List<LicRecord> licRecords)
        {
            Dictionary<string, string> licsCodeType = new Dictionary<string, string>();
            Dictionary<string, LicensesParsedLists.LicTypeStat> licsTypes = new Dictionary<string, LicensesParsedLists.LicTypeStat>();
            foreach (var r in licRecords)
            {
                switch (r.Action)
                {
                    case LicRecord.Actions.Load:
                    case LicRecord.Actions.Add:
                    case LicRecord.Actions.Delete:
                        {
                            var type = GetLicInfoStr(r);

                            // The first definition wins. A later record of the same code with
                            // another type still joins that other type's group, but Use/Free
                            // records keep following the first mapping.
                            if (!licsCodeType.ContainsKey(r.LicCode))
                                licsCodeType.Add(r.LicCode, type);

                            LicensesParsedLists.LicTypeStat w = null;
                            if (!licsTypes.ContainsKey(type))
                            {
                                w = new LicensesParsedLists.LicTypeStat();
                                w.Stat.LicType = type;
                                licsTypes.Add(type, w);
                            }

                            // w is null here exactly when the type key was already present.
                            if (w == null)
                                w = licsTypes[type];

                            if (!w.Codes.Contains(r.LicCode))
                                w.Codes.Add(r.LicCode);
                            w.Stat.Records.Add(r);

                            break;
                        }
                    case LicRecord.Actions.Use:
                    case LicRecord.Actions.Free:
                        {
                            // Either lookup throws KeyNotFoundException for an unknown code; the
                            // catch logs and abandons the whole grouping.
                            try
                            {
                                LicensesParsedLists.LicTypeStat w = licsTypes[licsCodeType[r.LicCode]];
                                w.Stat.Records.Add(r);
                            }
                            catch (Exception ex)
                            {
                                LicServerClient.WriteDebugLog("Cannot find the license type by the license code. The license load record must be before the license usage record. Maybe license log file corrupted. License code: " + r.LicCode + "\r\nMessage: " + ex.Message);
                                return null;
                            }
                            break;
                        }
                }
            }
            return licsTypes;
        }

        /// <summary>
        /// Splits records per host user and pairs each Free with the open Use of the same code
        /// through licsCodeUser, so the Free lands in the list of the user who took the license.
        /// Example: a Use of code A by u1, then a Free of A with an empty HostUser: the Free goes
        /// to u1's list and A is closed.
        /// </summary>
        private static Dictionary<string, List<LicRecord>> GetLicensesUsers(List<LicRecord> licRecords)
        {
            Dictionary<string, string> licsCodeUser = new Dictionary<string, string>();
            Dictionary<string, List<LicRecord>> licsUsers = new Dictionary<string, List<LicRecord>>();
            foreach (var r in licRecords)
            {
                // Every host user gets an entry, even if all their records are later skipped, so
                // they still appear in cmbUsers.
                if (!licsUsers.ContainsKey(r.HostUser))
                    licsUsers.Add(r.HostUser, new List<LicRecord>());

                if (r.Action == LicRecord.Actions.Use)
                {
                    // A second Use of a code that is still open is logged and dropped; the first
                    // holder keeps it.
                    if (licsCodeUser.ContainsKey(r.LicCode))
                    {
                        LicServerClient.WriteDebugLog("Re-recording the use of a license. Maybe license log file corrupted. License code: " + r.LicCode +
                                                      "Date: " + r.Time);
                        continue;
                    }
                    else
                        licsCodeUser.Add(r.LicCode, r.HostUser);
                }
                else if (r.Action == LicRecord.Actions.Free)
                {
                    // A Free with no open Use for its code is logged and dropped.
                    if (!licsCodeUser.ContainsKey(r.LicCode))
                    {
                        LicServerClient.WriteDebugLog("Releasing an idle license. Maybe license log file corrupted. License code: " + r.LicCode +
                                                      "Date: " + r.Time);
                        continue;
                    }
                    else
                    {
                        string user = licsCodeUser[r.LicCode];
                        // An empty HostUser on a Free counts as the holder. A different non-empty
                        // name is dropped, and the code stays open.
                        if (!String.IsNullOrEmpty(r.HostUser) && r.HostUser != user)
                        {
                            LicServerClient.WriteDebugLog("Releasing a license not by the user who occupied it. Maybe license log file corrupted. License code: " + r.LicCode +
                                                          "Date: " + r.Time);
                            continue;
                        }
                        licsUsers[user].Add(r);
                        licsCodeUser.Remove(r.LicCode);
                        continue; //ok
                    }
                }
                // Reached by accepted Use records and by every other action, each filed under its
                // own HostUser.
                licsUsers[r.HostUser].Add(r);
            }
            return licsUsers;
        }

        /// <summary>
        /// Replays a time-ordered list into back-to-back intervals, cutting a new one at every Use
        /// or Free. Example: Load at 9:00, Use A at 10:00, Use B at 11:00, Free A at 12:00 gives
        /// 9–10 with 0 records, 10–11 with 1, 11–12 with 2, and 12–now with 1.
        /// </summary>
        private static List<LicensesTimeUsedInterval> GetLicensesIntervalTotalUsage(List<LicRecord> licRecords)
        {
            List<LicensesTimeUsedInterval> licsUsage = new List<LicensesTimeUsedInterval>();
            LicensesTimeUsedInterval interval = new LicensesTimeUsedInterval();
            interval.Bounds.Begin = DateTime.MinValue;
            foreach (var r in licRecords)
            {
                // The first record of any action fixes the start of the first interval, so time
                // before the first Use is a zero-count step.
                if (interval.Bounds.Begin.Ticks == DateTime.MinValue.Ticks) interval.Bounds.Begin = r.Time;

                switch (r.Action)
                {
                    case LicRecord.Actions.Use:
                    case LicRecord.Actions.Free:
                        {
                            interval.Bounds.End = r.Time;
                            licsUsage.Add(interval);
                            // The active set is copied so the interval just closed keeps its own
                            // snapshot while the new one is changed.
                            interval = new LicensesTimeUsedInterval(new Dictionary<string, LicRecord>(interval.Records));
                            interval.Bounds.Begin = r.Time;
                            if (r.Action == LicRecord.Actions.Use)
                            {
                                // A duplicate Use is only logged and leaves the count unchanged.
                                if (interval.Records.ContainsKey(r.LicCode))
                                    LicServerClient.WriteDebugLog(string.Format("License record already exists:\r\nRecord: {0}\r\nInterval: {1}-{2}", r, interval.Bounds.Begin, interval.Bounds.End));
                                else
                                    interval.Records.Add(r.LicCode, r);
                            }
                            else
                            {
                                // A Free for a license not in the active set is only logged.
                                if (!interval.Records.ContainsKey(r.LicCode))
                                    LicServerClient.WriteDebugLog(string.Format("License record not found:\r\nRecord: {0}\r\nInterval: {1}-{2}", r, interval.Bounds.Begin, interval.Bounds.End));
                                else
                                    interval.Records.Remove(r.LicCode);
                            }
                            break;
                        }
                }
            }
            // The last interval stays open until the current time, so it grows with every parse.
            // An empty list yields one interval from DateTime.MinValue to now with no records.
            if (interval != null)
            {
                interval.Bounds.End = DateTime.Now;
                licsUsage.Add(interval);
            }
            return licsUsage;
        }

        /// <summary>
        /// Builds every grouping from _licRecords, then one timeline per type and per user from
        /// each group's own records.
        /// </summary>
        private LicensesParsedLists ParseLicenses()
        {
            LicensesParsedLists result = new LicensesParsedLists();
            result.Defined = GetLicensesDefined(this._licRecords);
            result.Used = GetLicensesUsed(this._licRecords);
            result.LicTypes = GetLicensesTypes(this._licRecords);
            result.Users = GetLicensesUsers(this._licRecords);
            result.TotalUsage = GetLicensesIntervalTotalUsage(this._licRecords);

            result.LicTypeUsage.Clear();
            foreach (var kvp in result.LicTypes)
            {
                // Type groups mix definition and Use/Free records. Only Use/Free change counts;
                // definition records can set where the first interval starts.
                result.LicTypeUsage.Add(kvp.Key, GetLicensesIntervalTotalUsage(kvp.Value.Stat.Records));
            }

            result.UserUsage.Clear();
            foreach (var kvp in result.Users)
            {
                result.UserUsage.Add(kvp.Key, GetLicensesIntervalTotalUsage(kvp.Value));
            }

            return result;
        }

        /// <summary>
        /// Bounds come first. Axes must be prepared before drawing, because AddIntervalToSeries
        /// reads the X axis range that PrepareAxises sets.
        /// </summary>
        private void UpdateView()
        {
            var bounds = this.GetTimeBounds();

            PrepareAxises(bounds);

            Draw(bounds);
        }

        /// <summary>
        /// Start of the same day, 00:00:00.000.
        /// </summary>
        private static DateTime SetDateTimeLeft(DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, 0);
        }

        /// <summary>
        /// Last millisecond of the same day, so a right edge covers that whole day.
        /// </summary>
        private static DateTime SetDateTimeRight(DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59, 999);
        }

        /// <summary>
        /// Reads the visible window from the pickers and repairs it when it is shorter than one
        /// second or reversed. Example: both pickers at 5 March 12:00 give 4 March 00:00 to 5 March
        /// 23:59:59.999. This also keeps later divisions by the span from dividing by zero.
        /// </summary>
        private TimeInterval GetTimeBounds()
        {
            TimeInterval bounds = new TimeInterval();

            bounds.Begin = this.dtpLeft.Value;
            bounds.End = this.dtpRight.Value;

            if (bounds.Duration.TotalSeconds < 1)
            {
                bounds.Begin = LicStatGraphCtl.SetDateTimeLeft(bounds.End.AddDays(-1));
                bounds.End = LicStatGraphCtl.SetDateTimeRight(bounds.End);

                // The flag is saved and restored rather than cleared, because this method also
                // runs inside handlers that have already set it.
                bool saved = this.dtp_ValueChanged_ignored;
                this.dtp_ValueChanged_ignored = true;
                try
                {
                    dtpLeft.Value = bounds.Begin;
                    dtpRight.Value = bounds.End;
                }
                finally
                {
                    this.dtp_ValueChanged_ignored = saved;
                }
            }

            return bounds;
        }

        /// <summary>
        /// Sets the X axis title from the period type and picker dates. For Week, the week number
        /// is the right picker's day of month in blocks of seven: day 15 gives (14 / 7) + 1 = 3.
        /// </summary>
        private void UpdateTitleAxisX()
        {
            string s = "";

            DateTime Lval = this.dtpLeft.Value;
            DateTime Rval = this.dtpRight.Value;

            switch (_dateIntervalType)
            {
                case DateIntervalTypes.Year:
                    s = Lval.Year.ToString() + " year";
                    break;
                case DateIntervalTypes.Month:
                    s = LicStatGraphCtl.MonthNameByNumber(Lval.Month);
                    break;
                case DateIntervalTypes.Week:
                    s = LicStatGraphCtl.MonthNameByNumber(Rval.Month) + ", week " + ((Rval.Day - 1) / 7 + 1).ToString();
                    break;
                case DateIntervalTypes.Days:
                    s = "Days";
                    break;
            }

            this.chart.ChartAreas[0].AxisX.Title = s;
        }

        /// <summary>
        /// Numbers outside 1 to 12 give "ERROR".
        /// </summary>
        private static string MonthNameByNumber(int n)
        {
            switch (n)
            {
                case 1:
                    return "January";

                case 2:
                    return "February";

                case 3:
                    return "March";

                case 4:
                    return "April";

                case 5:
                    return "May";

                case 6:
                    return "June";

                case 7:
                    return "July";

                case 8:
                    return "August";

                case 9:
                    return "September";

                case 10:
                    return "October";

                case 11:
                    return "November";

                case 12:
                    return "December";
            }
            return "ERROR";
        }

        /// <summary>
        /// Rebuilds both Y axes for the current mode and the X axis for the current period type,
        /// then the X title.
        /// </summary>
        private void PrepareAxises(TimeInterval bounds)
        {
            LicensesParsedLists list = this._licParsedRecords;

            // Setup X/Y axis
            ChartArea chartArea = this.chart.ChartAreas[0];
            Axis axisX = chartArea.AxisX;
            Axis axisY = chartArea.AxisY;
            Axis axisY2 = chartArea.AxisY2;

            axisY.CustomLabels.Clear();
            axisY2.CustomLabels.Clear();

            axisY2.Minimum = axisY.Minimum = 0;

            // In all-items mode, each user or type gets its own Y row, labelled from the combo.
            // Otherwise the Y axis counts licenses.
            if (StatTypes.User == this._statType && this.cmbUsers.SelectedIndex == 0)
                PrepareAxisYForAllItems(chartArea, "Users", this.cmbUsers);
            else if (StatTypes.LicType == this._statType && this.cmbLicTypes.SelectedIndex == 0)
                PrepareAxisYForAllItems(chartArea, "License Types", this.cmbLicTypes);
            else
            {
                axisY.Title = "Licenses, pcs.";
                // The Y scale runs up to the number of license codes ever defined in the history.
                // Labels go on levels 1 to Maximum − 1, so 3 defined codes give the labels "1" and
                // "2".
                axisY2.Maximum = axisY.Maximum = list.Defined.Count;
                for (int i = 1; i < axisY2.Maximum; i++)
                {
                    AddCustomLabelAxisY2(i, i.ToString());
                }
            }
            axisY.Interval = 1;

            switch (_dateIntervalType)
            {
                // Twelve unit slots, with slot k−1..k labelled as month k. Intervals are placed by
                // linear time over the year's bounds, not by month lengths.
                case DateIntervalTypes.Year:
                    axisX.Minimum = 0;
                    axisX.Maximum = 12;
                    axisX.Interval = 1;
                    axisX.CustomLabels.Clear();
                    axisX.CustomLabels.Add(0, 1, LicStatGraphCtl.MonthNameByNumber(1));
                    axisX.CustomLabels.Add(1, 2, LicStatGraphCtl.MonthNameByNumber(2));
                    axisX.CustomLabels.Add(2, 3, LicStatGraphCtl.MonthNameByNumber(3));
                    axisX.CustomLabels.Add(3, 4, LicStatGraphCtl.MonthNameByNumber(4));
                    axisX.CustomLabels.Add(4, 5, LicStatGraphCtl.MonthNameByNumber(5));
                    axisX.CustomLabels.Add(5, 6, LicStatGraphCtl.MonthNameByNumber(6));
                    axisX.CustomLabels.Add(6, 7, LicStatGraphCtl.MonthNameByNumber(7));
                    axisX.CustomLabels.Add(7, 8, LicStatGraphCtl.MonthNameByNumber(8));
                    axisX.CustomLabels.Add(8, 9, LicStatGraphCtl.MonthNameByNumber(9));
                    axisX.CustomLabels.Add(9, 10, LicStatGraphCtl.MonthNameByNumber(10));
                    axisX.CustomLabels.Add(10, 11, LicStatGraphCtl.MonthNameByNumber(11));
                    axisX.CustomLabels.Add(11, 12, LicStatGraphCtl.MonthNameByNumber(12));
                    break;
                case DateIntervalTypes.Month:
                    this.UpdateMonthAxisX(bounds);
                    break;
                // Seven unit slots labelled Monday to Sunday; AddIntervalToSeries spreads the
                // picker span over them linearly.
                case DateIntervalTypes.Week:
                    axisX.Minimum = 0;
                    axisX.Maximum = 7;
                    axisX.Interval = 1;
                    axisX.CustomLabels.Clear();
                    axisX.CustomLabels.Add(0, 1, "Monday");
                    axisX.CustomLabels.Add(1, 2, "Tuesday");
                    axisX.CustomLabels.Add(2, 3, "Wednesday");
                    axisX.CustomLabels.Add(3, 4, "Thursday");
                    axisX.CustomLabels.Add(4, 5, "Friday");
                    axisX.CustomLabels.Add(5, 6, "Saturday");
                    axisX.CustomLabels.Add(6, 7, "Sunday");
                    break;
                case DateIntervalTypes.Days:
                    this.UpdateDaysAxisX(bounds);
                    break;
            }

            this.UpdateTitleAxisX();
        }

        /// <summary>
        /// The Y label for level i spans i−1 to i+1, so it centres on i. Y2 gets a blank label over
        /// the same span, so Y2 label i−1 stands for level i and UpdateLabelsAxisY2 can fill in its
        /// percentage.
        /// </summary>
        private void AddCustomLabelAxisY2(int i, string s)
        {
            ChartArea chartArea = this.chart.ChartAreas[0];
            chartArea.AxisY.CustomLabels.Add(i - 1, i + 1, s);
            chartArea.AxisY2.CustomLabels.Add(i - 1, i + 1, "");
        }

        /// <summary>
        /// Row i carries combo item i. Item 0, the "[All …]" entry, is left out, so Maximum is the
        /// item count minus one.
        /// </summary>
        private void PrepareAxisYForAllItems(ChartArea area, string titleY, ComboBox cmb)
        {
            Axis axisY = area.AxisY;
            Axis axisY2 = area.AxisY2;

            axisY.Title = titleY;
            axisY2.Maximum = axisY.Maximum = cmb.Items.Count - 1;
            for (int i = 1; i < cmb.Items.Count; i++)
            {
                string s = cmb.Items[i].ToString();
                if (String.IsNullOrEmpty(s))
                    s = "[noname]";
                AddCustomLabelAxisY2(i, s);
            }
        }

        /// <summary>
        /// One X unit per day of the given date's month, with default numeric labels.
        /// </summary>
        private void UpdateMonthAxisX(DateTime begin)
        {
            ChartArea chartArea = this.chart.ChartAreas[0];
            chartArea.AxisX.Minimum = 0;
            chartArea.AxisX.Maximum = DateTime.DaysInMonth(begin.Year, begin.Month);
            chartArea.AxisX.Interval = 1;
            chartArea.AxisX.CustomLabels.Clear();
        }

        private void UpdateMonthAxisX(TimeInterval bounds)
        {
            this.UpdateMonthAxisX(bounds.Begin);
        }

        /// <summary>
        /// Normalises to whole days and sizes the axis in days. Example: the 1st 00:00 to the 10th
        /// 23:59:59.999 differ by 9 whole days, so Maximum is 10. The label step grows with the
        /// span: 10 days → 1, 365 → 5, 2000 → 50.
        /// </summary>
        private void UpdateDaysAxisX(DateTime begin, DateTime end)
        {
            begin = LicStatGraphCtl.SetDateTimeLeft(begin);
            end = LicStatGraphCtl.SetDateTimeRight(end);

            ChartArea chartArea = this.chart.ChartAreas[0];
            chartArea.AxisX.Minimum = 0;
            chartArea.AxisX.Maximum = (end - begin).Days + 1;

            var interval = chartArea.AxisX.Maximum - chartArea.AxisX.Minimum;
            chartArea.AxisX.Interval = interval < 100 ? 1 : interval < 500 ? 5 : interval < 1000 ? 10 : interval < 5000 ? 50 : 100;
            chartArea.AxisX.CustomLabels.Clear();
        }

        private void UpdateDaysAxisX(TimeInterval bounds)
        {
            this.UpdateDaysAxisX(bounds.Begin, bounds.End);
        }

        /// <summary>
        /// Writes onto Y2 the share of the visible window spent at each level.
        /// </summary>
        private void UpdateLabelsAxisY2(TimeInterval bounds, List<LicensesTimeUsedInterval> list, int resetIntervalValue = -1)
        {
            Dictionary<int, long> intervalSheds = new Dictionary<int, long>();
            Axis axisY2 = this.chart.ChartAreas[0].AxisY2;
            foreach (var interval in list)
            {
                // The level is the number of licenses held. In all-items mode it is the item's row
                // (resetIntervalValue) while anything is held, and 0 otherwise.
                int iv = resetIntervalValue < 0 ? interval.Records.Count : (interval.Records.Count == 0) ? 0 : resetIntervalValue;
                if (iv > 0)
                {
                    // Trimming a copy keeps the stored timeline unchanged between redraws.
                    TimeInterval trimInterval = interval.Bounds.CreateCopy();
                    trimInterval.Trim(bounds);
                    // Durations are summed per level after clipping, so time outside the window
                    // does not count.
                    if (!intervalSheds.ContainsKey(iv)) intervalSheds.Add(iv, trimInterval.Duration.Ticks);
                    else intervalSheds[iv] += trimInterval.Duration.Ticks;
                }
            }
            foreach (var kvp in intervalSheds)
            {
                int index = kvp.Key;
                // Level 0 and levels without a Y2 label are skipped; labels of levels never
                // reached stay blank.
                if (index > axisY2.CustomLabels.Count || index == 0) continue;
                // Example: in a 10-day window, level 2 held for 2.5 days in total gives "25.0%".
                double val = bounds.Duration.Ticks == 0 ? 0 : (((double)kvp.Value) / bounds.Duration.Ticks) * 100;
                if (double.IsInfinity(val) || double.IsNaN(val)) val = 0;
                axisY2.CustomLabels[index - 1].Text = val.ToString("F1") + "%";
            }
        }

        /// <summary>
        /// Replaces all series with those of the current mode; Y2 percentages are written for the
        /// same intervals.
        /// </summary>
        private void Draw(TimeInterval bounds)
        {
            LicensesParsedLists list = this._licParsedRecords;

            this.chart.Series.Clear();

            switch (this._statType)
            {
                case StatTypes.Total:
                    {
                        string name = "TotalUsage";
                        Color color = Color.SteelBlue;
                        Series series = CreateSeries(name, color);
                        foreach (var kvp in list.TotalUsage)
                        {
                            this.AddIntervalToSeries(bounds, series, kvp);
                        }
                        this.UpdateLabelsAxisY2(bounds, list.TotalUsage);
                        this.chart.Series.Add(series);
                        break;
                    }
                case StatTypes.LicType:
                    FillSeriesForItems(bounds, list, list.LicTypeUsage, this.cmbLicTypes);
                    break;
                case StatTypes.User:
                    FillSeriesForItems(bounds, list, list.UserUsage, this.cmbUsers);
                    break;
            }
        }

        /// <summary>
        /// The key equal to a default Info's Limit string is dropped before drawing.
        /// rbLicTypeUsage_CheckedChanged skips the same key, so type rows line up with the combo.
        /// </summary>
        private void FillSeriesForItems(TimeInterval bounds, LicensesParsedLists list, Dictionary<string, List<LicensesTimeUsedInterval>> usage, ComboBox cmb)
        {
            /// exclude blocking keys to avoid displaying
            var ru_info = new LicRecord.Info();
            var usageNoBlocks = new Dictionary<string, List<LicensesTimeUsedInterval>>();
            foreach (var kvp in usage)
            {
                if (kvp.Key == ru_info.Limit.ToString()) continue;
                usageNoBlocks.Add(kvp.Key, kvp.Value);
            }
            // Index 0 means all items. An index of −1, which occurs right after the list is
            // cleared, also draws all items.
            if (cmb.SelectedIndex > 0)
            {
                FillSeriesForItem(bounds, usageNoBlocks, cmb);
            }
            else
            {
                FillSeriesForAllItems(bounds, usageNoBlocks);
            }
        }

        /// <summary>
        /// The combo text is used directly as the dictionary key, so combo items must come from the
        /// same keys as the usage dictionary.
        /// </summary>
        private void FillSeriesForItem(TimeInterval bounds, Dictionary<string, List<LicensesTimeUsedInterval>> usage, ComboBox cmb)
        {
            string name = cmb.Items[cmb.SelectedIndex].ToString();
            Color color = Color.SteelBlue;
            Series series = CreateSeries(name, color);
            List<LicensesTimeUsedInterval> tm = usage[name];
            foreach (var kvp in tm)
            {
                this.AddIntervalToSeries(bounds, series, kvp);
            }
            this.chart.Series.Add(series);

            this.UpdateLabelsAxisY2(bounds, tm);
        }

        /// <summary>
        /// Draws one row per item at a constant height n while it holds any license. n counts from
        /// 1 in enumeration order, matching the row labels PrepareAxisYForAllItems takes from combo
        /// indices 1 and up.
        /// </summary>
        private void FillSeriesForAllItems(TimeInterval bounds, Dictionary<string, List<LicensesTimeUsedInterval>> usage)
        {
            int n = 1;
            foreach (var kvp in usage)
            {
                string name = kvp.Key;
                Color color = Color.SteelBlue;
                Series series = CreateSeries(name, color);
                foreach (var v in kvp.Value)
                {
                    this.AddIntervalToSeries(bounds, series, v, v.Records.Count == 0 ? 0 : n);
                }
                this.chart.Series.Add(series);

                this.UpdateLabelsAxisY2(bounds, kvp.Value, n++);
            }
        }

        /// <summary>
        /// Maps an interval onto the X axis by proportion: x = xAxesLen × (t − bounds.Begin) /
        /// span, with msTotalAll measured in ticks. Example: in Year mode xAxesLen is 12, so an
        /// interval starting a quarter of the way into the window gets x = 3.
        /// </summary>
        private void AddIntervalToSeries(TimeInterval bounds, Series series, LicensesTimeUsedInterval interval, int resetIntervalValue = -1)
        {
            long msTotalAll = (bounds.End.Ticks - bounds.Begin.Ticks);
            ChartArea chartArea = this.chart.ChartAreas[0];
            int xAxesLen = (int)(chartArea.AxisX.Maximum - chartArea.AxisX.Minimum);
            // Adds three points: p0 and p1 at the interval start with the same value, and p2 at
            // its end.
            DataPoint p0 = new DataPoint(xAxesLen * ((interval.Bounds.Begin.Ticks - bounds.Begin.Ticks) / (double)msTotalAll), resetIntervalValue < 0 ? interval.Records.Count : resetIntervalValue);
            DataPoint p1 = new DataPoint(p0.XValue, resetIntervalValue < 0 ? interval.Records.Count : resetIntervalValue);
            DataPoint p2 = new DataPoint(xAxesLen * ((interval.Bounds.End.Ticks - bounds.Begin.Ticks) / (double)msTotalAll), resetIntervalValue < 0 ? interval.Records.Count : resetIntervalValue);
            // p0 is always transparent. An interval holding nothing makes all three transparent,
            // so zero-level stretches are not drawn.
            p0.Color = Color.Transparent;
            if (interval.Records.Count == 0)
                p2.Color = p1.Color = p0.Color;
            series.Points.Add(p0);
            series.Points.Add(p1);
            series.Points.Add(p2);
        }

        private static Series CreateSeries(string name, Color color)
        {
            // Each series is a StepLine whose points carry one Y value each.
            Series series = new Series(name, 1)
            {
                BackSecondaryColor = Color.White,
                BorderColor = Color.Transparent,
                BorderWidth = 6,
                ChartType = SeriesChartType.StepLine,
                Color = color,
                LabelBorderWidth = 1
            };
            return series;
        }

        /// <summary>
        /// Owner-draws items of all three combos, colouring license types defined on the server
        /// dark green.
        /// </summary>
        private void cmb_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox cmb = (ComboBox)sender;
            // DrawItem can arrive with an index outside the list, for example −1 for an empty
            // combo; nothing is drawn then.
            if (e.Index < 0 || e.Index >= cmb.Items.Count) return;

            Color color = e.ForeColor;
            if (sender == this.cmbLicTypes)
            {
                string title = this.cmbLicTypes.Items[e.Index].ToString();
                if (this._existingLicenseTypes.Contains(title))
                    color = Color.DarkGreen;
            }

            e.DrawBackground();
            using (Brush brush = new SolidBrush(color))
            {
                e.Graphics.DrawString(cmb.Items[e.Index].ToString(), cmb.Font, brush, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
            }
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Set while code writes both pickers, so their ValueChanged handlers return early and the
        /// caller redraws once after both values agree.
        /// </summary>
        private bool dtp_ValueChanged_ignored = false;

        /// <summary>
        /// Moves the window to the period containing the left picker's date, then redraws.
        /// </summary>
        private void cmbPeriod_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.dtp_ValueChanged_ignored = true; 
            try
            {
                this._dateIntervalType = (DateIntervalTypes)this.cmbPeriod.SelectedIndex;
                var d = this.dtpLeft.Value;
                switch (this._dateIntervalType)
                {
                    case DateIntervalTypes.Year:
                        this.dtpLeft.Value = LicStatGraphCtl.SetDateTimeLeft(new DateTime(d.Year, 1, 1));
                        this.dtpRight.Value = LicStatGraphCtl.SetDateTimeRight(new DateTime(d.Year, 12, 31));
                        // Pickers are user-editable only in Days mode.
                        this.dtpLeft.Enabled = this.dtpRight.Enabled = false;
                        break;
                    case DateIntervalTypes.Month:
                        this.dtpLeft.Value = LicStatGraphCtl.SetDateTimeLeft(new DateTime(d.Year, d.Month, 1));
                        this.dtpRight.Value = LicStatGraphCtl.SetDateTimeRight(new DateTime(d.Year, d.Month, DateTime.DaysInMonth(d.Year, d.Month)));
                        this.dtpLeft.Enabled = this.dtpRight.Enabled = false;
                        // UpdateView below prepares the axes again through PrepareAxises.
                        this.UpdateMonthAxisX(dtpLeft.Value);
                        break;
                    case DateIntervalTypes.Week:
                        // DayOfWeek counts from Sunday as 0, so this gives days since Monday;
                        // Sunday's −1 becomes 6. Example: a Wednesday (3) gives 2, stepping back
                        // to Monday.
                        int dw = (int)d.DayOfWeek - 1;
                        if (dw < 0) dw = 6;
                        var ndt = d.AddDays(-dw);
                        this.dtpLeft.Value = LicStatGraphCtl.SetDateTimeLeft(ndt);
                        // The right edge is the end of the day seven days after that Monday.
                        this.dtpRight.Value = LicStatGraphCtl.SetDateTimeRight(ndt.AddDays(7));
                        this.dtpLeft.Enabled = this.dtpRight.Enabled = false;
                        break;
                    case DateIntervalTypes.Days:
                        // The window spans nDays + 1 calendar days, starting on the left picker's
                        // day.
                        const int nDays = 9;
                        var ndt2 = d.AddDays(nDays);
                        this.dtpRight.Value = LicStatGraphCtl.SetDateTimeRight(ndt2);
                        this.dtpLeft.Value = LicStatGraphCtl.SetDateTimeLeft(ndt2.AddDays(-nDays));
                        this.dtpLeft.Enabled = this.dtpRight.Enabled = true;
                        this.UpdateDaysAxisX(dtpLeft.Value, dtpRight.Value);
                        break;
                }

                this.UpdateView();
            }
            finally
            {
                // The flag is reset to false rather than restored.
                this.dtp_ValueChanged_ignored = false;
            }
        }

        /// <summary>
        /// Shifts the window back by one period, keeping both edges at whole-day boundaries.
        /// </summary>
        private void pbMoveDataLeft_Click(object sender, EventArgs e)
        {
            this.dtp_ValueChanged_ignored = true;
            try
            {
                switch (this._dateIntervalType)
                {
                    case DateIntervalTypes.Year:
                        this.dtpLeft.Value = LicStatGraphCtl.SetDateTimeLeft(this.dtpLeft.Value.AddYears(-1));
                        this.dtpRight.Value = LicStatGraphCtl.SetDateTimeRight(this.dtpRight.Value.AddYears(-1));
                        break;
                    case DateIntervalTypes.Month:
                        {
                            DateTime ndt = this.dtpLeft.Value.AddMonths(-1);
                            // Steps to the first day of the previous month. Example: 1 March → 1
                            // Feb.
                            this.dtpLeft.Value = LicStatGraphCtl.SetDateTimeLeft(ndt.AddDays(-ndt.Day + 1));
                            ndt = this.dtpRight.Value;
                            // Subtracts the length of the right edge's own month. Example: 31
                            // March − 31 days = 28 Feb in a non-leap year.
                            this.dtpRight.Value = LicStatGraphCtl.SetDateTimeRight(this.dtpRight.Value.AddDays(-DateTime.DaysInMonth(ndt.Year, ndt.Month)));
                            this.UpdateMonthAxisX(dtpLeft.Value);
                            break;
                        }
                    case DateIntervalTypes.Week:
                        this.dtpLeft.Value = LicStatGraphCtl.SetDateTimeLeft(this.dtpLeft.Value.AddDays(-7.0));
                        this.dtpRight.Value = LicStatGraphCtl.SetDateTimeRight(this.dtpRight.Value.AddDays(-7.0));
                        break;
                    case DateIntervalTypes.Days:
                        this.dtpLeft.Value = LicStatGraphCtl.SetDateTimeLeft(this.dtpLeft.Value.AddDays(-1.0));
                        this.dtpRight.Value = LicStatGraphCtl.SetDateTimeRight(this.dtpRight.Value.AddDays(-1.0));
                        UpdateDaysAxisX(dtpLeft.Value, dtpRight.Value);
                        break;
                }

                this.UpdateView();
            }
            finally
            {
                this.dtp_ValueChanged_ignored = false;
            }
        }

        /// <summary>
        /// Shifts the window forward by one period.
        /// </summary>
        private void pbMoveDataRight_Click(object sender, EventArgs e)
        {
            this.dtp_ValueChanged_ignored = true;
            try
            {
                switch (this._dateIntervalType)
                {
                    case DateIntervalTypes.Year:
                        this.dtpLeft.Value = LicStatGraphCtl.SetDateTimeLeft(this.dtpLeft.Value.AddYears(1));
                        this.dtpRight.Value = LicStatGraphCtl.SetDateTimeRight(this.dtpRight.Value.AddYears(1));
                        break;
                    case DateIntervalTypes.Month:
                        {
                            DateTime ndt = this.dtpLeft.Value.AddMonths(1);
                            this.dtpLeft.Value = LicStatGraphCtl.SetDateTimeLeft(ndt.AddDays(-ndt.Day + 1));
                            // Adds the length of the following month. Example: 31 Jan plus
                            // February's 28 days = 28 Feb; from 28 Feb plus March's 31 days = 31
                            // Mar.
                            ndt = this.dtpRight.Value.AddMonths(1);
                            this.dtpRight.Value = LicStatGraphCtl.SetDateTimeRight(this.dtpRight.Value.AddDays(DateTime.DaysInMonth(ndt.Year, ndt.Month)));
                            break;
                        }
                    case DateIntervalTypes.Week:
                        this.dtpLeft.Value = LicStatGraphCtl.SetDateTimeLeft(this.dtpLeft.Value.AddDays(7.0));
                        this.dtpRight.Value = LicStatGraphCtl.SetDateTimeRight(this.dtpRight.Value.Add(new TimeSpan(7, 0, 0, 0, 0)));
                        break;
                    case DateIntervalTypes.Days:
                        this.dtpLeft.Value = LicStatGraphCtl.SetDateTimeLeft(this.dtpLeft.Value.AddDays(1.0));
                        this.dtpRight.Value = LicStatGraphCtl.SetDateTimeRight(this.dtpRight.Value.AddDays(1.0));
                        break;
                }

                this.UpdateView();
            }
            finally
            {
                this.dtp_ValueChanged_ignored = false;
            }
        }

        /// <summary>
        /// Handles user edits of the left picker, skipped while code is setting values.
        /// </summary>
        private void dtpLeft_ValueChanged(object sender, EventArgs e)
        {
            if (this.dtp_ValueChanged_ignored) return;
            // A left edge after the right edge is pulled back to the start of the day before the
            // right edge.
            if (this.dtpLeft.Value.CompareTo(this.dtpRight.Value) > 0)
            {
                this.dtp_ValueChanged_ignored = true;
                this.dtpLeft.Value = LicStatGraphCtl.SetDateTimeLeft(this.dtpRight.Value.AddDays(-1.0));
                this.dtp_ValueChanged_ignored = false;
            }

            this.UpdateView();
        }

        private void dtpRight_ValueChanged(object sender, EventArgs e)
        {
            if (this.dtp_ValueChanged_ignored) return;
            // A right edge before the left edge is pushed to the end of the day after the left
            // edge.
            if (this.dtpRight.Value.CompareTo(this.dtpLeft.Value) < 0)
            {
                this.dtp_ValueChanged_ignored = true;
                this.dtpRight.Value = LicStatGraphCtl.SetDateTimeRight(this.dtpLeft.Value.AddDays(1.0));
                this.dtp_ValueChanged_ignored = false;
            }

            this.UpdateView();
        }

        /// <summary>
        /// CheckedChanged also fires on the button losing its check; the early return lets only the
        /// newly checked mode redraw.
        /// </summary>
        private void rbLicTotalUsage_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.rbLicTotalUsage.Checked) return;

            this._statType = StatTypes.Total;

            var bounds = this.GetTimeBounds();

            this.PrepareAxises(bounds);
            this.Draw(bounds);
        }

        private void rbLicTypeUsage_CheckedChanged(object sender, EventArgs e)
        {
            // Visibility is set before the early return, so the combo also hides when another mode
            // is chosen.
            this.cmbLicTypes.Visible = this.rbLicTypeUsage.Checked;
            if (!this.rbLicTypeUsage.Checked) return;

            // The previous selection text is kept so it can be reselected after the list is
            // rebuilt.
            string selItem = this.cmbLicTypes.SelectedItem == null ? null : this.cmbLicTypes.SelectedItem.ToString();

            // _statType is set before Items.Clear and the selection change, because those fire
            // cmbLicTypes_SelectedIndexChanged, which redraws with the current mode.
            this._statType = StatTypes.LicType;

            this.cmbLicTypes.Items.Clear();
            this.cmbLicTypes.Items.Add("[All licenses]");
            var ru_info = new LicRecord.Info();
            foreach (var licType in this._licParsedRecords.LicTypes)
            {
                // The same key is skipped as in FillSeriesForItems, so combo rows and drawn rows
                // line up.
                if (licType.Key == ru_info.Limit.ToString()) continue;
                this.cmbLicTypes.Items.Add(licType.Key);
            }
            this.cmbLicTypes.SelectedItem = selItem == null ? cmbLicTypes.Items[0] : selItem;

            var bounds = this.GetTimeBounds();
            this.PrepareAxises(bounds);
            this.Draw(bounds);
        }

        private void rbLicUserUsage_CheckedChanged(object sender, EventArgs e)
        {
            this.cmbUsers.Visible = this.rbLicUserUsage.Checked;
            if (!this.rbLicUserUsage.Checked) return;

            // The previous user text is kept so it can be reselected after the list is rebuilt.
            string selItem = this.cmbUsers.SelectedItem == null ? null : this.cmbUsers.SelectedItem.ToString();

            // Set before the combo changes, since its SelectedIndexChanged redraws with the
            // current mode.
            this._statType = StatTypes.User;

            this.cmbUsers.Items.Clear();
            this.cmbUsers.Items.Add("[All users]");
            // Lists every host user from the parse, including users whose records were all
            // skipped.
            this.cmbUsers.Items.AddRange(this._licParsedRecords.Users.Keys.ToArray());
            this.cmbUsers.SelectedIndex = 0;
            this.cmbUsers.SelectedItem = selItem == null ? this.cmbUsers.Items[0] : selItem;

            var bounds = this.GetTimeBounds();
            this.PrepareAxises(bounds);
            this.Draw(bounds);
        }

        /// <summary>
        /// Redraws the user view for the new selection.
        /// </summary>
        private void cmbUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            var bounds = this.GetTimeBounds();
            this.PrepareAxises(bounds);
            this.Draw(bounds);
        }

        /// <summary>
        /// Redraws the type view for the new selection.
        /// </summary>
        private void cmbLicTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            var bounds = this.GetTimeBounds();
            this.PrepareAxises(bounds);
            this.Draw(bounds);
        }
    }
}
