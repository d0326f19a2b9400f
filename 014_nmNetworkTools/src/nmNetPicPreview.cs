/*
 * Shows a model's preview, either an HTML page in a WebBrowser or an image in a PictureBox,
 * fetched over a network connection. LoadPreview runs LoadContent on a worker thread while a modal
 * wait dialog is shown, then ApplyContent displays the result and records it. Loaded content is
 * kept per model ID in static caches shared by all instances. Each instance also remembers the
 * path and connection used per model, so pbRefresh can reload it. UpdatePreview decides between
 * reusing cached content and loading again.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using nmWinControls;
using nmShared;
using nmMUI;
using System.Collections.Generic;

using System.IO;
using System.Globalization;

using nmSharedConst;
using iosoLog;
using norteNo;

namespace nmNetworkTools
{
   public partial class nmNetPicPreview : UserControl
   {
      /// <summary>
      /// Result of one load: Html when IsHtml is set, otherwise Image.
      /// </summary>
      private sealed class PreviewContent
      {
         public bool IsHtml;
         public System.Drawing.Image Image;
         public string Html;
      }

      private frmWaitLoadingDlg _Dlg = new frmWaitLoadingDlg();
      /// <summary>
      /// Model whose preview is shown; 0 means none, which disables refresh.
      /// </summary>
      private UInt32 _currentID;
      /// <summary>
      /// Written by the worker thread and read only after that thread has been joined.
      /// </summary>
      private PreviewContent _contentTmp;
      private bool _ignoreSchedule;
      /// <summary>
      /// Reentrancy guard for UpdatePreview, needed because loading pumps window messages that can
      /// trigger another update.
      /// </summary>
      private bool _bUpdatePreview;
      /// <summary>
      /// Per-instance paths and connection IDs by model, used to reload on refresh.
      /// </summary>
      private Dictionary<uint, string> _previewProjectFullPaths = new Dictionary<uint, string>();
      private Dictionary<uint, string> _previewconnectionIDs = new Dictionary<uint, string>();
      /// <summary>
      /// Static, so shared by all instances; an entry is removed only by Clear or by a reload of
      /// the same model.
      /// </summary>
      private static Dictionary<uint, System.Drawing.Image> _previewPicturesCashe = new Dictionary<uint, System.Drawing.Image>();
      private static Dictionary<uint, PreviewContent> _previewContentCache = new Dictionary<uint, PreviewContent>();


      public nmNetPicPreview()
      {
         InitializeComponent();
         label6.Text = nmMUISupportForm.nmNetworkTools_nmNetPicPreview_Label_label6_Text;
         this.toolTip.SetToolTip(this.pbRefresh, nmMUISupportForm.nmNetworkTools_nmNetPicPreview_Button_pbRefresh_Text);

         // The browser only renders HTML text handed to it, so script errors, the context menu,
         // drag-drop and shortcuts are turned off.
         webBrowserPreview.ScriptErrorsSuppressed = true;
         webBrowserPreview.IsWebBrowserContextMenuEnabled = false;
         webBrowserPreview.AllowWebBrowserDrop = false;
         webBrowserPreview.WebBrowserShortcutsEnabled = false;
         webBrowserPreview.Visible = false;
      }

      /// <summary>
      /// Runs on the worker thread and fetches the bytes, decoding .html and .htm files as text and
      /// anything else as an image. Missing data yields null, and any failure shows a message on
      /// the UI thread and also yields null.
      /// </summary>
      private PreviewContent LoadContent(string previewFullPath, string connectionID, bool ignoreSchedule)
      {
         try
         {
            var connectionInfo = lornetroConnectionInfoHelper.LoadConnection(connectionID);
            var data = nmNtwrkFileHelper.GetBinaryFile(connectionInfo, previewFullPath, ignoreSchedule);
            if (data == null)
               return null;

            string ext = Path.GetExtension(previewFullPath);
            ext = (ext ?? string.Empty).ToLowerInvariant();

            if (ext == ".html" || ext == ".htm")
            {
               return new PreviewContent
               {
                  IsHtml = true,
                  Html = DecodeHtml(data)
               };
            }

            // The image is copied into a new Bitmap because an image from Image.FromStream needs
            // its stream to stay open, and both the stream and the source image are disposed when
            // the using blocks end.
            using (MemoryStream stream = new MemoryStream(data))
            using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
            {
               return new PreviewContent
               {
                  IsHtml = false,
                  Image = new System.Drawing.Bitmap(image)
               };
            }
         }
         catch (Exception ex)
         {
            MTDelegate.Invoke(new SafenmMessageBoxShowDelegate(this.SafenmMessageBoxShow), ex.Message);
            return null;
         }
      }

      /// <summary>
      /// Chooses a text encoding. A UTF-8, UTF-16 LE or UTF-16 BE byte order mark is stripped and
      /// used; otherwise a charset declaration in the first 2048 bytes is honored, and UTF-8 is the
      /// fallback.
      /// </summary>
      private static string DecodeHtml(byte[] data)
      {
         if (data == null || data.Length == 0)
            return string.Empty;

         if (data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF)
            return System.Text.Encoding.UTF8.GetString(data, 3, data.Length - 3);
         if (data.Length >= 2 && data[0] == 0xFF && data[1] == 0xFE)
            return System.Text.Encoding.Unicode.GetString(data, 2, data.Length - 2);
         if (data.Length >= 2 && data[0] == 0xFE && data[1] == 0xFF)
            return System.Text.Encoding.BigEndianUnicode.GetString(data, 2, data.Length - 2);

         int probeLength = Math.Min(data.Length, 2048);
         // Reading the probe as ASCII is enough to find the declaration; for example, <meta
         // charset="windows-1251"> captures windows-1251.
         string probe = System.Text.Encoding.ASCII.GetString(data, 0, probeLength);
         System.Text.RegularExpressions.Match match =
            System.Text.RegularExpressions.Regex.Match(
               probe,
               @"charset\s*=\s*[""']?\s*([A-Za-z0-9_\-]+)",
               System.Text.RegularExpressions.RegexOptions.IgnoreCase);
         if (match.Success)
         {
            try
            {
               // An unknown encoding name throws, and the code falls through to UTF-8.
               return System.Text.Encoding.GetEncoding(match.Groups[1].Value).GetString(data);
            }
            catch { }
         }

         return System.Text.Encoding.UTF8.GetString(data);
      }

      private void SafenmMessageBoxShow(string sMessage)
      {
         nmMessageBox.Show(this, sMessage);
      }

      public delegate void SafenmMessageBoxShowDelegate(string sMessage);
      private string _previewProjectFullPathTMP = "";
      private string _connectionIDTMP = "";

      protected void StartCalcThreadFunc()
      {
         _contentTmp = LoadContent(_previewProjectFullPathTMP, _connectionIDTMP, this._ignoreSchedule);
         // Setting DialogResult on the UI thread closes the wait dialog that LoadPreview is
         // blocked on.
         BeginInvoke(new MethodInvoker(delegate { this._Dlg.DialogResult = DialogResult.OK; }));
      }

      /// <summary>
      /// Looks beside the project file for baseName_preview.html, then .htm, then .png, using
      /// File.Exists. For C:\p\m.prj it tries m_preview.html first, and if none of the three exists
      /// it uses m_preview.png.
      /// </summary>
      public void LoadPreviewFromProject(string previewProjectFullPath, uint modelID, string connectionID, bool ignoreSchedule)
      {
         string directory = Path.GetDirectoryName(previewProjectFullPath);
         string baseName = Path.GetFileNameWithoutExtension(previewProjectFullPath);
         string[] ext = new string[] { baseName + "_preview.html", baseName + "_preview.htm", baseName + "_preview.png" };
         string previewFullPath = Path.Combine(directory, ext[ext.Length - 1]);
         foreach (string file in ext)
         {
            string candidate = Path.Combine(directory, file);
            try
            {
               if (File.Exists(candidate))
               {
                  previewFullPath = candidate;
                  break;
               }
            }
            catch { }
         }

         LoadPreview(previewFullPath, modelID, connectionID, ignoreSchedule);
      }

      public void LoadPreview(string previewFullPath, uint modelID, string connectionID, bool ignoreSchedule)
      {
         // Cached entries are dropped first, so a failed load leaves nothing stale for this model.
         _previewPicturesCashe.Remove(modelID);
         _previewContentCache.Remove(modelID);
         _previewProjectFullPaths.Remove(modelID);
         _previewconnectionIDs.Remove(modelID);

         this._Dlg.IsNeedStopNwrkClient = true;
         this._Dlg.DlgText = nmMUISupportForm.nmNetworkTools_nmNetPicPreview_DlgWait__Text;
         Thread thr = new Thread(new ThreadStart(StartCalcThreadFunc));
         thr.Name = "nmNetPicPreview  LoadContent thread";
         // The worker thread uses the current culture but with '.' as the decimal separator.
         CultureInfo cul = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
         cul.NumberFormat.NumberDecimalSeparator = ".";
         thr.CurrentCulture = cul;

         // Inputs reach the worker through fields, which are set before the thread starts.
         _previewProjectFullPathTMP = previewFullPath;
         _connectionIDTMP = connectionID;
         _contentTmp = null;

         _ignoreSchedule = ignoreSchedule;
         thr.Start();
         // ShowDialog returns when the worker closes the dialog. The join loop then pumps messages
         // until the thread has fully ended, so _contentTmp is final when read.
         _Dlg.ShowDialog(this);
         while (!thr.Join(250))
            Application.DoEvents();

         ApplyContent(modelID, previewFullPath, connectionID, _contentTmp);
      }

      /// <summary>
      /// Hides both views, then shows the one that matches the content; null content leaves both
      /// hidden. The path and connection are stored even then, so refresh can retry.
      /// </summary>
      private void ApplyContent(uint modelID, string previewFullPath, string connectionID, PreviewContent content)
      {
         picBoxPreview.Visible = false;
         webBrowserPreview.Visible = false;
         webBrowserPreview.Stop();

         if (content != null && content.IsHtml)
         {
            webBrowserPreview.DocumentText = content.Html ?? string.Empty;
            webBrowserPreview.Visible = true;
         }
         else
         {
            picBoxPreview.Image = content != null ? content.Image : null;
            picBoxPreview.Visible = picBoxPreview.Image != null;
         }

         if (content != null)
         {
            _previewContentCache[modelID] = content;
            // Only images go into the picture cache read by GetPreviewImage.
            if (!content.IsHtml && content.Image != null)
               _previewPicturesCashe[modelID] = content.Image;
         }

         this._previewProjectFullPaths[modelID] = previewFullPath;
         this._previewconnectionIDs[modelID] = connectionID;
         this.pbRefresh.Enabled = true;
         this._currentID = modelID;
      }

      /// <summary>
      /// Returns null for a model with HTML content or with nothing cached.
      /// </summary>
      public static System.Drawing.Image GetPreviewImage(UInt32 model_id)
      {
         System.Drawing.Image ReturnValue;
         if (_previewPicturesCashe.TryGetValue(model_id, out ReturnValue))
         {
            return ReturnValue;
         }
         return null;
      }

      /// <summary>
      /// The per-instance path maps are kept, so refresh still works afterwards.
      /// </summary>
      public static void Clear()
      {
         _previewPicturesCashe.Clear();
         _previewContentCache.Clear();
      }

      /// <summary>
      /// Does nothing when this model is already shown from cache; otherwise it reuses cached
      /// content or loads it.
      /// </summary>
      public void UpdatePreview(string preview_path, UInt32 modelID, string connectionID, bool bIsProjectPath, bool ignoreSchedule)
      {
         try
         {
            if (_bUpdatePreview)
               return;

            _bUpdatePreview = true;
            _ignoreSchedule = ignoreSchedule;

            if ((this._currentID == modelID)
               && (_previewContentCache.ContainsKey(modelID))
               && (this.picBoxPreview.Visible || this.webBrowserPreview.Visible))
               return;

            if (!_previewContentCache.TryGetValue(modelID, out PreviewContent content))
            {
               if (bIsProjectPath)
                  LoadPreviewFromProject(preview_path, modelID, connectionID, ignoreSchedule);
               else
                  LoadPreview(preview_path, modelID, connectionID, ignoreSchedule);
            }
            else
            {
               string previewFullPath = preview_path;
               // For project paths, the resolved preview path recorded by this instance is reused.
               // If this instance has none, for example because another instance filled the cache,
               // the path is resolved and loaded again.
               if (bIsProjectPath && !_previewProjectFullPaths.TryGetValue(modelID, out previewFullPath))
                  LoadPreviewFromProject(preview_path, modelID, connectionID, ignoreSchedule);
               else
                  ApplyContent(modelID, previewFullPath, connectionID, content);
            }
         }
         finally
         {
            // Reset in finally, so early returns do not block later updates.
            _bUpdatePreview = false;
         }
      }

      public void ClearPreview()
      {
         picBoxPreview.Visible = false;
         picBoxPreview.Image = null;
         webBrowserPreview.Visible = false;
         webBrowserPreview.Stop();
         webBrowserPreview.DocumentText = string.Empty;
         this._currentID = 0;
         this.pbRefresh.Enabled = false;
      }

      /// <summary>
      /// Reloads the shown model with the last path, connection and ignoreSchedule.
      /// </summary>
      private void pbRefresh_Click(object sender, EventArgs e)
      {
         if (_currentID == 0)
            return;
         LoadPreview(_previewProjectFullPaths[_currentID], _currentID, _previewconnectionIDs[_currentID], _ignoreSchedule);
      }
   }
}
