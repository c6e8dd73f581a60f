using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MfpService.Helpers;
using MfpService.Logic.Contracts;
using MfpService.Services;
using Serilog;

namespace MfpService.Logic
{
    public abstract class ScenarioWorkerBase : IWorker
    {
        protected FileWatcher Watcher;

        protected abstract string TodoDirectory { get; }
        protected abstract string XmlInputDirectory { get; }
        protected abstract string TiffInputDirectory { get; }
        protected abstract string TiffExtension { get; }

        protected abstract void LogStart();
        protected abstract void InternalProcessFiles(string fileName);

        public async Task Run(CancellationToken cancellation)
        {
            LogStart();

            try
            {
                Watcher.StartWatch();

                while (true)
                {
                    // This waits for the next queued base name; cancelling the token ends the wait
                    // with an OperationCanceledException, which is caught below.
                    var newFile = await Watcher.FilesQueue.TakeAsync(cancellation);

                    // Names are processed one after another, so a pair that is slow to unlock
                    // holds up the rest of the queue.
                    await ProcessFile(newFile, cancellation);

                    if (cancellation.IsCancellationRequested)
                    {
                        break;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                Log.Debug("Worker Cancelled");
            }
            finally
            {
                // File events stop whether the loop ended by cancellation or by an exception.
                Watcher.StopWatch();
            }
        }

        private bool TodoExists(string fileName)
        {
            var todoFile = GetTodoFile(fileName);
            return File.Exists(todoFile);
        }

        protected string GetTodoFile(string fileName)
        {
            return Path.Combine(TodoDirectory, $"{fileName}.TODO");
        }

        private bool FilesExistAndNotLocked(string filename)
        {
            string inFile = Path.Combine(TiffInputDirectory, $"{filename}.{TiffExtension}");
            string xmlInFile = Path.Combine(XmlInputDirectory, $"{filename}.xml");

            var files = new[] {inFile, xmlInFile};

            // ReSharper disable once AssignNullToNotNullAttribute
            var notExisting = files.Where(f => !File.Exists(f)).ToList();
            // Existence is checked before locking because FileLocked would create a missing file.
            if (notExisting.Any())
            {
                Log.Debug("Files don't exist {files}", notExisting);
                return false;
            }

            var locked = files.Where(FileUtils.FileLocked).ToList();
            if (locked.Any())
            {
                Log.Debug("Files locked {files}", locked);
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Each pass of the loop skips the name if its marker already exists, processes it if both
        /// files are present and unlocked, and otherwise waits 200 ms and retries. Every exception
        /// is logged rather than rethrown, so one failing pair does not stop Run.
        /// </summary>
        private async Task ProcessFile(string newFile, CancellationToken cancellationToken)
        {
            try
            {
                while (true)
                {
                    if (TodoExists(newFile))
                    {
                        Log.Warning("Todo file for {file} already exists", newFile);
                        break;
                    }

                    if (FilesExistAndNotLocked(newFile))
                    {
                        InternalProcessFiles(newFile);

                        Log.Debug("{filename} processed", newFile);
                        break;
                    }

                    await Task.Delay(200, cancellationToken);

                    if (cancellationToken.IsCancellationRequested)
                    {
                        Log.Information("ProcessFile Cancelled");
                        break;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                Log.Information("ProcessFile Cancelled");
            }
            catch (Exception e)
            {
                Log.Error(e, "Can not process {file}", newFile);
            }
        }
    }
}
