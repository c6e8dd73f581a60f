using System;
using System.IO;
using MfpService.DTO.Workflows.Check;
using MfpService.Helpers;
using MfpService.Services;
using Serilog;

namespace MfpService.Logic.CheckWorkflow
{
    public sealed class Scenario1Worker : ScenarioWorkerBase
    {
        private readonly Scenario1 _config;
        protected override string TodoDirectory => _config.Destination;
        protected override string XmlInputDirectory => _config.Destination;
        protected override string TiffInputDirectory => _config.Destination;
        protected override string TiffExtension => _config.TiffExtension;
        
        protected override void LogStart()
        {
            Log.Information("Starting Check Scenario1 {Name} for {Destination}", _config.Name, _config.Destination);
        }

        public Scenario1Worker(Scenario1 config)
        {
            _config = config;

            // All three checks test one path, so a missing destination fails with an
            // ArgumentException here, before any watcher exists.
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

            Watcher = new FileWatcher(TiffInputDirectory, XmlInputDirectory, _config.TiffExtension);
        }
        
        protected override void InternalProcessFiles(string fileName)
        {
            string todoFile = GetTodoFile(fileName);
            using (File.Create(todoFile))
            {
                
            }
        }
    }
}
