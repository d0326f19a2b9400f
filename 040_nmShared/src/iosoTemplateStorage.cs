using System;
using System.Collections.Generic;
using System.IO;

namespace nmShared
{
    /// <summary>
    /// The project templates found at a template location (a folder): Update reads the file names
    /// there; an empty or missing location leaves the list empty.
    /// </summary>
    public class iosoTemplateStorage
    {
        private readonly List<string> _templates = new List<string>();

        public string Path { get; private set; } = "";

        public IList<string> Templates { get { return _templates; } }

        public void Update(string sTemplateUriPath)
        {
            Path = sTemplateUriPath ?? "";
            _templates.Clear();
            if (Path.Length > 0 && Directory.Exists(Path))
                _templates.AddRange(Directory.GetFiles(Path));
        }
    }
}
