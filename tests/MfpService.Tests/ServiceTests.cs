using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using MfpService.Logic.Contracts;
using MfpService.Services;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Xunit;

namespace MfpService.Tests
{
    public class ServiceTests : TempFolderTest
    {
        private IMfpServiceWorker _worker;

        /// <summary>
        /// Waiting at most 5 s keeps a stuck worker from hanging the run. The logger is flushed
        /// before the folder is deleted.
        /// </summary>
        public override void Dispose()
        {
            _worker?.Stop().Wait(5000);
            Log.CloseAndFlush();
            base.Dispose();
        }

        /// <summary>
        /// Keeps only errors. A string argument renders in quotes, hence "Can not process \"b\""
        /// below.
        /// </summary>
        private class ErrorSink : ILogEventSink
        {
            public readonly ConcurrentQueue<string> Messages = new ConcurrentQueue<string>();

            public void Emit(LogEvent logEvent)
            {
                if (logEvent.Level == LogEventLevel.Error)
                {
                    Messages.Enqueue(logEvent.RenderMessage());
                }
            }
        }

        /// <summary>
        /// Folders are made before the worker starts, since workers throw on a missing folder while
        /// starting.
        /// </summary>
        private void Start(string workflows, params string[] folders)
        {
            foreach (var folder in folders)
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllText("workflows.json", workflows);
            _worker = IoCSetup.Init().Resolve<IMfpServiceWorker>();
            _worker.Start();
        }

        private static void Write(params string[] files)
        {
            foreach (var file in files)
            {
                File.WriteAllText(file, "x");
            }
        }

        [Fact]
        public void CheckScenario1_PairGetsTodo()
        {
            Start("{'CheckWorkflow':{'Scenarios1':[{'Name':'c','Destination':'c1'}]}}", "c1");

            Write("c1/e.TIFF", "c1/e.xml");

            Assert.True(Eventually(() => File.Exists("c1/e.TODO")));
        }

        [Fact]
        public void CheckScenario2_PairMovedToDestinationWithTodo()
        {
            Start("{'CheckWorkflow':{'Scenarios2':[{'TempFolder':'temp','Destination':'dest'}]}}", "temp", "dest");

            Write("temp/e.TIFF", "temp/e.xml");

            Assert.True(Eventually(() => File.Exists("dest/e.TODO")));
            Assert.True(File.Exists("dest/e.TIFF") && File.Exists("dest/e.xml"));
            // Both files left the temp folder; nothing is left behind there.
            Assert.Empty(Directory.GetFiles("temp"));
        }

        [Fact]
        public void HqScenario1_StrayCopiesRemovedAndTodoMade_WithTiffExtensionOfTheFile()
        {
            Start("{'HqWorkflow':{'Scenarios1':[{'TiffFolder':'tiff','XmlFolder':'xml','Destination':'dest','TiffExtension':'tif'}]}}",
                "tiff", "xml", "dest");

            // Each file is also written into the wrong folder. The expected list relies on one
            // file per folder and on "tiff" being listed before "xml".
            Write("xml/e.tif", "tiff/e.xml", "tiff/e.tif", "xml/e.xml");

            Assert.True(Eventually(() => File.Exists("dest/e.TODO")));
            Assert.Equal(new[] { "tiff/e.tif", "xml/e.xml" }, new[] { "tiff", "xml" }.SelectMany(Directory.GetFiles).Select(f => f.Replace('\\', '/')));
        }

        [Fact]
        public void HqScenario2_PairMovedToTiffAndXmlFoldersWithTodo()
        {
            Start("{'HqWorkflow':{'Scenarios2':[{'TempFolder':'temp','TiffFolder':'tiff','XmlFolder':'xml','Destination':'dest'}]}}",
                "temp", "tiff", "xml", "dest");

            Write("temp/e.TIFF", "temp/e.xml");

            Assert.True(Eventually(() => File.Exists("dest/e.TODO")));
            Assert.True(File.Exists("tiff/e.TIFF") && File.Exists("xml/e.xml"));
        }

