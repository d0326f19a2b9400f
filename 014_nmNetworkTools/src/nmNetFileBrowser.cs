/*
 * A modal dialog for browsing a remote machine's volumes, shares, folders and files and picking
 * one or more files or one folder. Every navigation action calls GetFileListFromServer, which
 * fetches a listing string over the Clss network client or over SFTP, depending on the connection
 * mode. ParseFileList then splits that string into four lists, which SortAndAddToLV filters, sorts
 * and shows with image index 0 for volumes, 1 for folders, 2 for files and 5 for shares. tbPath
 * holds the current directory, and _bIsSharedFolder changes how paths are joined and how far up
 * navigation goes. Only one instance may exist at a time: the static Singleton is set by the
 * constructor and cleared on close or when ShowDialog aborts on a critical error.
 */
using System;
using nmShared;

using System.ComponentModel;

using System.Collections.Generic;

using System.Drawing;


using System.Windows.Forms;



namespace nmNetworkTools
{
    /// <summary>
    /// Выбор файла на другом конце соединения.
    /// </summary>
    public class nmNetFileBrowser : nmWinControls.nmForm
    {

        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.TextBox tbPath;
        private System.Windows.Forms.Button pbUpToOneLevel;
        private System.Windows.Forms.ListView lVFileList;
        private System.Windows.Forms.ColumnHeader chName;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Button pbRoot;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnlUp;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel pnlList;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel9;

        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Tokens of the listing format: the separator delimits entries, and each entry starts with
        /// one of the four type markers followed by the name; the SSH branch builds the same format
        /// so ParseFileList handles both sources.
        /// </summary>
        private static string cszSeparatorType = "<I&O*S%O>";
        private static string cszVolumeType = "<I&O*1S%O>";
        private static string cszFolderType = "<I&O*2S%O>";
        private static string cszFileType = "<I&O*3S%O>";
        private static string cszShareType = "<I&O*4S%O>";

        /// <summary>
        /// Rebuilt by ParseFileList on every successful listing; names are stored with '/' replaced
        /// by '\'.
        /// </summary>
        System.Collections.ArrayList _alVolumes = new System.Collections.ArrayList();
        System.Collections.ArrayList _alFolders = new System.Collections.ArrayList();
        System.Collections.ArrayList _alFiles = new System.Collections.ArrayList();
        System.Collections.ArrayList _alShares = new System.Collections.ArrayList();

        /// <summary>
        /// Written only by the WorkDirectory setter, with backslashes converted to '/'.
        /// </summary>
        string _sWorkDirectory = "/";
        /// <summary>
        /// True while browsing under a share path (entered from a share item, or a preselected name
        /// starting with two backslashes); it keeps doubled backslashes in joined paths and stops
        /// IOSOGetDirectoryName at the share root.
        /// </summary>
        bool _bIsSharedFolder = false;
        string _sRemoteFullFileName = "";
        string[] _remoteFullFileNames = new string[0];
        /// <summary>
        /// Set by nClnt_OnNtwrlErr; ShowDialog reads it after the first listing to decide whether
        /// to show the dialog at all.
        /// </summary>
        bool m_bCriticalErr = false;
        /// <summary>
        /// FileFilter is a case-insensitive substring match on file names and, when non-empty,
        /// replaces the extension filter in _extensions.
        /// </summary>
        string _sFileFilter = "";
        string _sExtFilter = "";
        List<string> _extensions = new List<string>();
        /// <summary>
        /// Re-entrancy guards so a second double-click or up-click is ignored while a listing
        /// request is still running.
        /// </summary>
        bool _lVFileList_DoubleClick_Called = false;
        bool _bIspbUpToOneLevel_Click = false;
        nmShared.IConnectionInfo _connection = null;
        bool _bFolderSelectMode = false;

        public static nmNetFileBrowser Singleton = null;
        /// <summary>
        /// Throws when another instance is still registered, so the previous dialog must be closed
        /// (which clears Singleton) before a new one is created.
        /// </summary>
        public nmNetFileBrowser() : base()
        {
            if (Singleton != null)
                throw new Exception("NetFileBrowser is singleton. Close and recreate it.");
            Singleton = this;

            InitializeComponent();
            // Must follow InitializeComponent because it writes into controls created there,
            // replacing the designer's default texts.
            InitTextValuesnmWinControlsnmNetFileBrowser();
        }

        bool _ignoreSchedule = false;
        /// <summary>
        /// Passes the flag through to RequestFileList in the Clss branch only.
        /// </summary>
        public nmNetFileBrowser(bool ignoreSchedule) : this()
        {
            _ignoreSchedule = ignoreSchedule;
        }


