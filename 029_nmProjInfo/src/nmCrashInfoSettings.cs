/*
 * Holds the display policy for crash points (a show mode, a rule for points not yet listed, and
 * the list itself). ConfirmPoint decides whether a given crash should be shown, and it records any
 * point it has not seen before. Because of that recording, the first decision for a point is
 * stored in its Checked flag. Later calls in ShowList mode then return that stored flag.
 */
using System;

namespace nmProjInfo
{
    [Serializable]
    public class nmCrashInfoSettings
    {
        public nmCrashInfoShowType        ShowType = nmCrashInfoShowType.ShowList;
        public nmCrashInfoUnknownShowType UnknownShowType = nmCrashInfoUnknownShowType.Show;
        public nmCrashInfoCln             InfoList = new nmCrashInfoCln();

        public nmCrashInfoSettings CreateCopy()
        {
            nmCrashInfoSettings retval = new nmCrashInfoSettings();

            retval.ShowType        = this.ShowType;
            retval.UnknownShowType = this.UnknownShowType;
            // The list is deep-copied, so the two settings objects do not share crash entries.
            retval.InfoList        = this.InfoList.CreateCopy();

            return retval;
        }


        public bool ConfirmPoint(int iCode, string sCaption, string sDescription, string sModelName, string sFileName, string sParamName, string sRefPoint, string sTaskName)
        {
            nmCrashInfo objCrashInfo_stub = null;

            return ConfirmPoint(iCode, sCaption, sDescription, sModelName, sFileName, sParamName, sRefPoint, sTaskName, out objCrashInfo_stub);
        }


        public bool ConfirmPoint(int iCode, string sCaption, string sDescription, string sModelName, string sFileName, string sParamName, string sRefPoint, string sTaskName, out nmCrashInfo objCrashInfo)
        {
            // Lookup and insertion run under one lock, so concurrent calls on the same instance
            // cannot both miss the lookup and add the same point twice.
            lock (this)
            {
                objCrashInfo = InfoList.Item(iCode, sDescription, sModelName, sFileName, sParamName, sRefPoint, sTaskName);
                bool bretval = false;

                switch (ShowType)
                {
                    case nmCrashInfoShowType.ShowAll:  bretval = true; break;
                    case nmCrashInfoShowType.HideAll:  bretval = false; break;
                    // In ShowList mode a known point returns its Checked flag. An unknown point is
                    // shown only when UnknownShowType is Show.
                    case nmCrashInfoShowType.ShowList: bretval = objCrashInfo == null ? nmCrashInfoUnknownShowType.Show == UnknownShowType : objCrashInfo.Checked; break;
                    default: bretval = false; break;
                }

                if (objCrashInfo == null)
                {
                    // Code -13 is forced to false for unknown points in every mode, so it is
                    // hidden and stored unchecked even under ShowAll.
                    if (-13 == iCode)
                    {
                        bretval = false; //Если время ожидания закрытия пользовательского окна истекло, и показ окна данного типа ошибки не включён.
                    }

                    objCrashInfo = InfoList.Item(InfoList.Add(new nmCrashInfo(bretval, iCode, sCaption, sDescription, sModelName, sFileName, sParamName, sRefPoint, sTaskName)));
                }

                // In ShowList mode this is the Checked flag, which for a new entry equals bretval.
                // ShowAll and HideAll ignore Checked, so a known unchecked point is still shown
                // under ShowAll.
                return nmCrashInfoShowType.ShowList == ShowType ? objCrashInfo.Checked : bretval;
            }
        }
    }
}
