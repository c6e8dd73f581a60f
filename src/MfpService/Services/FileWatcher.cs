/*
 * Pairs TIFF and XML files by base name: two FileSystemWatchers report creations in their folders,
 * and a base name is queued on FilesQueue once both its TIFF and its XML have been created.
 * Per-extension sets hold names seen for one kind, and a shared set holds names still waiting for
 * their partner. All three sets are changed under a lock on the shared set, because watcher events
 * can arrive on different threads.
 */
using System.Collections.Generic;
using System.IO;
using HellBrick.Collections;
using Serilog;

namespace MfpService.Services
{
    public class FileWatcher
    {
        private readonly FileSystemWatcher _tiffWatcher;
        private readonly FileSystemWatcher _xmlWatcher;

        private readonly ISet<string> _pendingFiles;
        private readonly ISet<string> _xmlPendingFiles;
        private readonly ISet<string> _tiffPendingFiles;

        public IAsyncCollection<string> FilesQueue { get; } = new AsyncQueue<string>();

        public FileWatcher(string tiffFolder, string xmlFolder, string tiffExtension)
        {
            _pendingFiles = new HashSet<string>();
            _xmlPendingFiles = new HashSet<string>();
            _tiffPendingFiles = new SortedSet<string>();

            // Each watcher filters by extension, so both can point at the same folder.
            _tiffWatcher = new FileSystemWatcher(tiffFolder)
            {
                Filter = $"*.{tiffExtension}",
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.LastAccess
            };

            _tiffWatcher.Created += (sender, args) => ProcessFile(args.Name, _tiffPendingFiles, _pendingFiles);
            _tiffWatcher.Deleted += (sender, args) => FileDeleted(args.Name, _tiffPendingFiles, _pendingFiles);

            _xmlWatcher = new FileSystemWatcher(xmlFolder)
            {
                Filter = "*.xml",
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.LastAccess
            };

            _xmlWatcher.Created += (sender, args) => ProcessFile(args.Name, _xmlPendingFiles, _pendingFiles);
            _xmlWatcher.Deleted += (sender, args) => FileDeleted(args.Name, _xmlPendingFiles, _pendingFiles);
        }

        /// <summary>
        /// A deleted file drops its name from its own set and from the waiting set, so the
        /// partner's later arrival no longer completes the pair.
        /// </summary>
        private void FileDeleted(string fileName, ISet<string> extPendingFiles, ISet<string> pendingFiles)
        {
            Log.Debug("{file} Deleted", fileName);
            var file = Path.GetFileNameWithoutExtension(fileName);
            lock (_pendingFiles)
            {
                extPendingFiles.Remove(file);
                pendingFiles.Remove(file);
            }
        }

        /// <summary>
        /// For scan1, the creation of scan1.tif puts scan1 in the TIFF set and the waiting set; the
        /// later creation of scan1.xml finds scan1 in the waiting set and queues it. A second TIFF
        /// creation for a name already in the TIFF set is ignored.
        /// </summary>
        private void ProcessFile(string fileName, ISet<string> extPendingFiles, ISet<string> pendingFiles)
        {
            Log.Debug("{file} Created", fileName);
            var file = Path.GetFileNameWithoutExtension(fileName);

            lock (_pendingFiles)
            {
                if (extPendingFiles.Contains(file))
                {
                    return;
                }
                if (pendingFiles.Remove(file))
                {
                    PutToQueue(file);
                }
                else
                {
                    extPendingFiles.Add(file);
                    pendingFiles.Add(file);
                }
            }
        }

        private void PutToQueue(string name)
        {
            Log.Debug("Second file created. Adding to queue.");
            // Both per-extension sets are cleared so the same name can pair again later; this runs
            // inside the caller's lock.
            _xmlPendingFiles.Remove(name);
            _tiffPendingFiles.Remove(name);
            FilesQueue.Add(name);
        }

        public void StartWatch()
        {
            _tiffWatcher.EnableRaisingEvents = true;
            _xmlWatcher.EnableRaisingEvents = true;
        }

        public void StopWatch()
        {
            _tiffWatcher.EnableRaisingEvents = false;
            _xmlWatcher.EnableRaisingEvents = false;
        }
    }
}