        /// <summary>
        /// Инициализация и локализация строк
        /// MUI поддержка
        /// </summary>
        private void InitTextValuesnmWinControlsnmNetFileBrowser()
        {
            this.Text = nmMUI.nmMUISupportForm.nmWinControls_nmNetFileBrowser_Text;
            this.pbOk.Text = nmMUI.nmMUISupportForm.nmWinControls_nmNetFileBrowser_Button_pbOk_Text;
            this.pbCancel.Text = nmMUI.nmMUISupportForm.nmWinControls_nmNetFileBrowser_Button_pbCancel_Text;
            this.pbUpToOneLevel.Text = nmMUI.nmMUISupportForm.nmWinControls_nmNetFileBrowser_Button_pbUpToOneLevel_Text;
            this.pbRoot.Text = nmMUI.nmMUISupportForm.nmWinControls_nmNetFileBrowser_Button_pbRoot_Text;

            this.chName.Text = nmMUI.nmMUISupportForm.nmWinControls_nmNetFileBrowser_ColumnHeader_chName_Text;
        }


        /// <summary>
        /// Adds the name that follows the marker when the marker occurs in sItem; the substring
        /// assumes the marker sits at the start. For example, the folder marker followed by "a/b"
        /// adds "a\b", while "." and ".." are dropped.
        /// </summary>
        private void CheckAndAddElem(System.Collections.ArrayList _alList, string sItem, string cszString)
        {
            if (sItem.IndexOf(cszString) >= 0)
            {
                string sTmp = sItem.Substring
                    (cszString.Length, sItem.Length - cszString.Length);

                if (sTmp != "." && sTmp != "..")
                    _alList.Add(sTmp.Replace("/", "\\"));
            }
        }

        /// <summary>
        /// Paired with StopService: started in ShowDialog, stopped on close or when ShowDialog
        /// aborts.
        /// </summary>
        private void StartService()
        {
            nmShared.nmCalcService.Start();
        }

        private void StopService()
        {
            nmShared.nmCalcService.Stop();
        }

        /// <summary>
        /// Dispatches on ConnectionMode; any mode other than Clss or SSH returns false. Only a
        /// successful fetch replaces the list view contents, so on failure the previous listing and
        /// tbPath stay as they were, and callers update tbPath only when this returns true.
        /// </summary>
        private bool GetFileListFromServer(string sPath)
        {
            bool bRes = false;

            lock (this)
            {
                string sFileList = "";
                if (_connection.ConnectionMode == nmShared.IosoConnectionModes.Clss)
                {
                    bRes = GetFileListFromServerByIOSONetworkCore(sPath, out sFileList);
                }
                else if (_connection.ConnectionMode == nmShared.IosoConnectionModes.SSH)
                {
                    bRes = GetFileListFromServerBySSH(sPath, out sFileList);
                }

                if (bRes)
                    ParseFileList(sFileList);
            }

            return bRes;
        }