        [Fact]
        public async Task Stop_EndsEveryWorker()
        {
            Start("{'CheckWorkflow':{'Scenarios1':[{'Destination':'a'},{'Destination':'b'}]}}", "a", "b");

            var stop = _worker.Stop();
            // Stop must end within 5 s even though both workers are waiting on empty queues.
            Assert.Same(stop, await Task.WhenAny(stop, Task.Delay(5000)));
        }

        [Fact]
        public void Start_DisabledScenarioGetsNoWorker()
        {
            // Folder "missing" is never created, so the start only passes if the disabled scenario
            // gets no worker.
            Start("{'CheckWorkflow':{'Scenarios1':[{'Destination':'missing','Disabled':true}]}}");
        }

        [Fact]
        public void Start_MissingFolderStopsTheStart()
        {
            var error = Assert.Throws<ArgumentException>(() => Start("{'HqWorkflow':{'Scenarios2':[{'TempFolder':'temp','TiffFolder':'missing','XmlFolder':'xml','Destination':'dest'}]}}",
                "temp", "xml", "dest"));
            // ArgumentException appends the parameter name to Message, hence StartsWith.
            Assert.StartsWith("Directory missing not found.", error.Message);
        }

        [Fact]
        public void Start_WithoutWorkflowsJson_RunsWithEmptyLists()
        {
            var configuration = new ConfigurationService().Configuration;

            Assert.Empty(configuration.CheckWorkflow.Scenarios1.Concat<object>(configuration.CheckWorkflow.Scenarios2)
                .Concat(configuration.HqWorkflow.Scenarios1).Concat(configuration.HqWorkflow.Scenarios2));
            // Starting with no scenarios at all must not throw.
            _worker = IoCSetup.Init().Resolve<IMfpServiceWorker>();
            _worker.Start();
        }

        [Fact]
        public void ExistingTodo_PairLeftAlone()
        {
            Start("{'CheckWorkflow':{'Scenarios2':[{'TempFolder':'temp','Destination':'dest'}]}}", "temp", "dest");
            Write("dest/done.TODO", "temp/done.TIFF", "temp/done.xml");

            Write("temp/next.TIFF", "temp/next.xml");

            Assert.True(Eventually(() => File.Exists("dest/next.TODO")));
            Assert.True(File.Exists("temp/done.TIFF") && File.Exists("temp/done.xml"));
        }

        [Fact]
        public void FailedMove_ErrorLoggedAndNextPairProcessed()
        {
            var errors = new ErrorSink();
            Log.Logger = new LoggerConfiguration().WriteTo.Sink(errors).CreateLogger();
            Start("{'CheckWorkflow':{'Scenarios2':[{'TempFolder':'temp','Destination':'dest'}]}}", "temp", "dest");
            // dest/b.TIFF already exists, so moving b.TIFF throws; the worker must log it and go
            // on.
            Write("dest/b.TIFF", "temp/b.TIFF", "temp/b.xml");

            Write("temp/next.TIFF", "temp/next.xml");

            Assert.True(Eventually(() => File.Exists("dest/next.TODO")));
            Assert.True(Eventually(() => errors.Messages.Contains("Can not process \"b\"")));
        }

        [Fact]
        public void LockedFile_WaitedForThenProcessed_BeforeTheNextPair()
        {
            Start("{'CheckWorkflow':{'Scenarios1':[{'Destination':'c1'}]}}", "c1");

            // FileShare.None keeps the TIFF locked while the XML arrives. "locked" is queued
            // first, so "next" waits behind it.
            using (new FileStream("c1/locked.TIFF", FileMode.Create, FileAccess.Write, FileShare.None))
            {
                Write("c1/locked.xml");
                Thread.Sleep(500);
                Write("c1/next.TIFF", "c1/next.xml");

                Thread.Sleep(1000);
                Assert.False(File.Exists("c1/locked.TODO") || File.Exists("c1/next.TODO"));
            }

            Assert.True(Eventually(() => File.Exists("c1/locked.TODO") && File.Exists("c1/next.TODO")));
        }
    }
}
