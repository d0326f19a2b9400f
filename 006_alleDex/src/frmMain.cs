/*
 * Runs a test window that either parses the file named in a text box into a tree view or passes
 * that file to a converter. Before the window opens, Main reads a language name from the command
 * line into the shared field _sLangName. It then checks that a user-interface library exists in
 * the matching language folder, and every path helper needs that field set first. While the window
 * runs, domain events load that library from the language folder and record the folder path.
 * Failures in parsing or conversion are shown in message boxes.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.IO;

using nmMUI;
using nmRegMUIConst;
using nmWinControls;

namespace alleDex
{
	public class frmMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox dfFile;
		private System.Windows.Forms.Button pbLoad;
		private System.Windows.Forms.TreeView tvMain;
		private System.Windows.Forms.Button pbLoad2;
		private System.ComponentModel.Container components = null;
		
		public frmMain()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.dfFile = new System.Windows.Forms.TextBox();
			this.pbLoad = new System.Windows.Forms.Button();
			this.tvMain = new nmTreeView();
			this.pbLoad2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// dfFile
			// 
			this.dfFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dfFile.Location = new System.Drawing.Point(8, 24);
			this.dfFile.Name = "dfFile";
			this.dfFile.Size = new System.Drawing.Size(472, 20);
			this.dfFile.TabIndex = 0;
			this.dfFile.Text = "c:\\MyProjects\\Contoso\\Shared\\welbeVia\\alleDex\\try.sds";
			// 
			// pbLoad
			// 
			this.pbLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbLoad.Location = new System.Drawing.Point(488, 24);
			this.pbLoad.Name = "pbLoad";
			this.pbLoad.Size = new System.Drawing.Size(56, 23);
			this.pbLoad.TabIndex = 1;
			this.pbLoad.Text = "Parse";
			this.pbLoad.Click += new System.EventHandler(this.pbLoad_Click);
			// 
			// tvMain
			// 
			this.tvMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tvMain.ImageIndex = -1;
			this.tvMain.Location = new System.Drawing.Point(8, 56);
			this.tvMain.Name = "tvMain";
			this.tvMain.SelectedImageIndex = -1;
			this.tvMain.Size = new System.Drawing.Size(600, 448);
			this.tvMain.TabIndex = 2;
			// 
			// pbLoad2
			// 
			this.pbLoad2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbLoad2.Location = new System.Drawing.Point(552, 24);
			this.pbLoad2.Name = "pbLoad2";
			this.pbLoad2.Size = new System.Drawing.Size(56, 23);
			this.pbLoad2.TabIndex = 3;
			this.pbLoad2.Text = "Convert";
			this.pbLoad2.Click += new System.EventHandler(this.pbLoad2_Click);
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(616, 517);
			this.Controls.Add(this.pbLoad2);
			this.Controls.Add(this.tvMain);
			this.Controls.Add(this.pbLoad);
			this.Controls.Add(this.dfFile);
			this.Name = "frmMain";
			this.Text = "SDS Test Loader";
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Language folder name used by the static path helpers; empty until Main sets it from the
		/// command line.
		/// </summary>
		private static string _sLangName ="";

		[STAThread]
		static void Main(string[] args) 
		{
			_sLangName = GetLangModeFromExecuteCommandLine(args);
			// An empty name, which comes only from an exception while scanning the arguments, or a
			// missing library shows an error box instead of opening the window.
			if ( (_sLangName.Length > 0) && (ChecMUIModulePresent())
				)
			{
				// Handlers are attached before Application.Run, so later requests for the library
				// go through them.
				AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
				AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);

				Application.Run(new frmMain());
			}
			else
			{
				nmMessageBox.Show(
					null,
					nmRegMUISupport.cs_LangLoaderErrorMsg,
					nmRegMUISupport.cs_LangLoaderErrorCaption,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}

		}


		private static string GetLangModeFromExecuteCommandLine(string[] args)
		{
			foreach (string s in args)
			{
				try
				{
					//Get search argument
					string sToUpper = s.ToUpper();
					// Matches anywhere in the uppercased argument and returns the text after its
					// last colon, so "/lng:German" gives "GERMAN". The first matching argument
					// wins, and with no match the result is "English".
					if (sToUpper.LastIndexOf("/LNG:") != -1)
					{
						//Defined from last argument
						return sToUpper.Substring(sToUpper.LastIndexOf(':') + 1);
					}
				}
				catch
				{
					return "";
				}

			}
			return "English";
		}

		private static string GetCurrentMUIPath()
		{
			return Application.StartupPath + nmMUIConst.cs_MUIDirName + "\\" + _sLangName + "\\";
		}


		private static string GetCurrentMUIModulePath()
		{
			//Construct name of User Interface library
			return GetCurrentMUIPath()+nmMUIConst.cs_MUIUseLibName+".dll";
		}


		private static bool ChecMUIModulePresent()
		{
			return File.Exists(GetCurrentMUIModulePath());
		}


		private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)	
		{
			// Only requests whose name contains the library name are served from the language
			// folder; returning null leaves other assemblies to the default lookup.
			if ( (args.Name.IndexOf(nmMUIConst.cs_MUIUseLibName)!=-1)
				&&(ChecMUIModulePresent()))
			{
				//Name for UI Library found
				return Assembly.LoadFrom(GetCurrentMUIModulePath());
			}
			else
			{
				//Name for UI Library not found -> use default domain resolve
				return null;
			}
		}


		private static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)	
		{
			// Publishes the language folder to the library's settings whenever an assembly
			// carrying that name loads.
			if (args.LoadedAssembly.FullName.IndexOf(nmMUIConst.cs_MUIUseLibName) != -1)
			{
				nmMuiSettings.sPathToCurrentLang = GetCurrentMUIPath();
			}
		}


		/// <summary>
		/// Builds each subtree fully before attaching it; a null parent makes the node a root of
		/// the tree view.
		/// </summary>
		void AddNodes(TreeNode nodeParent, SDS.SdsData data)
		{
			TreeNode nodeItem = new TreeNode();
			nodeItem.Text = data.ToString();

			foreach (SDS.SdsData oNode in data.Items)
			{
				AddNodes(nodeItem, oNode);
			}

			if (nodeParent != null)
			{
				nodeParent.Nodes.Add(nodeItem);
			}
			else
			{
				tvMain.Nodes.Add(nodeItem);
			}
		}

		private void pbLoad_Click(object sender, System.EventArgs e)
		{
			SDS.SdsData oData;
			try
			{
				oData = SDS.SdsLoader.Load(dfFile.Text);
			}
			catch (Exception ex)
			{
				MessageBox.Show(
					this,
					ex.Message,
					"Loading error",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);

				return;
			}

			tvMain.Nodes.Clear();
			AddNodes(null, oData);
			// AddNodes adds exactly one root, so index 0 is the loaded document's top node.
			tvMain.Nodes[0].Expand();
		}

		private void pbLoad2_Click(object sender, System.EventArgs e)
		{
			try
			{
				welbeVia.lornetroSdsLoader loader = new welbeVia.lornetroSdsLoader();
				loader.Convert(dfFile.Text);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message,
					"Loading error", MessageBoxButtons.OK, MessageBoxIcon.Error);

				return;
			}

			// Reached only when Convert threw nothing.
			MessageBox.Show(this, "File "+dfFile.Text+" was saved successfully.", "LORNETRO Project File Conversion");
		}
	}
}