        /// <summary>
        /// Lists one directory over SFTP with a 25-second timeout and encodes it in the shared
        /// listing format. Failures are reported through nClnt_OnNtwrlErr with an error code chosen
        /// by exception type, and the method then returns false.
        /// </summary>
        private bool GetFileListFromServerBySSH(string sPath, out string sFileList)
        {
            sFileList = "";
            bool bResult = false;

            try
            {
                ConnectionData data = COMNtwrkHlprClassSingleton.GetPreprocessedConnectionData(_connection);
                nmShared.lornetroSSHCommandConnectionInfo tempConnectorInfo = (nmShared.lornetroSSHCommandConnectionInfo)_connection;
                // Writes the preprocessed user name back into the shared connection object before
                // building the SSH.NET connection info.
                tempConnectorInfo.UserName = data.UserName;

                Renci.SshNet.ConnectionInfo connInfo = tempConnectorInfo.GetAsRenciConnectionInfo(data.Password);
                connInfo.Timeout = TimeSpan.FromSeconds(25);

                using (Renci.SshNet.SftpClient _sftpClient = new Renci.SshNet.SftpClient(connInfo))
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    // The leading separator makes the first parsed entry empty, which
                    // ParseFileList matches to no marker and so ignores.
                    sb.Append(cszSeparatorType);

                    _sftpClient.Connect();
                    _sftpClient.ChangeDirectory("/");

                    // An empty path means the top level; backslashes are turned into '/' for the
                    // server.
                    if (sPath == "")
                        sPath = "/";

                    foreach (var entry in _sftpClient.ListDirectory(sPath.Replace("\\", "/")))
                    {
                        // Entries that are neither directories nor regular files are not listed;
                        // "." and "..", if returned, are removed later by CheckAndAddElem.
                        if (entry.IsDirectory)
                        {
                            sb.Append(cszFolderType);
                            sb.Append(entry.Name);
                            sb.Append(cszSeparatorType);
                        }

                        if (entry.IsRegularFile)
                        {
                            sb.Append(cszFileType);
                            sb.Append(entry.Name);
                            sb.Append(cszSeparatorType);
                        }
                    }

                    sFileList = sb.ToString();

                    bResult = true;
                }
            }
            catch (Renci.SshNet.Common.SftpPathNotFoundException ex)
            {
                nClnt_OnNtwrlErr(null, 0, (int)nmSharedConst.nmNetworkLibErrCodes.NotValidFolder, ex.Message + nmMUI.nmMUISupport.SSH_BAD_CONNECTION_RECOMEND);
            }
            catch (Renci.SshNet.Common.SftpPermissionDeniedException ex)
            {
                nClnt_OnNtwrlErr(null, 0, (int)nmSharedConst.nmNetworkLibErrCodes.AccessDenied, ex.Message + nmMUI.nmMUISupport.SSH_BAD_CONNECTION_RECOMEND);
            }
            catch (Renci.SshNet.Common.SshAuthenticationException ex)
            {
                nClnt_OnNtwrlErr(null, 0, (int)nmSharedConst.nmNetworkLibErrCodes.UserIdentificationOnServerWasFailed, ex.Message);
                // Authentication, argument, timeout and connection failures also call
                // PostprocessConnections(true); path, permission and other errors do not.
                COMNtwrkHlprClassSingleton.PostprocessConnections(true);
            }
            catch (ArgumentException ex)
            {
                nClnt_OnNtwrlErr(null, 0, (int)nmSharedConst.nmNetworkLibErrCodes.UserIdentificationOnServerWasFailed, ex.Message);
                COMNtwrkHlprClassSingleton.PostprocessConnections(true);
            }
            catch (Renci.SshNet.Common.SshOperationTimeoutException ex)
            {
                nClnt_OnNtwrlErr(null, 0, (int)nmSharedConst.nmNetworkLibErrCodes.ServerIsNotExist, ex.Message + nmMUI.nmMUISupport.SSH_BAD_CONNECTION_RECOMEND);
                COMNtwrkHlprClassSingleton.PostprocessConnections(true);
            }
            catch (Renci.SshNet.Common.SshConnectionException ex)
            {
                nClnt_OnNtwrlErr(null, 0, (int)nmSharedConst.nmNetworkLibErrCodes.ServerIsNotExist, ex.Message + nmMUI.nmMUISupport.SSH_BAD_CONNECTION_RECOMEND);
                COMNtwrkHlprClassSingleton.PostprocessConnections(true);
            }
            catch (System.Exception ex)
            {
                nClnt_OnNtwrlErr(null, 0, (int)nmSharedConst.nmNetworkLibErrCodes.InternalError, ex.Message);
            }

            return bResult;
        }

        /// <summary>
        /// Makes a fresh network client per request and decodes the reply as Unicode text.
        /// Exceptions from the request are swallowed, and any failure is then reported from
        /// LastErrorInfo. Returns true only for a non-empty listing.
        /// </summary>
        private bool GetFileListFromServerByIOSONetworkCore(string sPath, out string sFileList)
        {
            sFileList = "";
            nmNtwrkClient _nClnt = new nmNtwrkClient(nmNtwrkClient.OBJECTS_ID_LIST.nmNetFileBrowserID, "NetFileBrowser");
            _nClnt.LogIsLocked = false;

            try
            {
                sFileList = nmShared2.nmFileHelper.StringFromByteArray(_nClnt.RequestFileList(1, _connection, sPath, _ignoreSchedule), nmSharedConst.nmFileEncoding.Unicode);

                // This early return leaves before the error check and the shutdown below.
                if (sFileList == null || sFileList == "")
                {
                    return false;
                }
            }
            catch { }

            if (_nClnt.LastErrorInfo.ErrCode != (int)nmSharedConst.nmNetworkLibErrCodes.OK)
            {
                nClnt_OnNtwrlErr(null, _nClnt.LastErrorInfo.ErrModelID, _nClnt.LastErrorInfo.ErrCode, _nClnt.LastErrorInfo.ErrStr);
            }

            _nClnt.ShutdownAllServers(false);
            _nClnt.Dispose();
            _nClnt = null;

            return sFileList != null && sFileList != "";
        }

