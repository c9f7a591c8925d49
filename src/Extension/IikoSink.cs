/*
 * Forwards Serilog events to the host log: the extension registers a fresh sink, and Emit renders
 * each message and picks the host log call by level.
 */
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using PluginContext = Resto.Front.Api.PluginContext;

namespace Plugin.Extension
{
	public static class IikoSinkExtensions
	{
		public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration configuration) => configuration.Sink(new IikoSink());
	}

	// Puts the plugin's events in the host log beside the host's own.
	internal sealed class IikoSink : ILogEventSink
	{
		public void Emit(LogEvent logEvent)
		{
			var message = logEvent.RenderMessage();
			// Fatal goes here too, and only this branch passes the exception on.
			if (logEvent.Level >= LogEventLevel.Error)
			{
				PluginContext.Log.Error(message, logEvent.Exception);
			}
			else if (logEvent.Level == LogEventLevel.Warning)
			{
				PluginContext.Log.Warn(message);
			}
			else
			{
				PluginContext.Log.Info(message);
			}
		}
	}
}
