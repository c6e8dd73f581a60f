using System;
using System.IO;
using System.Linq;
using MfpService.DTO.Workflows.Hq;
using MfpService.Services;
using Serilog;

namespace MfpService.Logic.HqWorkflow
{
    public sealed class Scenario1Worker : ScenarioWorkerBase
    {
        private readonly Scenario1 _config;

        protected override string TodoDirectory => _config.Destination;
        protected override string XmlInputDirectory => _config.XmlFolder;
        protected override string TiffInputDirectory => _config.TiffFolder;
        protected override string TiffExtension => _config.TiffExtension;

        protected override void LogStart()
        {
            Log.Information("Starting Hq Scenario1 {Name} for {TiffDirectory} and {XmlDirectory}", _config.Name, _config.TiffFolder, _config.XmlFolder);
        }

        /// <summary>
        /// Construction fails with an ArgumentException if any of the three folders is missing,
        /// which aborts WorkerFactory.CreateWorkers.
        /// </summary>
        public Scenario1Worker(Scenario1 config)
        {
            _config = config;

            if (!Directory.Exists(TiffInputDirectory))
            {
                throw new ArgumentException($"Directory {TiffInputDirectory} not found.", nameof(config));
            }
            if (!Directory.Exists(XmlInputDirectory))
            {
                throw new ArgumentException($"Directory {XmlInputDirectory} not found.", nameof(config));
            }
            if (!Directory.Exists(TodoDirectory))
            {
                throw new ArgumentException($"Directory {TodoDirectory} not found.", nameof(config));
            }

            Watcher = new FileWatcher(TiffInputDirectory, XmlInputDirectory, _config.TiffExtension);
        }

        protected override void InternalProcessFiles(string fileName)
        {
            var tiffName = $"{fileName}.{TiffExtension}";
            var xmlName = $"{fileName}.xml";

            Log.Debug("removing {fileName} from {folder}", tiffName, XmlInputDirectory);
            // The TIFF name is combined with the XML folder here, so a file scan1.tif sitting in
            // the XML folder is removed.
            var tiff = Path.Combine(XmlInputDirectory, tiffName);
            if (File.Exists(tiff))
            {
                try
                {
                    File.Delete(tiff);
                }
                catch (Exception e)
                {
                    // A failed delete is only logged; processing continues and the marker is still
                    // created.
                    Log.Error(e, "Can not delete {filename}", tiff);
                }
            }

            Log.Debug("removing {fileName} from {folder}", xmlName, TiffInputDirectory);
            // This mirrors the step above: the XML name is combined with the TIFF folder.
            var xml = Path.Combine(TiffInputDirectory, xmlName);
            if (File.Exists(xml))
            {
                try
                {
                    File.Delete(xml);
                }
                catch (Exception e)
                {
                    Log.Error(e, "Can not delete {filename}", xml);
                }
            }

            Log.Debug("Creating {filename} todo file in {todoDir}", fileName, TodoDirectory);
            // Any exception here propagates to ProcessFile in the base class, which logs it.
            var todoFile = GetTodoFile(fileName);
            using (File.Create(todoFile))
            {
            }
        }
    }
}