        /// <summary>
        /// Splits the listing at each separator and offers every piece to all four markers.
        /// Example: with S as separator, "S" + folder marker + "docs" + "S" + file marker + "a.txt"
        /// gives pieces "", folder "docs" and file "a.txt". When no separator follows, iFindIndex
        /// becomes the string length, which takes the last piece and ends the loop; a trailing
        /// separator gives a final empty piece.
        /// </summary>
        private void ParseFileList(string sFileList)
        {
            lVFileList.Items.Clear();

            _alVolumes.Clear();
            _alFolders.Clear();
            _alFiles.Clear();
            _alShares.Clear();

            int iFindIndex = 0;
            int iStartFindIndex = 0;

            do
            {
                iFindIndex = sFileList.IndexOf(cszSeparatorType, iStartFindIndex);

                if (iFindIndex < 0)
                    iFindIndex = sFileList.Length;

                string sCurItem = sFileList.Substring(iStartFindIndex, iFindIndex - iStartFindIndex);

                CheckAndAddElem(_alVolumes, sCurItem, cszVolumeType);
                CheckAndAddElem(_alFolders, sCurItem, cszFolderType);
                CheckAndAddElem(_alFiles, sCurItem, cszFileType);
                CheckAndAddElem(_alShares, sCurItem, cszShareType);

                iStartFindIndex = iFindIndex + cszSeparatorType.Length;
            } while (iFindIndex < sFileList.Length);

            // Display order is volumes, folders, shares, then files; files are left out in
            // folder-select mode.
            if (_alVolumes.Count != 0)
                SortAndAddToLV(_alVolumes, 0);
            if (_alFolders.Count != 0)
                SortAndAddToLV(_alFolders, 1);
            if (_alShares.Count != 0)
                SortAndAddToLV(_alShares, 5);
            if (_alFiles.Count != 0 && _bFolderSelectMode == false)
                SortAndAddToLV(_alFiles, 2);
        }

