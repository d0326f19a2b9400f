// An IronPython model that nmThreadCoreCls (013) runs in-process. Init takes the
// model's source code (custom property csPythonSourceCode), SetInputData sets the input variables,
// Run executes the source on a worker thread, RequestOutputData reads the output variables back.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using IronPython.Hosting;
using Microsoft.Scripting.Hosting;
using nmShared;
using nmSharedConst;

namespace nmProjInfo
{
    public class nmDirectPythonModel : IExecuteModel, IPythonModel
    {
        uint _modelID;
        string _source;
        ScriptEngine _engine;
        ScriptScope _scope;
        Thread _thread;
        RichTextBox _output;
        readonly Dictionary<string, object> _inputs = new Dictionary<string, object>();
        readonly HashSet<string> _delivered = new HashSet<string>();

        public event DirectModelEvents_OnOutputDataAvailable OnOutputDataAvailable;
        public event DirectModelEvents_AfterCalcModel AfterCalcModel;
        public event DirectModelEvents_OnError OnError;
        public event DirectModelEvents_ModelTerminated ModelTerminated;
        public event DirectModelEvents_OnTextMessage OnTextMessage;

        public bool Init(uint ModelID, Dictionary<string, object> settings)
        {
            _modelID = ModelID;
            object src;
            _source = settings != null && settings.TryGetValue(nmCustomPropertiesNames.csPythonSourceCode, out src) ? src as string : null;
            if (string.IsNullOrEmpty(_source)) return false;
            _engine = Python.CreateEngine();
            return true;
        }

        public bool SetOutputStream(RichTextBox rtb)
        {
            _output = rtb;
            return true;
        }

        public bool SetInputData(string DataID, Dictionary<string, object> parameters)
        {
            lock (_inputs)
                foreach (KeyValuePair<string, object> p in parameters) _inputs[p.Key] = p.Value;
            return true;
        }

        public bool Run()
        {
            if (_engine == null) return false;
            lock (_delivered) _delivered.Clear();
            _thread = new Thread(RunThread) { IsBackground = true, Name = "nmDirectPythonModel " + _modelID };
            _thread.Start();
            return true;
        }

        void RunThread()
        {
            try
            {
                ScriptScope scope = _engine.CreateScope();
                lock (_inputs)
                    foreach (KeyValuePair<string, object> p in _inputs) scope.SetVariable(p.Key, p.Value);
                var stdout = new System.IO.MemoryStream();
                _engine.Runtime.IO.SetOutput(stdout, System.Text.Encoding.UTF8);
                _engine.CreateScriptSourceFromString(_source, Microsoft.Scripting.SourceCodeKind.File).Execute(scope);
                _scope = scope;
                string text = System.Text.Encoding.UTF8.GetString(stdout.ToArray());
                if (text.Length > 0)
                {
                    OnTextMessage?.Invoke(_modelID, text);
                    if (_output != null) _output.BeginInvoke((MethodInvoker)(() => _output.AppendText(text)));
                }
                AfterCalcModel?.Invoke(this, _modelID);
            }
            catch (ThreadAbortException)
            {
                ModelTerminated?.Invoke(this, _modelID);
            }
            catch (Exception ex)
            {
                OnError?.Invoke(this, _modelID, -1, _engine.GetService<ExceptionOperations>().FormatException(ex));
            }
        }

        public bool ContainsOutputData(string DataID)
        {
            lock (_delivered) return _delivered.Contains(DataID);
        }

        public bool RequestOutputData(string DataID, Dictionary<string, nmParamValue> parameters)
        {
            ScriptScope scope = _scope;
            if (scope == null) return false;
            nmParamValueCln outParams = new nmParamValueCln();
            foreach (KeyValuePair<string, nmParamValue> p in parameters)
            {
                object v;
                if (scope.TryGetVariable(p.Key, out v))
                    p.Value.Val = new nmVariant(Convert.ToDouble(v, System.Globalization.CultureInfo.InvariantCulture));
                outParams.Add(p.Value);
            }
            lock (_delivered) _delivered.Add(DataID);
            OnOutputDataAvailable?.Invoke(this, _modelID, DataID, outParams);
            return true;
        }

        public bool Stop()
        {
            Thread t = _thread;
            if (t != null && t.IsAlive) t.Abort();
            return true;
        }
    }
}
