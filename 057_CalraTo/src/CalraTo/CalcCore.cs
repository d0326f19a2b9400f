/*
 * Exposes a model described by amdl text to COM clients and to a hosting executable, and turns it
 * into numeric results. Start runs a command-line session: it parses switches, optionally writes
 * the model text, an XML config and CSV data beside the executable, then loads, prepares and runs
 * the model on its input file. The Load overloads replace the model with one built from text, from
 * this assembly's embedded resource, from another executable or from an .amdl file. Prepare then
 * fills _algorithmList with one algorithm per output, which every Calculate variant indexes by
 * output number, so calculations need a prior Load that prepared the model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using static CalraTo.SelteRexModel;
using static CalraTo.SelteRexModel.Algorithms;

namespace CalraTo
{
    /// <summary>
    /// COM-visible class with a fixed GUID and no generated class interface, so COM clients reach
    /// it only through ICalcCore.
    /// </summary>
    [Guid("E2E5F643-DC3F-43E2-A72C-822DE0450454"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public class CalcCore : ICalcCore
    {

        #region Consol
        internal const int SW_HIDE = 0;
        internal const int SW_SHOW = 5;

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool AllocConsole();

        [DllImport("kernel32.dll")]
        static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Allocates a console when the process has none attached, then shows or hides the console
        /// window.
        /// </summary>
        static void ShowConsoleWindow(bool show)
        {
            var handle = GetConsoleWindow();

            if (handle == IntPtr.Zero)
            {
                AllocConsole();
            }
            ShowWindow(handle, show ? SW_SHOW : SW_HIDE);
        }

        #endregion Consol

        
        /// <summary>
        /// Holds the recognised command-line switches; each switch is accepted with a leading '-'
        /// or '/' and matched exactly, and unknown arguments are ignored.
        /// </summary>
        class CommandArgs
        {
            public bool rw;
            public bool amdl;
            public bool acfg;
            public bool datacsv;
            public bool hidden;

            public CommandArgs() { Clear(); }

            public void Clear() { rw = amdl = acfg = datacsv = hidden = false; }

            /// <summary>
            /// With -amdl alone the run stops after the model text is written, but -acfg or
            /// -data:csv still require the model to be loaded so it can be exported.
            /// </summary>
            public bool CanLoadModel { get { return !amdl || acfg || datacsv; } }
            /// <summary>
            /// Any export switch makes the run export-only; for example "-amdl -acfg" writes both
            /// files and Start returns false before preparing.
            /// </summary>
            public bool CanPrepareModel { get { return !amdl && !acfg && !datacsv; } }

            public void Parse(string[] args)
            {
                // Resets every flag so a second Parse call does not keep switches from an earlier
                // call.
                Clear();
                foreach(var a in args)
                {
                    switch (a)
                    {
                        case "-rw":
                        case "/rw":
                            rw = true;
                            break;
                        case "-amdl":
                        case "/amdl":
                            amdl = true;
                            break;
                        case "-acfg":
                        case "/acfg":
                            acfg = true;
                            break;
                        case "-data:csv":
                        case "/data:csv":
                            datacsv = true;
                            break;
                        case "-hide":
                        case "/hide":
                            hidden = true;
                            break;
                    }
                }
            }
        }

        private CommandArgs _args = new CommandArgs();
        private SelteRexModel _model = new SelteRexModel();
        /// <summary>
        /// Algorithm i computes output parameter i; filled by CollectAlgs.
        /// </summary>
        List<Algorithm> _algorithmList= new List<Algorithm>();
        public CalcCore() {}

        // Trial limit of the models built as .exe (SelteRexModel.Save with the trial flag); the approximator sets it before each build.
        public static DateTime DT;

        /// <summary>
        /// Returns false when model preparation throws, leaving _algorithmList unchanged.
        /// </summary>
        bool Prepare()
        {
            try
            {
                _model.Prepare(false);
            }
            catch (Exception )
            {
                return false;
            }

            CollectAlgs();
            return true;
        }

        void CollectAlgs()
        {
            int n = _model.AlgorithmList.Count;

            _algorithmList.Clear();

            // Takes the first checked algorithm of each model entry, keeping list order aligned
            // with output indices.
            for(int i=0; i<n; i++)
            {
                var checkedAlgList = _model.AlgorithmList[i].CheckedAlgorithmsList();
                _algorithmList.Add(checkedAlgList[0]);
            }
        }

        /// <summary>
        /// Reads the embedded model resource as raw bytes and decodes them as UTF-8; a missing
        /// resource or any read error yields null.
        /// </summary>
        string LoadAmdl(Assembly assembly)
        {
            try
            {
                string strName = "Resource_447BF64C1164479794770362F6569A8A.amdl";
                byte[] buf;
                using (Stream stream = assembly.GetManifestResourceStream(strName))
                using (StreamReader reader = new StreamReader(stream))
                using (MemoryStream memStream = new MemoryStream())
                {

                    stream.CopyTo(memStream);
                    buf = memStream.ToArray();
                }
                return System.Text.Encoding.UTF8.GetString(buf);
            }
            catch (Exception)
            {
            }
            return null;
        }

        public string LoadAmdl()
        {
            // The executing assembly is the one containing CalcCore, so this returns the model
            // text embedded alongside this code.
            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            return LoadAmdl(thisExe);
        }

        public bool Start(string amdl, string[] args, string exeFullPath, string inFileName = null, string outFileName = null, string logFileName = null)
        {
            // The separator reset happens before any model text or data is parsed in this run.
            Utils.ResetThreadNumberDecimalSeparator();
            _args.Parse(args);
            if(!_args.hidden)
            {
                ShowConsoleWindow(true);
            }
            

            // Drops the extension but keeps the directory, so "dir\calc.exe" gives "dir\calc", to
            // which each exported file appends its own extension.
            string filepath = Path.Combine(Path.GetDirectoryName(exeFullPath), Path.GetFileNameWithoutExtension(exeFullPath));

            if (_args.amdl)
            {
                string filename_amdl = filepath + ".amdl";
                try
                {
                    // Write failures are swallowed; the run continues as if the export succeeded.
                    SelteRexModel.WriteFile(filename_amdl, amdl, System.Text.Encoding.UTF8);
                }
                catch(Exception) { }
            }

            if (!_args.CanLoadModel)
            {
                return false;
            }

            // Loads without preparing so the exports below work on the freshly loaded model even
            // when preparation would fail.
            if (!Load(amdl, false))
            {
                return false;
            }

            // Non-empty arguments override the file names read from the model; null or empty
            // leaves the model's own names.
            if (!string.IsNullOrEmpty(logFileName))
            {
                _model.LogFileName = logFileName;
            }

            if (!string.IsNullOrEmpty(inFileName))
            {
                _model.InFileName = inFileName;
            }
            if (!string.IsNullOrEmpty(outFileName))
            {
                _model.OutFileName = outFileName;
            }

            if (_args.acfg)
            {
                // Switching the format before Save makes the model serialise as an XML
                // configuration.
                _model.FileFormat = SelteRexModel.FileFormats.XmlConfig;
                string filename_acfg = filepath + ".acfg";
                try
                {
                    _model.Save(filename_acfg, -1);
                }
                catch (Exception) { }
            }

            if (_args.datacsv)
            {
                string filename_csv = filepath + ".csv";
                try
                {
                    _model.SaveData(filename_csv);
                }
                catch (Exception) { }
            }

            if (!_args.CanPrepareModel)
            {
                return false;
            }

            if (!Prepare())
            {
                return false;
            }

            // When the input file is absent, sample data files are written instead and the run
            // reports failure.
            if(!File.Exists(_model.InFilePath))
            {
                _model.SaveSampleDataFiles();
                return false;
            }


            // The model's run flag is the inverse of the -rw switch.
            _model.Start(!_args.rw);

            return true;
        }
        public bool Load()
        {
            return Load(true);
        }

        public bool Load(bool prepare)
        {
            return Load(LoadAmdl(), prepare);
        }

        public bool Load(string amdl, bool prepare)
        {
            // Each load discards the previous model, so a failed load leaves a fresh empty model
            // in place.
            _model = new SelteRexModel();
            _model.Mode = SelteRexModel.Modes.Model;

            try
            {
                // A null result from LoadXml counts as failure, as does any exception thrown while
                // parsing.
                if(_model.LoadXml(amdl)==null)
                {
                    return false;
                }
                // Version 3 and later are accepted only in the LORNETRO XML model format.
                if(_model.Version > 2 && _model.FileFormat != SelteRexModel.FileFormats.LORNETROXmlModel)
                {
                    return false;
                }

            }catch(Exception)
            {
                return false;
            }

            if(!prepare)
            {
                return true;
            }

            return Prepare();
        }

        public bool LoadFromFile(string path)
        {
            string ext = Path.GetExtension(path);
            // Extension matching ignores case; any other extension returns false without reading
            // the file.
            switch (ext.ToLower())
            {
                case ".exe":
                    return LoadFromFileExe(path);
                case ".amdl":
                    return LoadFromFileAmdl(path);
            }

            return false;
        }

        double Calculate(Algorithm alg, int outParamIndex, params double[] inParams)
        {
            return SelteRexModel.Calculate(alg, inParams, outParamIndex);
        }

        public double Calculate(int outParamIndex, params double[] inParams)
        {
            // The output index both selects the algorithm and is passed on to
            // SelteRexModel.Calculate; an index outside _algorithmList throws from the list
            // indexer.
            return Calculate(_algorithmList[outParamIndex], outParamIndex, inParams);
        }

        //argument inParams as VARIANT gets in C# as object; this "object" can by number/array/variant array
        public double CalculateVar(int outParamIndex, object inParams)
        {
            List<double> dblinparams = new List<double>();
            Type ptype = inParams.GetType();
            Object val;
            Type type;
            if(ptype.IsArray)
            {
                // Each element is converted on its own, so an array of n values yields n inputs in
                // the same order.
                foreach (Object v in (Array)inParams)
                {
                    try
                    {
                        val = v;
                        type = val.GetType();
                        if (type.IsCOMObject)
                        {
                            // COM objects are unwrapped by invoking their default member with an
                            // empty member name.
                            val = type.InvokeMember("", System.Reflection.BindingFlags.Default, null, val, null);
                        }
                        else if (type.IsClass)
                        {
                            // Other reference types, such as strings, are converted through their
                            // text form.
                            val = val.ToString();
                        }


                        // Conversion uses val, the unwrapped or stringified element.
                        dblinparams.Add(Convert.ToDouble(val));
                    }
                    catch (Exception)
                    {
                        // Any conversion failure is reported as InvalidCastException naming the
                        // element that could not be converted.
                        throw new System.InvalidCastException($"Cannot convert \"{v.ToString()}\" to double.");
                    }
                }
            }
            else
            {
                try
                {
                    // A scalar argument becomes a single-element input list.
                    dblinparams.Add(Convert.ToDouble(inParams));
                }
                catch (Exception)
                {
                    throw new System.InvalidCastException($"Cannot convert \"{inParams.ToString()}\" to double.");
                }
            }
            return Calculate(outParamIndex, dblinparams.ToArray());
        }

        public double[] CalculateVector(params double[] inParams)
        {

            var alg = _algorithmList[0];
            // A first algorithm that is an Rbf in Vector mode computes every output in one call,
            // bypassing per-output calculation.
            if (alg is Rbf && Rbf.Modes.Vector == ((Rbf)alg).Mode)
            {
                return alg.CalculateVector(inParams);
            }

            // Otherwise output j is calculated by algorithm j, so the result length equals the
            // number of algorithms.
            int m = _algorithmList.Count; //number of values to calculate
            double[] res = new double[m];
            for (int j = 0; j < m; j++)
            {
                res[j] = Calculate(j, inParams);
            }

            return res;
        }

        private bool LoadFromFileExe(string path)
        {
            Assembly asm = null;
            try
            {
                // Assembly load errors propagate to the caller rather than returning false.
                asm = System.Reflection.Assembly.LoadFrom(path);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Reads the model text embedded in the other executable and loads and prepares it as
            // if it were this assembly's own.
            string amdl = LoadAmdl(asm);
            return Load(amdl, true);
        }

        private bool LoadFromFileAmdl(string path)
        {
            // The file is read as UTF-8 text and then loaded and prepared.
            string amdl = System.IO.File.ReadAllText(path, System.Text.Encoding.UTF8);
            return Load(amdl, true);
        }
    }
}