        /// <summary>
        /// Filters apply only to files (image index 2). A non-empty FileFilter takes precedence
        /// over the extension list. An empty entry in _extensions, which comes from "*.*", matches
        /// every name because EndsWith("") is true. The remaining names are sorted with the
        /// ArrayList default comparer and appended with the given image index.
        /// </summary>
        private void SortAndAddToLV(System.Collections.ArrayList _alList, int iImageIndex)
        {
            if (iImageIndex == 2 && _sFileFilter != "")
            {
                System.Collections.ArrayList alNewList = new System.Collections.ArrayList();
                for (int i = 0; i < _alList.Count; i++)
                {
                    // 1.0.0.31 fix #502 добавить возможность параметра -fi фильтра по маске имени файла
                    if(_alList[i].ToString().ToLower().IndexOf(_sFileFilter.ToLower())!=-1)
                        alNewList.Add(_alList[i]);
                }
                // Example: FileFilter "log" keeps "App.LOG.txt" and drops "readme.md".
                _alList = alNewList;
            }
            if (iImageIndex == 2 && _sFileFilter == "" && _extensions.Count>0)
            {
                System.Collections.ArrayList alNewList = new System.Collections.ArrayList();
                for (int i = 0; i < _alList.Count; i++)
                {
                    string sItemText = _alList[i].ToString();
                    sItemText = sItemText.ToLower();
                    foreach (string _ex in _extensions)
                    {
                        if (sItemText.EndsWith(_ex, StringComparison.InvariantCultureIgnoreCase))
                        {
                            alNewList.Add(_alList[i]);
                            break;
                        }
                    }
                }
                _alList = alNewList;
            }

            _alList.Sort ();
            for (int i = 0; i < _alList.Count; i++)
            {
                lVFileList.Items.Add(_alList[i].ToString(), iImageIndex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmNetFileBrowser));
            this.lVFileList = new System.Windows.Forms.ListView();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.pbOk = new System.Windows.Forms.Button();
            this.pbCancel = new System.Windows.Forms.Button();
            this.tbPath = new System.Windows.Forms.TextBox();
            this.pbUpToOneLevel = new System.Windows.Forms.Button();
            this.pbRoot = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlUp = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlList = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.pnlUp.SuspendLayout();
            this.panel3.SuspendLayout();
            this.pnlList.SuspendLayout();
            this.panel9.SuspendLayout();
            this.SuspendLayout();
            // 
            // lVFileList
            // 
            this.lVFileList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName});
            this.lVFileList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpString(this.lVFileList, "Список файлов в выбранном каталоге");
            this.lVFileList.HideSelection = false;
            this.lVFileList.Location = new System.Drawing.Point(10, 0);
            this.lVFileList.Name = "lVFileList";
            this.helpProvider.SetShowHelp(this.lVFileList, false);
            this.lVFileList.Size = new System.Drawing.Size(614, 292);
            this.lVFileList.SmallImageList = this.imageList;
            this.lVFileList.TabIndex = 0;
            this.lVFileList.UseCompatibleStateImageBehavior = false;
            this.lVFileList.View = System.Windows.Forms.View.Details;
            this.lVFileList.SelectedIndexChanged += new System.EventHandler(this.lVFileList_SelectedIndexChanged);
            this.lVFileList.DoubleClick += new System.EventHandler(this.lVFileList_DoubleClick);
            // 
            // chName
            // 
            this.chName.Text = "Имя";
            this.chName.Width = 615;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "sharedocuments.ico");
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
            this.pbOk.Location = new System.Drawing.Point(439, 9);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, false);
            this.pbOk.Size = new System.Drawing.Size(87, 28);
            this.pbOk.TabIndex = 1;
            this.pbOk.Text = "ОК";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
            this.pbCancel.Location = new System.Drawing.Point(535, 9);
            this.pbCancel.Name = "pbCancel";
            this.helpProvider.SetShowHelp(this.pbCancel, false);
            this.pbCancel.Size = new System.Drawing.Size(87, 28);
            this.pbCancel.TabIndex = 2;
            this.pbCancel.Text = "Отмена";
            this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
            // 
            // tbPath
            // 
            this.tbPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider.SetHelpString(this.tbPath, "Путь до каталога");
            this.tbPath.Location = new System.Drawing.Point(0, 9);
            this.tbPath.Name = "tbPath";
            this.tbPath.ReadOnly = true;
            this.helpProvider.SetShowHelp(this.tbPath, false);
            this.tbPath.Size = new System.Drawing.Size(547, 22);
            this.tbPath.TabIndex = 3;
            // 
            // pbUpToOneLevel
            // 
            this.pbUpToOneLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider.SetHelpString(this.pbUpToOneLevel, "Подняться на уровень вверх");
            this.pbUpToOneLevel.Location = new System.Drawing.Point(557, 9);
            this.pbUpToOneLevel.Name = "pbUpToOneLevel";
            this.helpProvider.SetShowHelp(this.pbUpToOneLevel, false);
            this.pbUpToOneLevel.Size = new System.Drawing.Size(29, 28);
            this.pbUpToOneLevel.TabIndex = 4;
            this.pbUpToOneLevel.Text = "..";
            this.toolTip.SetToolTip(this.pbUpToOneLevel, "Подняться на уровень вверх");
            this.pbUpToOneLevel.Click += new System.EventHandler(this.pbUpToOneLevel_Click);
            // 
            // pbRoot
            // 
            this.pbRoot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider.SetHelpString(this.pbRoot, "Подняться до корневого каталога");
            this.pbRoot.Location = new System.Drawing.Point(586, 9);
            this.pbRoot.Name = "pbRoot";
            this.helpProvider.SetShowHelp(this.pbRoot, false);
            this.pbRoot.Size = new System.Drawing.Size(29, 28);
            this.pbRoot.TabIndex = 5;
            this.pbRoot.Text = "\\";
            this.toolTip.SetToolTip(this.pbRoot, "Подняться до корневого каталога");
            this.pbRoot.Click += new System.EventHandler(this.pbRoot_Click);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // pnlUp
            // 
            this.pnlUp.Controls.Add(this.panel3);
            this.pnlUp.Controls.Add(this.panel2);
            this.pnlUp.Controls.Add(this.panel1);
            this.pnlUp.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlUp.Location = new System.Drawing.Point(0, 0);
            this.pnlUp.Name = "pnlUp";
            this.pnlUp.Size = new System.Drawing.Size(634, 46);
            this.pnlUp.TabIndex = 6;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panel5);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Controls.Add(this.tbPath);
            this.panel3.Controls.Add(this.pbRoot);
            this.panel3.Controls.Add(this.pbUpToOneLevel);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(10, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(614, 46);
            this.panel3.TabIndex = 7;
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel5.Location = new System.Drawing.Point(0, 37);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(614, 9);
            this.panel5.TabIndex = 1;
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(614, 9);
            this.panel4.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(624, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(10, 46);
            this.panel2.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(10, 46);
            this.panel1.TabIndex = 0;
            // 
            // pnlList
            // 
            this.pnlList.Controls.Add(this.lVFileList);
            this.pnlList.Controls.Add(this.panel8);
            this.pnlList.Controls.Add(this.panel7);
            this.pnlList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlList.Location = new System.Drawing.Point(0, 46);
            this.pnlList.Name = "pnlList";
            this.pnlList.Size = new System.Drawing.Size(634, 292);
            this.pnlList.TabIndex = 7;
            // 
            // panel8
            // 
            this.panel8.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel8.Location = new System.Drawing.Point(624, 0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(10, 292);
            this.panel8.TabIndex = 1;
            // 
            // panel7
            // 
            this.panel7.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(10, 292);
            this.panel7.TabIndex = 0;
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.pbOk);
            this.panel9.Controls.Add(this.pbCancel);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel9.Location = new System.Drawing.Point(0, 338);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(634, 46);
            this.panel9.TabIndex = 8;
            // 
            // nmNetFileBrowser
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(634, 384);
            this.Controls.Add(this.pnlList);
            this.Controls.Add(this.panel9);
            this.Controls.Add(this.pnlUp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "nmNetFileBrowser";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Обзор файлов компьютера";
            this.Closed += new System.EventHandler(this.nmNetFileBrowser_Closed);
            this.pnlUp.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.pnlList.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Returns OK in every case. RecordAlreadyExists and RecordIsNotExist are ignored silently.
        /// Missing-file and folder errors are shown but left non-critical. Every other code sets
        /// m_bCriticalErr and, when it happens during ShowDialog's first listing, makes ShowDialog
        /// return Cancel.
        /// </summary>
        private int nClnt_OnNtwrlErr(object sender, int iModelID, int iErrCode, string sErrStr)
        {
            nmSharedConst.nmNetworkLibErrCodes eErrCode = (nmSharedConst.nmNetworkLibErrCodes)iErrCode;

            if (nmSharedConst.nmNetworkLibErrCodes.RecordAlreadyExists == eErrCode ||
                nmSharedConst.nmNetworkLibErrCodes.RecordIsNotExist == eErrCode)
                return (int)nmSharedConst.nmNetworkLibErrCodes.OK;
            
            if (nmSharedConst.nmNetworkLibErrCodes.FileIsNotExist == eErrCode ||
                nmSharedConst.nmNetworkLibErrCodes.NotValidFolder == eErrCode ||
                nmSharedConst.nmNetworkLibErrCodes.FolderIsNotExist == eErrCode)
                m_bCriticalErr = false;
            else
                m_bCriticalErr = true;
            
            string sErrDesc = nmShared.nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, eErrCode, sErrStr, null);
            nmWinControls.nmMessageBox.Show(Form.ActiveForm, sErrDesc, Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);

            return (int)nmSharedConst.nmNetworkLibErrCodes.OK;
        }

        private void pbOk_Click(object sender, System.EventArgs e)
        {
            // Cleared first so the button's designer DialogResult of OK does not close the form
            // when the checks below reject the selection.
            this.DialogResult = DialogResult.None;
            if (lVFileList.SelectedItems == null || lVFileList.SelectedItems.Count <= 0)
                return;

            // Only the first selected item's type is checked; with Multiselect, the other selected
            // items are joined into paths as they are.
            if (_bFolderSelectMode == false && lVFileList.SelectedItems[0].ImageIndex != 2)//2 == FILE
                return;

            if (_bFolderSelectMode == true && lVFileList.SelectedItems[0].ImageIndex != 1)  //1 == FOLDER
                return;

            _remoteFullFileNames = new string[lVFileList.SelectedItems.Count];

            for (int i = 0; i < lVFileList.SelectedItems.Count; i++)
            {
                ListViewItem curItem = lVFileList.SelectedItems[i];

                // Example: tbPath "C:\data" and item "a.txt" give "C:\data\a.txt". With tbPath
                // "\\srv\share", the doubled backslash is kept because the collapse below is
                // skipped for shares.
                string sRemoteFullFileName = tbPath.Text + "\\" + curItem.Text;

                if (_bIsSharedFolder == false)
                    sRemoteFullFileName = sRemoteFullFileName.Replace("\\\\", "\\");

                _remoteFullFileNames[i] = sRemoteFullFileName;

                if (i == 0)
                    _sRemoteFullFileName = sRemoteFullFileName;
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Volumes and shares become the new top path. Folders are joined to tbPath or resolved
        /// through IOSOGetDirectoryName for "." and "..". Files do nothing. Any exception falls
        /// back to the top-level listing.
        /// </summary>
        private void lVFileList_DoubleClick (object sender, System.EventArgs e)
        {
            if (_lVFileList_DoubleClick_Called)
                return;
            else
                _lVFileList_DoubleClick_Called = true;

            try
            {
                if (lVFileList.SelectedItems == null || lVFileList.SelectedItems.Count <= 0)
                    return;

                if (lVFileList.SelectedItems[0].ImageIndex == 0 || //0 == VOLUME
                    lVFileList.SelectedItems[0].ImageIndex == 5)   //5 == SHARE                
                {
                    // The share flag follows the kind of root chosen: false for a volume, true for
                    // a share.
                    _bIsSharedFolder = lVFileList.SelectedItems[0].ImageIndex == 0 ? false : true; 
                    //5 == SHARE
                    string sNewDir = lVFileList.SelectedItems[0].Text;
                    GetFileListFromServer(sNewDir);
                    // Set even if the listing failed, unlike the folder branches below.
                    tbPath.Text = sNewDir;

                    return;
                }

                if (lVFileList.SelectedItems[0].ImageIndex == 1) //1 == FOLDER
                {
                    try
                    {
                        string sNewDir = lVFileList.SelectedItems[0].Text;

                        if (_bIsSharedFolder == false)
                        {
                            // Example: tbPath "C:\data" and "logs" give "C:\data\logs"; a name
                            // containing ':' after its first character is taken as an absolute
                            // path.
                            sNewDir = (sNewDir == ".." || sNewDir == ".") ?
                                IOSOGetDirectoryName(tbPath.Text) : (sNewDir.IndexOf(":") > 0) ? 
                                sNewDir : tbPath.Text + "\\" + sNewDir;
                            
                            sNewDir = sNewDir.Replace("\\\\", "\\");

                            // The trailing backslash is sent to the server, but tbPath keeps the
                            // path without it.
                            if (GetFileListFromServer(sNewDir + "\\"))
                                tbPath.Text = sNewDir.Replace("/", "\\").Replace("\\\\", "\\");
                        }
                        else
                        {
                            sNewDir = tbPath.Text + "\\" + sNewDir;
                            if (GetFileListFromServer(sNewDir))
                                tbPath.Text = sNewDir;
                        }
                    }
                    catch
                    {
                        GetFileListFromServer("");
                        tbPath.Text = "";
                    }

                    return;
                }
            }
            finally
            {
                // Runs on every exit, including the early returns, so the guard is always
                // released.
                _lVFileList_DoubleClick_Called = false;
            }
        }

        /// <summary>
        /// Moves tbPath to its parent through IOSOGetDirectoryName, updating tbPath only when the
        /// listing succeeds, then recomputes the OK state because the list was rebuilt.
        /// </summary>
        private void pbUpToOneLevel_Click(object sender, System.EventArgs e)
        {
            if (_bIspbUpToOneLevel_Click)
                return;
            else
            {
                try
                {
                    _bIspbUpToOneLevel_Click = true;

                    string sText = IOSOGetDirectoryName(tbPath.Text);
                    if (GetFileListFromServer(sText))
                        tbPath.Text = sText;
                }
                catch
                {
                    GetFileListFromServer("");
                    tbPath.Text = "";
                }
                finally
                {
                    _bIspbUpToOneLevel_Click = false;
                }

                lVFileList_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// Cuts the text at the last backslash. Example: "C:\data\logs" gives "C:\data", and "C:"
        /// is returned unchanged. In share mode, "\\srv\share" has two segments and is returned as
        /// is, so going up stops at the share root.
        /// </summary>
        private string IOSOGetDirectoryName(string sText)
        {
            string sNewText = sText;

            if (_bIsSharedFolder &&
                sText.Split("\\".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Length <= 2)
                return sNewText;

            int iStrIndex = sText.LastIndexOf("\\");

            if (iStrIndex == -1)
                sNewText = sText;
            else
                sNewText = sText.Remove(iStrIndex);

            return sNewText;
        }

        /// <summary>
        /// An empty path asks for the top level; the SSH branch maps it to "/".
        /// </summary>
        private void pbRoot_Click(object sender, System.EventArgs e)
        {
            GetFileListFromServer("");
            tbPath.Text = "";
            lVFileList_SelectedIndexChanged(null, null);
        }
        #region Public's property
        /// <summary>
        /// Must be set before ShowDialog, which calls its ToString and reads its ConnectionMode.
        /// </summary>
        public nmShared.IConnectionInfo Connection
        {
            get
            {
                return _connection;
            }
            set
            {
                _connection = value;
            }
        }

        public string WorkDirectory
        {
            set
            {
                _sWorkDirectory = value.Replace("\\", "/");
            }
        }

        /// <summary>
        /// Serves as input, naming the path ShowDialog opens at and the item it preselects, and as
        /// output, holding the first selected path after OK.
        /// </summary>
        public string RemoteFullFileName
        {
            get { return _sRemoteFullFileName; }
            set { _sRemoteFullFileName = value; }
        }

        /// <summary>
        /// Read when the listing is parsed and by the OK checks, so set it before ShowDialog.
        /// </summary>
        public bool FolderSelectMode
        {
            get { return _bFolderSelectMode; }
            set { _bFolderSelectMode = value; }
        }

        public string[] RemoteFullFileNames
        {
            get
            {
                return _remoteFullFileNames;
            }
            set
            {
                _remoteFullFileNames = value;
            }
        }

        public bool Multiselect
        {
            get
            {
                return this.lVFileList.MultiSelect;
            }
            set
            {
                this.lVFileList.MultiSelect = value;
            }
        }

        public string FileFilter
        {
            set
            {
                _sFileFilter = value;
            }
        }

        /// <summary>
        /// Parses a file-dialog filter into extensions taken from every second part. Example:
        /// "Text|*.txt;*.log|All|*.*" keeps ".txt", ".log" and "" (which matches all). Without '|',
        /// the whole string is one pattern, so "*.csv" gives ".csv".
        /// </summary>
        public string ExtFilter
        {
            set
            {
                _sExtFilter = value;

                _extensions = new List<string>();

                string[] parts;

                if (_sExtFilter.IndexOf("|") != -1)
                {
                    parts = _sExtFilter.Split(new char[]{'|'}, StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    // Index 0 stays null and is skipped, because the loop reads only odd indexes.
                    parts = new string[2];
                    parts[1] = _sExtFilter;
                }

                for (int i = 1; i < parts.Length; i += 2)
                {
                    string str = parts[i];

                    if (str.IndexOf(";") != -1)
                    {
                        string[] parts2 = str.Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string st in parts2)
                        {
                            _extensions.Add(st.Trim() == "*.*" ? "" : st.Replace("*.", ".").Trim());
                        }
                    }
                    else
                    {
                        _extensions.Add(str.Trim() == "*.*" ? "" : str.Replace("*.", ".").ToLower().Trim());
                    }
                }
            }
        }

        /// <summary>
        /// ShowDialog later appends the connection text to this caption.
        /// </summary>
        public string DialogCaption
        {
            set
            {
                this.Text = value;
            }
        }
        #endregion Public's property

        /// <summary>
        /// Selects the first item whose text matches exactly, which raises SelectedIndexChanged and
        /// updates OK. With no match, it recomputes OK directly.
        /// </summary>
        private void SelectLVItem(string sSelectedText)
        {
            for (int i = 0; i < lVFileList.Items.Count; i++)
            {
                if (lVFileList.Items[i].Text == sSelectedText)
                {
                    lVFileList.Items[i].Selected = true;
                    return;
                }
            }

            lVFileList_SelectedIndexChanged(null, null);
        }

        #region Public Functions
        public DialogResult ShowDialog()
        {
            return ShowDialog(System.Windows.Forms.Form.ActiveForm);
        }

        /// <summary>
        /// Starts the service, lists the folder that holds RemoteFullFileName and preselects the
        /// name in it. It falls back to the top level on a non-critical failure or any exception,
        /// and returns Cancel without showing the form after a critical error.
        /// </summary>
        public DialogResult ShowDialog(Control owner)
        {
            StartService();

            this.Text += " " + _connection.ToString();

            m_bCriticalErr = false;

            try
            {
                // An empty name throws on purpose so the catch below opens the top level.
                if (_sRemoteFullFileName == null || _sRemoteFullFileName == "")
                    throw new Exception();

                // A name starting with two backslashes is treated as a share path.
                _bIsSharedFolder = _sRemoteFullFileName[0] == '\\' && _sRemoteFullFileName[1] == '\\';
                string sPath = IOSOGetDirectoryName(_sRemoteFullFileName);

                if (GetFileListFromServer(sPath + "\\"))
                {
                    tbPath.Text = sPath;

                    SelectLVItem(System.IO.Path.GetFileName(_sRemoteFullFileName));
                }
                else if (!m_bCriticalErr)
                {
                    GetFileListFromServer("");
                    tbPath.Text = "";
                }
            }
            catch
            {
                GetFileListFromServer("");
                tbPath.Text = "";
            }

            if (m_bCriticalErr)
            {
                StopService();
                // Mirrors the Closed handler, because the form is never shown and so will not
                // raise Closed.
                Singleton = null;
                return DialogResult.Cancel;
            }

            return base.ShowDialog(owner);
        }
        #endregion Public Functions

        /// <summary>
        /// OK is enabled only when the first selected item is a file in file mode, or a folder in
        /// folder-select mode.
        /// </summary>
        private void lVFileList_SelectedIndexChanged (object sender, System.EventArgs e)
        {
            if (lVFileList.SelectedItems == null || lVFileList.SelectedItems.Count <= 0)
            {
                pbOk.Enabled = false;
                return;
            }

            pbOk.Enabled = (_bFolderSelectMode == false && lVFileList.SelectedItems[0].ImageIndex == 2) /*2 == FILE*/ ||
                (_bFolderSelectMode == true && lVFileList.SelectedItems[0].ImageIndex == 1) /* 1== FOLDER*/ ? true : false; 
        }


        /// <summary>
        /// Clearing Singleton here is what allows a new instance to be constructed.
        /// </summary>
        private void nmNetFileBrowser_Closed (object sender, System.EventArgs e)
        {
            StopService ();
            Singleton = null;
        }

        /// <summary>
        /// Closing comes from the button's designer DialogResult of Cancel, not from this handler.
        /// </summary>
        private void pbCancel_Click (object sender, System.EventArgs e)
        {

        }
    }
}
