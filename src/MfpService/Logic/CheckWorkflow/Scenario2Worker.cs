using System;
using System.IO;
using System.Linq;
using MfpService.DTO.Workflows.Check;
using MfpService.Helpers;
using MfpService.Services;
using Serilog;

namespace MfpService.Logic.CheckWorkflow
{
    public sealed class Scenario2Worker : ScenarioWorkerBase
    {
        private readonly Scenario2 _config;
        protected override string TodoDirectory => _config.Destination;
        protected override string XmlInputDirectory => _config.TempFolder;
        protected override string TiffInputDirectory => _config.TempFolder;
        protected override string TiffExtension => _config.TiffExtension;
        
        protected override void LogStart()
        {
            Log.Information("Starting Check Scenario2 {Name} for {TempFolder}", _config.Name, _config.TempFolder);
        }

        protected override void InternalProcessFiles(string fileName)
        {
            var tiffName = $"{fileName}.{TiffExtension}";
            var xmlName = $"{fileName}.xml";
            
            Log.Debug("Moving {fileName} from {src} to {dest}", tiffName, TiffInputDirectory, TodoDirectory);
            string src = Path.Combine(TiffInputDirectory, tiffName);
            string dest = Path.Combine(TodoDirectory, tiffName);
            // File.Move throws if the target already exists; the exception reaches ProcessFile in
            // the base class, which logs it, leaving the XML unmoved and no marker.
            File.Move(src, dest);

            Log.Debug("Moving {fileName} from {src} to {dest}", xmlName, XmlInputDirectory, TodoDirectory);
            string xmlSrc = Path.Combine(XmlInputDirectory, xmlName);
            string xmlDest = Path.Combine(TodoDirectory, xmlName);
            File.Move(xmlSrc, xmlDest);

            // The marker is written last, so it appears only after both moves succeeded.
            Log.Debug("Creating {filename} todo file in {todoDir}", fileName, TodoDirectory);
            string todoFile = GetTodoFile(fileName);
            using (File.Create(todoFile))
            {
                
            }
        }

        public Scenario2Worker(Scenario2 config)
        {
            _config = config;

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

            // Both watchers observe the temporary folder, one per extension.
            Watcher = new FileWatcher(TiffInputDirectory, XmlInputDirectory, _config.TiffExtension);
        }
    }
}
