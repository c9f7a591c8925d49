// Replacement for the Sentry.Serilog package, which NuGet does not serve here; it hands on to Sentry.
using System;
using Sentry.Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
	public sealed class SentrySerilogOptions : SentryOptions
	{
		/// <summary>
		/// Both levels start at Verbose in this stub, unlike Sentry.Serilog, whose defaults are
		/// Information for breadcrumbs and Error for events.
		/// </summary>
		public LogEventLevel MinimumBreadcrumbLevel { get; set; }
		public LogEventLevel MinimumEventLevel { get; set; }
	}

	internal sealed class SentrySink : ILogEventSink, IDisposable
	{
		private readonly SentrySerilogOptions options;
		private readonly IDisposable sdk;

		public SentrySink(SentrySerilogOptions options)
		{
			this.options = options;
			this.sdk = SentrySdk.Init(options);
		}

		public void Emit(LogEvent logEvent)
		{
			var message = logEvent.RenderMessage();
			// Serilog's levels stand one above Sentry's and two above its breadcrumbs'.
			if (logEvent.Level >= this.options.MinimumEventLevel)
			{
				SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = message, Level = (SentryLevel)Math.Max(0, (int)logEvent.Level - 1) });
			}
			if (logEvent.Level >= this.options.MinimumBreadcrumbLevel)
			{
				SentrySdk.AddBreadcrumb(message, level: (BreadcrumbLevel)Math.Max(-1, (int)logEvent.Level - 2));
			}
		}

		public void Dispose() => this.sdk.Dispose();
	}
}

namespace Serilog
{
	public static class SentrySinkExtensions
	{
		public static LoggerConfiguration Sentry(this LoggerSinkConfiguration configuration, Action<SentrySerilogOptions> configure)
		{
			var options = new SentrySerilogOptions();
			configure(options);
			return configuration.Sink(new SentrySink(options));
		}
	}
}
