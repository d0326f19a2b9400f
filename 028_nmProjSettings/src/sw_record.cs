using System;

namespace nmProjSettings
{
    /// <summary>
    /// A CAD or CAE program offered by dlgCADandFVWizard: its model type, name, project file
    /// filter, the geometry formats it exchanges and whether it can create a new project. A new
    /// record exchanges every format and creates nothing.
    /// </summary>
    public class sw_record
    {
        public Guid _type;
        public string _name;
        public string _filter;

        public bool IsSupportIGES = true;
        public bool IsSupportVRLM = true;
        public bool IsSupportSTL = true;
        public bool IsSupportSTEP = true;
        public bool IsSupportPARASOLID = true;
        public bool IsSupportC3D = true;
        public bool IsSupportCreate = false;

        public sw_record(Guid type, string name, string filter)
        {
            _type = type;
            _name = name;
            _filter = filter;
        }

        /// <summary>A record of no program whose format flags all equal support.</summary>
        public static sw_record CreateEmpty(bool support)
        {
            sw_record r = new sw_record(Guid.Empty, "", "");
            r.IsSupportIGES = r.IsSupportVRLM = r.IsSupportSTL = r.IsSupportSTEP = r.IsSupportPARASOLID = r.IsSupportC3D = support;
            return r;
        }

        public void SetAllSupportToFalse()
        {
            IsSupportIGES = IsSupportVRLM = IsSupportSTL = IsSupportSTEP = IsSupportPARASOLID = IsSupportC3D = IsSupportCreate = false;
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
