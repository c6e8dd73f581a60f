// Stand-in for Serilog.Sinks.EventLog (not served on the package registry): writes each event, rendered by its
// output template, through System.Diagnostics.EventLog under the given source.
using System.Diagnostics;
using System.IO;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Formatting.Display;

namespace Serilog
{
    public static class LoggerConfigurationEventLogExtensions
    {
        public static LoggerConfiguration EventLog(this LoggerSinkConfiguration loggerConfiguration, string source,
            bool manageEventSource = false, string outputTemplate = "{Message}{NewLine}{Exception}",
            LogEventLevel restrictedToMinimumLevel = LevelAlias.Minimum)
        {
            if (manageEventSource && !System.Diagnostics.EventLog.SourceExists(source))
            {
                System.Diagnostics.EventLog.CreateEventSource(source, "Application");
            }

            var sink = new EventLogSink(source, new MessageTemplateTextFormatter(outputTemplate, null));
            return loggerConfiguration.Sink(sink, restrictedToMinimumLevel);
        }

        private class EventLogSink : ILogEventSink
        {
            private readonly string _source;
            private readonly ITextFormatter _formatter;

            public EventLogSink(string source, ITextFormatter formatter)
            {
                _source = source;
                _formatter = formatter;
            }

            public void Emit(LogEvent logEvent)
            {
                var message = new StringWriter();
                _formatter.Format(logEvent, message);

                var type = logEvent.Level >= LogEventLevel.Error ? EventLogEntryType.Error
                    : logEvent.Level == LogEventLevel.Warning ? EventLogEntryType.Warning
                    : EventLogEntryType.Information;
                System.Diagnostics.EventLog.WriteEntry(_source, message.ToString(), type);
            }
        }
    }
}
