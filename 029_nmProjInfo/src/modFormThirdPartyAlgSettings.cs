/*
 * iosoAgentInfo keeps an agent's address and SSL flag in XML attributes, while its login and
 * password live in nmRegInfo.UserInfo, keyed by the lowercased address. frmThirdPartyAlgSettings
 * edits an algorithm through the nmThirdPartyAlgSettings control. The CurrentAlgorithm setter
 * hands the control a copy, and Apply writes the edited property set back onto the caller's
 * object; CurrentAlgorithm2 hands over the object itself. Ok and Apply both commit and then raise
 * OnApply. The Set Default button only raises OnSetDefault.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using nmWinControls;
using norteNo;
using System.Diagnostics;


namespace nmProjInfo
{
    // Структура, которая хранит информацию об одном агенте
    [Serializable]
    public class iosoAgentInfo
    {
        /// <summary>
        /// Login and Password call ToLower on Address, so it must not be null. The "" default
        /// covers the parameterless constructor.
        /// </summary>
        public string Address = "";
        /// <summary>
        /// A value of -1 marks a missing or unparsable attribute, and Save does not write negative
        /// values.
        /// </summary>
        public int UseSsl;


        public iosoAgentInfo() { }

        public iosoAgentInfo(string address, int useSsl, int useLogin)
        {
            Address = address;
            UseSsl = useSsl;
            UseLogin = useLogin;
        }

        /// <summary>
        /// Address is assigned before Login and Password because their setters key the credential
        /// store by Address.
        /// </summary>
        public iosoAgentInfo(string address, int useSsl, int useLogin, string login, string password)
        {
            Address = address;
            UseSsl = useSsl;
            UseLogin = useLogin;
            Login = login;
            Password = password;
        }

        /// <summary>
        /// Only Address and UseSsl are read; UseLogin and the credentials are not. A missing
        /// attribute yields "", so Address becomes empty and the failed TryParse sets UseSsl to -1.
        /// </summary>
        public void Load(XmlElement elemAgent)
        {
            Address = elemAgent.GetAttribute("Address");
            var res = Int32.TryParse(elemAgent.GetAttribute("UseSsl"), out UseSsl);
            if (!res)
            {
                UseSsl = -1;
            }
        }

        /// <summary>
        /// A blank Address or a negative UseSsl is omitted, so saving and reloading a -1 UseSsl
        /// gives -1 again.
        /// </summary>
        public void Save(XmlElement elemAgent)
        {
            if (!String.IsNullOrWhiteSpace(Address))
            { elemAgent.SetAttribute("Address", Address); }
            if (UseSsl >= 0)
            { elemAgent.SetAttribute("UseSsl", UseSsl.ToString()); }
        }

        /// <summary>
        /// UseLogin is neither loaded nor saved by Load and Save.
        /// </summary>
        public int UseLogin;

        /// <summary>
        /// The getter returns "" without creating an entry, and the setter creates a lornetroLogin
        /// entry on first write. Addresses that differ only in case share one entry.
        /// </summary>
        public string Login
        {
            get
            {
                string AddressInLowerCase = Address.ToLower();
                if (nmRegInfo.UserInfo.ContainsKey(AddressInLowerCase))
                { return nmRegInfo.UserInfo[AddressInLowerCase].Login; }
                else
                { return ""; }
            }
            set
            {
                string AddressInLowerCase = Address.ToLower();
                if (!nmRegInfo.UserInfo.ContainsKey(AddressInLowerCase))
                { nmRegInfo.UserInfo.Add(AddressInLowerCase, new lornetroLogin()); }
                nmRegInfo.UserInfo[AddressInLowerCase].Login = value;
            }

        }
        /// <summary>
        /// Works like Login, but on the Password of the same shared entry.
        /// </summary>
        public string Password
        {
            get
            {
                string AddressInLowerCase = Address.ToLower();
                if (nmRegInfo.UserInfo.ContainsKey(AddressInLowerCase))
                { return nmRegInfo.UserInfo[AddressInLowerCase].Password; }
                else
                { return ""; }
            }
            set
            {
                string AddressInLowerCase = Address.ToLower();
                if (!nmRegInfo.UserInfo.ContainsKey(AddressInLowerCase))
                { nmRegInfo.UserInfo.Add(AddressInLowerCase, new lornetroLogin()); }
                nmRegInfo.UserInfo[AddressInLowerCase].Password = value;
            }
        }
    }


    public partial class frmThirdPartyAlgSettings : nmForm
    {
        /// <summary>
        /// The caller's algorithm, set through CurrentAlgorithm or CurrentAlgorithm2. Apply
        /// dereferences it, so one of these must be set first.
        /// </summary>
        private nmDynamicObject _objMain;

        /// <summary>
        /// Flags that combine with bitwise OR; All equals 3.
        /// </summary>
        public enum Options
        {
            None = 0,
            Apply = 0x1,
            SetDefault = 0x2,
            All = Apply | SetDefault
        }
        private Options _extendedOptions;

        public Options ExtendedOptions
        {
            get { return _extendedOptions; }
            set
            {
                // For example, Options.Apply shows only Apply, All shows both buttons, and None
                // hides both.
                pbApply.Visible = (value & Options.Apply) != 0;
                pbSetDefault.Visible = (value & Options.SetDefault) != 0;
                _extendedOptions = value;
            }
        }

        private void InitTextValues()
        {
            Text = nmMUI.nmMUISupportForm.nmTaskSetting_frmThirdPartyAlgSettings_Text;
            pbOk.Text = nmMUI.nmMUISupportForm.nmTaskSetting_frmThirdPartyAlgSettings_Button_pbOk_Text;
            pbCancel.Text = nmMUI.nmMUISupportForm.nmTaskSetting_frmThirdPartyAlgSettings_Button_pbCancel_Text;
            pbApply.Text = nmMUI.nmMUISupportForm.nmTaskSetting_frmThirdPartyAlgSettings_Button_pbApply_Text;
        }
        public frmThirdPartyAlgSettings()
        {
            InitializeComponent();
            InitTextValues();
        }

        #region Редактируемые свойства - перенаправление на nmThirdPartyAlgSettings

        public object CurrentAlgorithm
        {
            set
            {
                // A value that is not an nmDynamicObject throws InvalidCastException here.
                _objMain = (nmDynamicObject)value;
                // Редактируем копию алгоритма, исходный объект меняется только при применении
                nmDynamicObject algCopy = new nmDynamicObject();
                nmOptimizerAlg optimizerAlg = _objMain.GetOptimizerAlgObject().CreateCopy();
                // For embedded algorithms, _PathToDescFile is passed to the string loader;
                // otherwise it is passed to the file loader.
                if (optimizerAlg.isEmbedded)
                {
                    algCopy.LoadPropertiesFromLORNETROOptDescString(optimizerAlg._PathToDescFile);
                }
                else
                {
                    algCopy.LoadPropertiesFromLORNETROOptDescFile(optimizerAlg._PathToDescFile);
                }
                algCopy.SetOptimizerAlgObject(optimizerAlg);
                AlgSettings.CurrentAlgorithm = algCopy; // Установим текущий алгоритм
                // The label keeps its designer text when there is no help. It is also hidden in
                // the designer.
                if ("" != algCopy.HttpHelp) linkLabel.Text = algCopy.HttpHelp;
            }
        }

        public object CurrentAlgorithm2
        {
            set
            {
                _objMain = (nmDynamicObject)value;
                // No copy is made, so the control edits _objMain directly and Apply copies its
                // properties onto the same object.
                AlgSettings.CurrentAlgorithm = _objMain; // Установим текущий алгоритм
            }
        }

        public bool ToolbarVisible
        {
            get { return AlgSettings.ToolbarVisible; }
            set { AlgSettings.ToolbarVisible = value; }
        }

        public bool HeaderVisible
        {
            get { return AlgSettings.HeaderVisible; }
            set { AlgSettings.HeaderVisible = value; }
        }

        public string HeaderText
        {
            get { return AlgSettings.HeaderText; }
            set { AlgSettings.HeaderText = value; }
        }

        public string HeaderDescription
        {
            get { return AlgSettings.HeaderDescription; }
            set { AlgSettings.HeaderDescription = value; }
        }
        #endregion

        /// <summary>
        /// The control commits its edits first. If _objMain has no optimizer object, the method
        /// returns and the edits stay only in the control's object.
        /// </summary>
        private void Apply()
        {
            AlgSettings.Apply();
            nmOptimizerAlg mainAlg = _objMain.GetOptimizerAlgObject();
            if (mainAlg == null)
            {
                return;
            }
            nmOptimizerAlg editedAlg = ((nmDynamicObject)AlgSettings.CurrentAlgorithm).GetOptimizerAlgObject();
            // Only _sProperties is carried back from the edited copy; its other fields are
            // dropped.
            mainAlg._sProperties = editedAlg._sProperties;
            _objMain.SetOptimizerAlgObject(mainAlg);
        }

        #region свойства, дизайнерские
        public int PropertyDescFieldHeight
        {
            get { return AlgSettings.PropertyDescFieldHeight; }
            set { AlgSettings.PropertyDescFieldHeight = value; }
        }
        #endregion

        // Событие для применения настроек
        public event EventHandler OnApply;

        private void RaiseOnApply()
        {
            if (OnApply != null)
            {
                OnApply(this, new EventArgs());
            }
        }

        // Событие для сброса настроек на общие настройки по умолчанию
        public event EventHandler OnSetDefault;

        private void RaiseOnSetDefault()
        {
            if (OnSetDefault != null)
            {
                OnSetDefault(this, new EventArgs());
            }
        }

        // обработки нажатий кнопок применить/Ок/сброса
        private void pbApply_Click(object sender, EventArgs e)
        {
            Apply();
            RaiseOnApply();
        }

        /// <summary>
        /// Cancel closes through its DialogResult without Apply, so with CurrentAlgorithm the
        /// caller's object stays unchanged.
        /// </summary>
        private void pbOk_Click(object sender, EventArgs e)
        {
            Apply();
            RaiseOnApply();
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The label text is started through the shell, so a URL opens in the default handler.
            System.Diagnostics.Process.Start(linkLabel.Text);
        }

        /// <summary>
        /// The form itself changes nothing here; resetting is left to OnSetDefault subscribers.
        /// </summary>
        private void pbSetDefault_Click(object sender, EventArgs e)
        {
            RaiseOnSetDefault();
        }
    }
}
