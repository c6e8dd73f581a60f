using System.IO;
using System.Linq;
using MfpService.DTO.Workflows.Hq;
using MfpService.Services;
using Serilog;

namespace MfpService.Logic.HqWorkflow
{
    public sealed class Scenario2Worker : ScenarioWorkerBase
    {
        private readonly Scenario2 _config;

        protected override string TodoDirectory => _config.Destination;
        protected override string XmlInputDirectory => _config.TempFolder;
        protected override string TiffInputDirectory => _config.TempFolder;
        protected override string TiffExtension => _config.TiffExtension;

        public string XmlOutputDirectory => _config.XmlFolder;
        public string TiffOutputDirectory => _config.TiffFolder;

        public Scenario2Worker(Scenario2 config)
        {
            _config = config;

            // All five folders must exist; the first missing one raises an ArgumentException
            // naming it, which aborts worker creation for the whole configuration.
            if (!Directory.Exists(TiffInputDirectory))
            {
                throw new System.ArgumentException($"Directory {TiffInputDirectory} not found.", nameof(config));
            }
            if (!Directory.Exists(XmlInputDirectory))
            {
                throw new System.ArgumentException($"Directory {XmlInputDirectory} not found.", nameof(config));
            }
            if (!Directory.Exists(TodoDirectory))
            {
                throw new System.ArgumentException($"Directory {TodoDirectory} not found.", nameof(config));
            }
            if (!Directory.Exists(XmlOutputDirectory))
            {
                throw new System.ArgumentException($"Directory {XmlOutputDirectory} not found.", nameof(config));
            }
            if (!Directory.Exists(TiffOutputDirectory))
            {
                throw new System.ArgumentException($"Directory {TiffOutputDirectory} not found.", nameof(config));
            }

            Watcher = new FileWatcher(TiffInputDirectory, XmlInputDirectory, _config.TiffExtension);
        }

        protected override void LogStart()
        {
            Log.Information("Starting Hq Scenario2 {Name} for {TempFolder}", _config.Name, _config.TempFolder);
        }

        protected override void InternalProcessFiles(string fileName)
        {
            var tiffName = $"{fileName}.{TiffExtension}";
            var xmlName = $"{fileName}.xml";

            Log.Debug("Moving {fileName} from {src} to {dest}", tiffName, TiffInputDirectory, TiffOutputDirectory);
            string src = Path.Combine(TiffInputDirectory, tiffName);
            string dest = Path.Combine(TiffOutputDirectory, tiffName);
            // If this move throws, the XML stays in the temporary folder and no marker is made;
            // the base class logs the error.
            File.Move(src, dest);

            Log.Debug("Moving {fileName} from {src} to {dest}", xmlName, XmlInputDirectory, XmlOutputDirectory);
            string xmlSrc = Path.Combine(XmlInputDirectory, xmlName);
            string xmlDest = Path.Combine(XmlOutputDirectory, xmlName);
            File.Move(xmlSrc, xmlDest);

            Log.Debug("Creating {filename} todo file in {todoDir}", fileName, TodoDirectory);
            string todoFile = GetTodoFile(fileName);
            using (File.Create(todoFile))
            {
                
            }
        }
    }
}
