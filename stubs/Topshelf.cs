// Stand-in for Topshelf and Topshelf.Serilog (the Windows service host, not served on the package registry):
// runs the service in the console until Ctrl+C. The install settings have nothing to do in a console run.
using System;
using System.Threading;
using Serilog;

namespace Topshelf
{
    public interface HostControl
    {
    }

    public interface ServiceControl
    {
        bool Start(HostControl hostControl);

        bool Stop(HostControl hostControl);
    }

    public class HostConfigurator : HostControl
    {
        internal Func<ServiceControl> CreateService;
        internal string ServiceName;
        internal Action<string> Write = Console.WriteLine;

        public void UseSerilog() => Write = message => Log.Information("{Message:l}", message);

        public void StartAutomatically()
        {
        }

        public void RunAsNetworkService()
        {
        }

        public void SetServiceName(string serviceName) => ServiceName = serviceName;

        public void SetDisplayName(string displayName)
        {
        }

        public void Service<T>() where T : class, ServiceControl, new() => CreateService = () => new T();
    }

    public static class HostFactory
    {
        public static void Run(Action<HostConfigurator> configure)
        {
            var host = new HostConfigurator();
            configure(host);

            var stopRequested = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, args) =>
            {
                args.Cancel = true;
                stopRequested.Set();
            };

            var service = host.CreateService();
            // The result of Start is ignored here; Topshelf treats false as a failed start.
            service.Start(host);
            host.Write($"The {host.ServiceName} service is now running, press Control+C to exit.");

            stopRequested.Wait();
            host.Write($"Stopping the {host.ServiceName} service");
            service.Stop(host);
            host.Write($"The {host.ServiceName} service has stopped.");
        }
    }
}
