/*
 * Keeps a library of project templates on disk: an XML tree of groups and entries, plus one binary
 * file per entry under a Projects folder in the template directory. The template directory is set
 * from outside through RegTemplateDir, while the tree file name is kept in the current user's
 * registry. The helper methods resolve paths from those two values, load and save the tree and
 * single template files, and find duplicates by comparing bytes. iosoProjTemplate holds the tree
 * together with every entry's raw bytes, so the whole library can be exported to one package file
 * or imported from one, after backing up the old folder.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.IO;


using System.Windows.Forms;

using nmWinControls;

using System.Linq;
using System.Text.RegularExpressions;

using Microsoft.Win32;

using nmMUI;


namespace nmProjInfo
{
	//***************************************************************************

	public class iosoProjTemplateHelper
	{
		/// <summary>
		/// Stays empty until a caller assigns RegTemplateDir; every path below is built from it.
		/// </summary>
		static String _RegTemplateDir = "";
		public static String RegTemplateDataDir
		{
			get
			{
				String nmAppPath = RegTemplateDir;

				// Reading this property creates the folder if it is missing, so callers can write
				// into the returned path at once. The trailing separator lets callers append the
				// bare file name.
				String nm = nmAppPath + "\\Projects\\";
				if (!Directory.Exists(nm))
				{
					nmShared.nmPath.DirectoryCreate(nm);
				};

				return nm;
			}
		}

		public static String RegTemplatePath
		{
			get
			{
				// With an unset directory this yields a path rooted at the separator, because
				// RegTemplateDir returns "".
				return RegTemplateDir + "\\" + RegTemplateFile;
			}
		}

		public static String RegTemplateDir
		{
			get
			{
				String nmAppPath = _RegTemplateDir;
				// An unset directory is returned as "" without touching the disk; otherwise the
				// getter creates the folder.
				if (String.IsNullOrWhiteSpace(nmAppPath)) { return ""; };

				if (!Directory.Exists(nmAppPath))
				{
					nmShared.nmPath.DirectoryCreate(nmAppPath);
				};

				return nmAppPath;
			}
			set
			{
				_RegTemplateDir = value;
			}
		}

		public static String RegTemplateFile
		{
			get
			{
				// The key is opened for writing because the getter may store the default name
				// below.
				RegistryKey key = Registry.CurrentUser.OpenSubKey(nmRegMUIConst.nmMUIConst.csRegKeyAppName, true);
				if (key == null)
				{
					key = Registry.CurrentUser.CreateSubKey(nmRegMUIConst.nmMUIConst.csRegKeyAppName);
				};
				if (key == null)
				{
					throw new Exception("Cannot open or create the registery key: " + nmRegMUIConst.nmMUIConst.csRegKeyAppName);
				};

				string nm = (string)key.GetValue("TemplateFile");

				// A missing or blank registry value is replaced by the default file name and
				// written back, so later reads agree with what was returned.
				if (String.IsNullOrWhiteSpace(nm))
				{
					nm = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_DefaultFile;
					key.SetValue("TemplateFile", nm);
				};

				return nm;
			}
			set
			{
				// A null or blank value stores the default name. LoadTemplates relies on this when
				// it resets the setting by assigning null.
				if (String.IsNullOrWhiteSpace(value))
				{
					value = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_DefaultFile;
				};
				RegistryKey key = Registry.CurrentUser.OpenSubKey(nmRegMUIConst.nmMUIConst.csRegKeyAppName, true);
				if (key == null)
				{
					key = Registry.CurrentUser.CreateSubKey(nmRegMUIConst.nmMUIConst.csRegKeyAppName);
				};
				if (key == null)
				{
					throw new Exception("Cannot open or create the registery key: " + nmRegMUIConst.nmMUIConst.csRegKeyAppName);
				};
				key.SetValue("TemplateFile", value);
			}
		}

		public static void SaveTemplates(iosoProjTemplateTreeNode root)
		{
			SaveTemplates(root, RegTemplatePath);
		}

		public static void SaveTemplates(iosoProjTemplateTreeNode root, String path)
		{
			if (root == null)
			{
				// A null tree is saved as an empty root with the placeholder description, which
				// gives LoadTemplates a valid file to read.
				root = new iosoProjTemplateTreeNode();
				root.Description = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_FictitiousTotalRootGroupDesc;
			};

			// File.Create truncates any existing tree file before the new XML is written.
			Stream fs = File.Create(path);

			XmlSerializer sw = new XmlSerializer(root.GetType());
			sw.Serialize(fs, root);

			fs.Close();
		}

		public static iosoProjTemplateTreeNode LoadTemplates()
		{
			String path = RegTemplatePath;
			// When the configured file is missing, the user is warned only if the name was not
			// already the default. The setting then falls back to the default, and an empty tree
			// file is created if even that file is absent.
			if (!File.Exists(path))
			{
				String nmAppFile = RegTemplateFile;
				if (nmAppFile != nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_DefaultFile)
				{
					nmMessageBox.ShowWarning(
						String.Format(nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_LoadTemplates_Warning, nmAppFile));
				};

				RegTemplateFile = null;

				path = RegTemplatePath;
				if (!File.Exists(path))
				{
					SaveTemplates(null);
				};
			};

			return LoadTemplates(path);
		}

		public static iosoProjTemplateTreeNode LoadTemplates(String path)
		{
			// A fresh empty root is returned when the file cannot be opened, which happens without
			// any message. It is also returned after a deserialization error, which is reported.
			iosoProjTemplateTreeNode root = new iosoProjTemplateTreeNode();

			Stream fs = null;
			try
			{
				fs = File.OpenRead(path);
			}
			catch { };
			if (fs == null) { return root; }


			XmlSerializer sw = new XmlSerializer(root.GetType());

			try
			{
				root = (iosoProjTemplateTreeNode)sw.Deserialize(fs);
			}
			catch (Exception ex)
			{
				nmMessageBox.ShowError("Deserealization error (" + path + ").\r\n" + "Message: " + ex.Message);
			};

			fs.Close();


			return root;
		}

		public static iosoProjTemplateTreeNode FindTemplateProject(iosoProjTemplateSingleTreeNode infoSearch)
		{
			// Reads the searched template's own file once, so that every candidate during the
			// recursive walk is compared with these same bytes.
			String path = TemplateProjectPath(infoSearch.Type, infoSearch.DataLocation);
			if (!File.Exists(path)) { return null; };

			List<byte> projBinaryData = new List<byte>(File.ReadAllBytes(path));

			return FindTemplateProject(LoadTemplates(), infoSearch, projBinaryData);
		}

		static iosoProjTemplateTreeNode FindTemplateProject(
			iosoProjTemplateTreeNode nodeParent, iosoProjTemplateSingleTreeNode infoSearch, List<byte> projBinaryData)
		{
			// The node itself is tested first. Only Group nodes are descended into, depth first,
			// and the first match in document order wins.
			if (CheckTemplateProjectData(nodeParent, infoSearch, projBinaryData))
			{
				return nodeParent;
			};

			if (nodeParent.Nodes == null) { return null; };
			if (nodeParent.Info.Type != iosoProjTemplateType.Group) { return null; };

			foreach (iosoProjTemplateTreeNode node in nodeParent.Nodes)
			{
				iosoProjTemplateTreeNode nodeFind = FindTemplateProject(node, infoSearch, projBinaryData);
				if (nodeFind != null) { return nodeFind; };
			};

			return null;
		}

		static bool CheckTemplateProjectData(
			iosoProjTemplateTreeNode node, iosoProjTemplateSingleTreeNode infoSearch, List<byte> projBinaryData)
		{
			// Groups carry no data file. A node whose path equals the searched path, compared
			// without case, is skipped so the search never reports the template itself.
			if (node.Info.Type == iosoProjTemplateType.Group) { return false; };

			String path = TemplateProjectPath(node.Info.Type, node.Info.DataLocation);
			String pathSearch = TemplateProjectPath(infoSearch.Type, infoSearch.DataLocation);
			if (String.Compare(path, pathSearch, true) == 0) { return false; };
			if (!File.Exists(path)) { return false; };

			FileInfo info = new FileInfo(path);
			FileInfo infoSearch2 = new FileInfo(pathSearch);
			// Comparing file lengths first avoids reading whole files whose sizes already differ.
			if (info.Length != infoSearch2.Length) { return false; };

			return projBinaryData.SequenceEqual(new List<byte>(File.ReadAllBytes(path)));
		}

		public static String TemplateProjectExtension(iosoProjTemplateType type)
		{
			switch (type)
			{
				case iosoProjTemplateType.Project:
					{
						return "opmprj";
					};

				case iosoProjTemplateType.Models:
					{
						return "opmmds";
					};

				case iosoProjTemplateType.ExeFile:
					{
						return "opmmef";
					};

				case iosoProjTemplateType.InputFile:
					{
						return "opmmif";
					};

				case iosoProjTemplateType.OutputFile:
					{
						return "opmmof";
					};
			};

			// Any other type, such as Group or None, has no data file and gives null, and the path
			// builders then return null too.
			return null;
		}

		public static String TemplateProjectPath(iosoProjTemplateType type, String fileName)
		{
			String nmExt = TemplateProjectExtension(type);
			if (nmExt == null) { return null; };

			// fileName is the bare DataLocation without a folder or extension, for example "abc"
			// with type Models resolves to <dir>\Projects\abc.opmmds.
			return RegTemplateDataDir + fileName + "." + nmExt;
		}

		public static byte[] LoadTemplateProjectToByteArray(iosoProjTemplateType type, String fileName)
		{
			String nmExt = TemplateProjectExtension(type);
			if (nmExt == null) { return null; };

			String path = RegTemplateDataDir + fileName + "." + nmExt;

			// On a read error the message is shown and null is returned.
			byte[] projData = null;
			try
			{
				projData = File.ReadAllBytes(path);
			}
			catch (Exception ex)
			{
				nmMessageBox.ShowError("Load file error (" + path + ").\r\n" + "Message: " + ex.Message);
			};

			return projData;
		}

		public static nmProjInfoCls LoadTemplateProject(iosoProjTemplateType type, String fileName)
		{
			String path = TemplateProjectPath(type, fileName);
			if (path == null) { return null; };

			Stream fs = null;
			try
			{
				fs = File.OpenRead(path);
			}
			catch (Exception ex)
			{
				nmMessageBox.ShowError("Load file error (" + path + ").\r\n" + "Message: " + ex.Message);
			};
			if (fs == null) { return null; }


			BinaryFormatter Formatter = new BinaryFormatter();
			// The project binder applies to deserialization here. On failure the error is shown
			// and null is returned, though a missing path for an unknown type returns null
			// silently.
			Formatter.Binder = new nmProjInfoCls.ProjFileBinder();

			nmProjInfoCls project = null;
			try
			{
				project = (nmProjInfoCls)Formatter.Deserialize(fs);
			}
			catch (Exception ex)
			{
				nmMessageBox.ShowError("Deserealization error (" + path + ").\r\n" + "Message: " + ex.Message);
			};

			fs.Close();


			return project;
		}

		public static void CorrectTemplateProject(nmProjInfoCls project)
		{
			// Collects the highest ID used by any model, input or output file, parameter or
			// reference point, so that newly issued IDs cannot collide with existing ones.
			UInt32 idMax = 0;
			foreach (nmModelInfo kn in project.Models)
			{
				if (kn.ID > idMax) { idMax = kn.ID; };

				foreach (nmDataFileInfo fn in kn.InFiles)
				{
					if (fn.ID > idMax) { idMax = fn.ID; };

					foreach (nmFileParamInfo pn in fn.Params)
					{
						if (pn.ID > idMax) { idMax = pn.ID; };
					};

					foreach (nmRefPoint rp in fn.RefPoints)
					{
						if (rp.ID > idMax) { idMax = rp.ID; };
					};
				};

				foreach (nmDataFileInfo fn in kn.OutFiles)
				{
					if (fn.ID > idMax) { idMax = fn.ID; };

					foreach (nmFileParamInfo pn in fn.Params)
					{
						if (pn.ID > idMax) { idMax = pn.ID; };
					};

					foreach (nmRefPoint rp in fn.RefPoints)
					{
						if (rp.ID > idMax) { idMax = rp.ID; };
					};
				};
			};

			// Calls IdNew until it returns a value above idMax. For example, with a largest ID of
			// 7 the loop stops once IdNew yields 8 or more.
			for (; project.IdNew() <= idMax; ) { };


			// Fills in the fields each model needs. Blank IP becomes localhost, and a blank name
			// or null local path becomes a 32-character hexadecimal GUID. A zero ID gets a fresh
			// ID, and an empty type GUID becomes the standard model.
			foreach (nmModelInfo kn in project.Models)
			{
				if (String.IsNullOrWhiteSpace(kn.IP)) { kn.IP = "localhost"; };
				if (String.IsNullOrWhiteSpace(kn.Name)) { kn.Name = Guid.NewGuid().ToString("N"); };
				if (kn.ID == 0) { kn.ID = project.IdNew(); };
				if (kn.LocalPath == null) { kn.LocalPath = Guid.NewGuid().ToString("N"); };
				if (Guid.Empty == kn.ModelTypeGuid) { kn.ModelTypeGuid = nmModelTypeGuides.standartModel; };
			};
		}

		public static String SaveTemplateProjectToByteArray(iosoProjTemplateType type, byte[] project, String fileName)
		{
			String path = RegTemplateDataDir;

			String nmExt = TemplateProjectExtension(type);
			// An empty name gets a new GUID, and the chosen name is returned so the caller can
			// store it as the node's DataLocation.
			if (String.IsNullOrEmpty(fileName)) { fileName = Guid.NewGuid().ToString("N"); };
			path += fileName + "." + nmExt;

			try
			{
				File.WriteAllBytes(path, project);
			}
			catch (Exception ex)
			{
				nmMessageBox.ShowError("Serealization error (" + path + ").\r\n" + "Message: " + ex.Message);
			};

			return fileName;
		}

		public static String SaveTemplateProject(iosoProjTemplateType type, nmProjInfoCls project)
		{
			return SaveTemplateProject(type, project, null);
		}

		public static String SaveTemplateProject(iosoProjTemplateType type, nmProjInfoCls project, String fileName)
		{
			// The project is corrected in place before anything else, so a later cancel still
			// leaves those changes on the caller's object.
			CorrectTemplateProject(project);

			// A Models template keeps only its first model and must not depend on other models.
			// Input files that have a transfer file are dropped, and Transfer parameters become
			// plain inputs with no reference.
			if (type == iosoProjTemplateType.Models)
			{
				nmModelInfo model = project.Models[0];
				bool bFounded = false;
				Dictionary<nmFileParamInfo, String> pythonVarNames = new Dictionary<nmFileParamInfo, string>();

				// Walking backwards keeps the remaining indices valid after RemoveAt. The
				// parameters of a removed file are still converted, because the loop keeps using
				// the local variable.
				for (int i = model.InFiles.Count - 1; i >= 0; --i)
				{
					nmDataFileInfo file = model.InFiles[i];
					if (file.nmdfiTransferFile != null)
					{
						// bFounded is shared by both kinds of removal, so the user confirms at
						// most once. Cancel returns null before any file is written, but items
						// already changed in this loop stay changed.
						if (!bFounded)
						{
							if (DialogResult.OK != nmMessageBox.ShowQuestionOkCancel(
										nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_DeleteTransferFileWarning, MessageBoxDefaultButton.Button1))
							{
								return null;
							};
							bFounded = true;
						};

						model.InFiles.RemoveAt(i);
					};

					for (int j = file.Params.Count - 1; j >= 0; --j)
					{
						nmFileParamInfo par = file.Params[j];
						if (nmFileParamType.Transfer == par.Type)
						{
							if (!bFounded)
							{
								if (DialogResult.OK != nmMessageBox.ShowQuestionOkCancel(
											nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_DeleteTransferParamWarning, MessageBoxDefaultButton.Button1))
								{
									return null;
								};
								bFounded = true;
							};

							par.Type = nmFileParamType.In;
							par.RefID = 0;
							try
							{
								// Records each converted parameter's string ID before
								// SynchronizeModels runs, so any renaming can be detected
								// afterwards. A repeated key or a failing lookup is ignored.
								pythonVarNames.Add(par, project.GetStringID(par));
							}
							catch { };
						};
					};
				};

				project.SynchronizeModels();


				// For Python models the stored source code is updated so that it follows the new
				// IDs.
				if (model.ModelTypeGuid == nmModelTypeGuides.PYTHONModel ||
						model.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)
				{
					nmModelInfo.CustomProperty customItem;

					if (pythonVarNames.Count > 0 &&
						model.CustomProperties.TryGetValue(nmSharedConst.nmCustomPropertiesNames.csPythonSourceCode, out customItem))
					{
						foreach (nmFileParamInfo key in pythonVarNames.Keys)
						{
							String oldStringID = pythonVarNames[key];
							String newStringID = project.GetStringID(key);

							if (!String.Equals(oldStringID, newStringID))
							{
								// The \b anchors replace only whole identifiers, so renaming x1
								// leaves x10 untouched.
								customItem.value = Regex.Replace(customItem.value, "\\b" + oldStringID + "\\b", newStringID);
							};
						};
					};
				};
			};

			String path = RegTemplateDataDir;

			if (String.IsNullOrEmpty(fileName)) { fileName = Guid.NewGuid().ToString("N"); };
			String nmExt = TemplateProjectExtension(type);
			// An unknown type stops here before any file is created.
			if (nmExt == null) { return null; };
			path += fileName + "." + nmExt;

			// The file is created before serialization. If serialization fails, the error is shown
			// and the fileName is still returned.
			Stream fs = File.Create(path);

			BinaryFormatter Formatter = new BinaryFormatter();

			try
			{
				Formatter.Serialize(fs, project);
			}
			catch (Exception ex)
			{
				nmMessageBox.ShowError("Serealization error (" + path + ").\r\n" + "Message: " + ex.Message);
			};

			fs.Close();


			return fileName;
		}
	}

	//***************************************************************************

	[Serializable]
	public class iosoProjTemplateData
	{
		/// <summary>
		/// Pairs a deserialized project with a source string and a template type.
		/// </summary>
		public nmProjInfoCls Project = new nmProjInfoCls();
		public String Source = null;
		public iosoProjTemplateType Type = iosoProjTemplateType.None;
	}

	//***************************************************************************

	[Serializable]
	public class iosoProjTemplateSingleTreeNode
	{
		/// <summary>
		/// DataLocation is the file name without a folder or extension, and Type selects the
		/// extension. Both stay unset for groups and the root.
		/// </summary>
		public iosoProjTemplateType Type = iosoProjTemplateType.None;
		public String DataLocation = null;
	}

	[Serializable]
	public class iosoProjTemplateTreeNode
	{
		/// <summary>
		/// One node of the XML template tree. Info.Type set to Group marks a container whose Nodes
		/// are searched, and other types point to a data file.
		/// </summary>
		public String Name = null;
		public String Description = null;
		public bool Expanded = false;

		public int ImageIndex = -1;

		public iosoProjTemplateSingleTreeNode Info = new iosoProjTemplateSingleTreeNode();

		public List<iosoProjTemplateTreeNode> Nodes = new List<iosoProjTemplateTreeNode>();
	}

	//***************************************************************************

	[Serializable]
	public class iosoProjTemplate
	{
		/// <summary>
		/// Projects maps each node's DataLocation to that file's raw bytes, so the package holds
		/// the whole library in memory.
		/// </summary>
		public iosoProjTemplateTreeNode Root = new iosoProjTemplateTreeNode();
		public Dictionary<String, byte[]> Projects = new Dictionary<string, byte[]>();

		public void Load()
		{
			Load(iosoProjTemplateHelper.RegTemplateFile);
		}

		public void Load(String file)
		{
			// The tree file name is combined with the template directory, which gives the same
			// path RegTemplatePath builds.
			Root = iosoProjTemplateHelper.LoadTemplates(iosoProjTemplateHelper.RegTemplateDir + @"\" + file);
			LoadProjects(Root);
		}

		private void LoadProjects(iosoProjTemplateTreeNode node)
		{
			// Only nodes with a type and a location have data. If two nodes share a location, Add
			// throws on the second one. A file that cannot be read is stored as a null entry.
			if ((node.Info.Type != iosoProjTemplateType.None) &&
					(!String.IsNullOrWhiteSpace(node.Info.DataLocation)))
			{
				byte[] nm = iosoProjTemplateHelper.LoadTemplateProjectToByteArray(node.Info.Type, node.Info.DataLocation);

				Projects.Add(node.Info.DataLocation, nm);
			};

			foreach (iosoProjTemplateTreeNode nd in node.Nodes)
			{
				LoadProjects(nd);
			};
		}

		public void Save()
		{
			// Data files are written first because that step renames them. The tree is saved
			// afterwards so that it records the new names.
			SaveProjects(Root);
			iosoProjTemplateHelper.SaveTemplates(Root, iosoProjTemplateHelper.RegTemplatePath);
		}

		private void SaveProjects(iosoProjTemplateTreeNode node)
		{
			if ((node.Info.Type != iosoProjTemplateType.None) &&
					(!String.IsNullOrWhiteSpace(node.Info.DataLocation)))
			{
				// Each file is written under a new GUID name, looked up by the old location, and
				// the node then takes the new name. Keys in Projects keep the old names.
				node.Info.DataLocation = iosoProjTemplateHelper.SaveTemplateProjectToByteArray(
									node.Info.Type, Projects[node.Info.DataLocation], null);
			};

			foreach (iosoProjTemplateTreeNode nd in node.Nodes)
			{
				SaveProjects(nd);
			};
		}

		public static void Backup()
		{
			String dir1 = iosoProjTemplateHelper.RegTemplateDir;
			// Any earlier backup is deleted first, and then the whole template folder is moved to
			// the .bak path. Afterwards the original folder is gone until a getter recreates it.
			String dir2 = dir1 + ".bak";

			if (Directory.Exists(dir2))
			{
				nmShared.nmPath.DirectoryDelete(dir2, true);
			};

			nmShared.iosoExternalManagement.MoveDirectory(dir1, dir2, true);
		}

		public static void Import()
		{
			String path = "";

			using (System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog())
			{
				dlg.Title = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_dlgOpen_Title;
				dlg.CheckPathExists = true;
				dlg.CheckFileExists = true;
				dlg.DefaultExt = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_FilePackage_Ext;
				dlg.Filter = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_dlg_Filter;
				dlg.Multiselect = false;
				if (DialogResult.OK != dlg.ShowDialog(Form.ActiveForm)) { return; };
				path = dlg.FileName;
			};

			iosoProjTemplate nm = new iosoProjTemplate();
			// The current library is backed up and replaced only when the package loaded. During
			// Save the directory getters recreate the folders that Backup moved away.
			if (nm.Import(path))
			{
				Backup();

				nm.Save();
			};
		}

		public bool Import(String path)
		{
			Stream fs = null;
			try
			{
				// A file that cannot be opened is reported and returns false before any state
				// changes.
				fs = File.OpenRead(path);
			}
			catch (Exception ex)
			{
				nmMessageBox.ShowError("Deserealization error (" + path + ").\r\n" + "Message: " + ex.Message);
				return false;
			};

			iosoProjTemplate prj = null;
			BinaryFormatter Formatter = new BinaryFormatter();
			// The binder limits which types the package may contain, and any other type makes
			// deserialization fail with a reported error.
			Formatter.Binder = new ImportBinder();
			try
			{
				prj = (iosoProjTemplate)Formatter.Deserialize(fs);
			}
			catch (Exception ex)
			{
				nmMessageBox.ShowError("Deserialization error (" + path + ").\r\n" + "Message: " + ex.Message);
			};

			fs.Close();
			if (prj == null) { return false; }


			// Both fields are replaced together only after a successful read, so a failed import
			// leaves this object as it was.
			Root = prj.Root;
			Projects = prj.Projects;

			return true;
		}

		private sealed class ImportBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Resolves the type from the name the stream gives and rejects it with
				// SerializationException when it cannot be found or is not allowed.
				Type t = Type.GetType(typeName + ", " + assemblyName, false);
				if (t == null || !IsAllowed(t))
				{
					throw new SerializationException("Unexpected type in template package: " + typeName);
				};
				return t;
			}

			private static bool IsAllowed(Type t)
			{
				// Arrays are checked by element type. Primitives, strings, the template enum and
				// the three template classes are accepted directly.
				if (t.IsArray) { return IsAllowed(t.GetElementType()); };
				if (t.IsPrimitive || t == typeof(String) || t == typeof(iosoProjTemplateType)) { return true; };
				if (t == typeof(iosoProjTemplate) || t == typeof(iosoProjTemplateTreeNode) ||
						t == typeof(iosoProjTemplateSingleTreeNode)) { return true; };
				if (!t.IsGenericType) { return false; };

				Type d = t.GetGenericTypeDefinition();
				// Only List, Dictionary, KeyValuePair and the generic equality comparer that a
				// Dictionary stores are accepted. Their type arguments are checked recursively, so
				// a Dictionary<String, byte[]> passes.
				if (d != typeof(List<>) && d != typeof(Dictionary<,>) && d != typeof(KeyValuePair<,>) &&
						d.FullName != "System.Collections.Generic.GenericEqualityComparer`1") { return false; };

				return t.GetGenericArguments().All(IsAllowed);
			}
		}

		public static void Export()
		{
			String path = "";

			using (System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog())
			{
				dlg.Title = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_dlgSave_Title;
				// The default package name reuses the tree file's base name with the package
				// extension.
				dlg.FileName = Path.GetFileNameWithoutExtension(iosoProjTemplateHelper.RegTemplateFile) + "." + nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_FilePackage_Ext;
				dlg.DefaultExt = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_FilePackage_Ext;
				dlg.Filter = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_dlg_Filter;
				if (DialogResult.OK != dlg.ShowDialog(Form.ActiveForm)) { return; };
				path = dlg.FileName;
			};


			iosoProjTemplate prj = new iosoProjTemplate();
			// Reads the current tree and every data file into memory before writing them out as
			// one package.
			prj.Load();
			prj.Export(path);
		}

		public void Export(String path)
		{
			String folder = Path.GetDirectoryName(path);
			// Creates the target folder if needed. The package holds Root and all bytes in
			// Projects, so it can be imported without the original folder.
			if (!Directory.Exists(folder)) { nmShared.nmPath.DirectoryCreate(folder); };

			Stream fs = File.Create(path);

			BinaryFormatter Formatter = new BinaryFormatter();
			try
			{
				Formatter.Serialize(fs, this);
			}
			catch (Exception ex)
			{
				nmMessageBox.ShowError("Serealization error (" + path + ").\r\n" + "Message: " + ex.Message);
			};

			fs.Close();
		}
	}

	//***************************************************************************
}
