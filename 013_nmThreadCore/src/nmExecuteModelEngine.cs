// The embedded model engine of a calculation core (nmThreadCoreCls, 013).
// It holds the in-process models (IExecuteModel, e.g. nmDirectPythonModel) by model ID, passes the
// core's calls to them and hands their events on to the core.
using System;
using System.Collections.Generic;

namespace nmProjInfo
{
    public class nmExecuteModelEngine : IDisposable
    {
        readonly Dictionary<uint, IExecuteModel> _models = new Dictionary<uint, IExecuteModel>();

        public event DirectModelEvents_OnOutputDataAvailable OnOutputDataAvailable;
        public event DirectModelEvents_AfterCalcModel AfterCalcModel;
        public event DirectModelEvents_OnError OnError;
        public event DirectModelEvents_ModelTerminated ModelTerminated;

        public bool Init(IExecuteModel model, uint modelID, Dictionary<string, object> settings)
        {
            lock (_models)
            {
                IExecuteModel old;
                if (_models.TryGetValue(modelID, out old)) Release(old);
                model.OnOutputDataAvailable += Model_OnOutputDataAvailable;
                model.AfterCalcModel += Model_AfterCalcModel;
                model.OnError += Model_OnError;
                model.ModelTerminated += Model_ModelTerminated;
                _models[modelID] = model;
            }
            return model.Init(modelID, settings);
        }

        IExecuteModel Get(uint modelID)
        {
            lock (_models)
            {
                IExecuteModel m;
                return _models.TryGetValue(modelID, out m) ? m : null;
            }
        }

        public bool SetInputData(uint modelID, string dataID, Dictionary<string, object> parameters)
        {
            IExecuteModel m = Get(modelID);
            return m != null && m.SetInputData(dataID, parameters);
        }

        public bool ContainsOutputData(uint modelID, string dataID)
        {
            IExecuteModel m = Get(modelID);
            return m != null && m.ContainsOutputData(dataID);
        }

        public bool RequestOutputData(uint modelID, string dataID, Dictionary<string, nmParamValue> parameters)
        {
            IExecuteModel m = Get(modelID);
            return m != null && m.RequestOutputData(dataID, parameters);
        }

        public bool Run(uint modelID)
        {
            IExecuteModel m = Get(modelID);
            return m != null && m.Run();
        }

        public void StopAll()
        {
            List<IExecuteModel> models;
            lock (_models) models = new List<IExecuteModel>(_models.Values);
            foreach (IExecuteModel m in models) m.Stop();
        }

        void Release(IExecuteModel model)
        {
            model.Stop();
            model.OnOutputDataAvailable -= Model_OnOutputDataAvailable;
            model.AfterCalcModel -= Model_AfterCalcModel;
            model.OnError -= Model_OnError;
            model.ModelTerminated -= Model_ModelTerminated;
        }

        public void Dispose()
        {
            lock (_models)
            {
                foreach (IExecuteModel m in _models.Values) Release(m);
                _models.Clear();
            }
        }

        void Model_OnOutputDataAvailable(object sender, uint ModelID, string DataID, nmParamValueCln outParams)
        {
            OnOutputDataAvailable?.Invoke(sender, ModelID, DataID, outParams);
        }

        void Model_AfterCalcModel(object sender, uint ModelID)
        {
            AfterCalcModel?.Invoke(sender, ModelID);
        }

        int Model_OnError(object sender, uint ModelID, int iErrNum, string sErrStr)
        {
            DirectModelEvents_OnError h = OnError;
            return h == null ? 0 : h(sender, ModelID, iErrNum, sErrStr);
        }

        void Model_ModelTerminated(object sender, uint ModelID)
        {
            ModelTerminated?.Invoke(sender, ModelID);
        }
    }
}
