/*
 * Configures Serilog and runs the service under Topshelf; IoCSetup wires the worker, the factory
 * and the configuration service for Autofac.
 */
using Autofac;
using MfpService.Logic;
using MfpService.Logic.Contracts;
using MfpService.Services;
using MfpService.Services.Contracts;
using Serilog;
using Serilog.Events;
using Topshelf;


namespace MfpService
{
    class Program
    {
        static void Main(string[] args)
        {
            // Debug and above go to the console; only Information and above reach the Windows
            // event log under the "Mfp Service" source.
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Debug()
                .WriteTo.EventLog("Mfp Service",
                    manageEventSource: true,
                    outputTemplate: "{Timestamp} [{Level}] {Message}{NewLine}{Exception}",
                    restrictedToMinimumLevel: LogEventLevel.Information)
                .WriteTo.Console(outputTemplate: "[{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz}][{Level:u3}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();

            // Registers the service to start automatically and to run under the Network Service
            // account.
            HostFactory.Run(h =>
            {
                h.UseSerilog();
                h.StartAutomatically();
                h.RunAsNetworkService();
                h.SetServiceName("MfpService");
                h.SetDisplayName("Mfp File Watcher Service");
                h.Service<MfpService>();
            });
        }
    }

    public class IoCSetup
    {
        public static IContainer Init()
        {
            var builder = new ContainerBuilder();

            // Autofac's default registrations are per dependency, so each resolve builds a new
            // instance.
            builder.RegisterType<ConfigurationService>().As<IConfigurationService>();
            builder.RegisterType<MfpServiceWorker>().As<IMfpServiceWorker>();

            builder.RegisterType<WorkerFactory>().As<IWorkerFactory>();

            return builder.Build();
        }
    }
}
