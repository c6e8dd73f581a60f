/*
 * Topshelf service object that builds the Autofac container, resolves the top-level worker, and
 * maps service start and stop onto it.
 */
using Autofac;
using MfpService.Logic.Contracts;
using Serilog;
using Topshelf;

namespace MfpService
{
    public class MfpService : ServiceControl
    {
        private readonly IMfpServiceWorker _worker;

        public MfpService()
        {
            var container = IoCSetup.Init();
            _worker = container.Resolve<IMfpServiceWorker>();
        }

        public bool Start(HostControl hostControl)
        {
            _worker.Start();

            return true;
        }

        public bool Stop(HostControl hostControl)
        {
            // Blocks until all worker tasks have finished.
            _worker.Stop().Wait();

            return true;
        }
    }
}
