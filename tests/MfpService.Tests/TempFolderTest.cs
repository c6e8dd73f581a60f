using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

// Each test works in a temp folder of its own as the current folder, where workflows.json is read and written.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MfpService.Tests
{
    /// <summary>
    /// The current folder is process-wide, which is why the assembly attribute above turns off
    /// parallel runs.
    /// </summary>
    public abstract class TempFolderTest : IDisposable
    {
        private readonly string _previousDirectory = Directory.GetCurrentDirectory();
        private readonly string _directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected TempFolderTest()
        {
            Directory.CreateDirectory(_directory);
            Directory.SetCurrentDirectory(_directory);
        }

        public virtual void Dispose()
        {
            Directory.SetCurrentDirectory(_previousDirectory);
            // The current folder is restored first, because the folder cannot be deleted while it
            // is still the current folder.
            Directory.Delete(_directory, true);
        }

        /// <summary>
        /// Polls every 50 ms for up to 10 s, then checks once more so a success at the deadline
        /// still counts.
        /// </summary>
        protected static bool Eventually(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(50);
            }
            return condition();
        }
    }
}
