/*
 * Plugin entry point that sets up Serilog logging to Sentry and the host log, initializes shared
 * plugin state and a view session, then passes a shared subscription stack to Main.Run. Dispose
 * undoes this in reverse order: it stops Main, disposes the subscriptions, shuts down the view
 * session and flushes the logger. A startup exception is logged to the host log and not rethrown,
 * so startup can stop partway through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Extension;
using Plugin.NewPay;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Serilog;
using PluginContext = Resto.Front.Api.PluginContext;

namespace Plugin
{
	[PluginLicenseModuleId(21016318)]
	public sealed class EntryPoint : IFrontPlugin
	{
		/// <summary>
		/// Main.Run fills this stack, and Dispose pops it, so subscriptions are released in the
		/// reverse of their registration order.
		/// </summary>
		private readonly Stack<IDisposable> subscriptions;

		public EntryPoint()
		{
			this.subscriptions = new Stack<IDisposable>();
			try
			{
				// Runs first so that Log.Logger is configured before the later steps and the
				// warning below log through Serilog.
				InitializeComponents();
				Awesome.Iiko.ViewSession.ViewSession.Initialize();
				Main.Run(subscriptions);
				Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}", "iiko-fps", "0.8.5.2", "dev");
			}
			catch (Exception e)
			{
				// Uses the host log rather than Serilog, because the failure may have happened
				// before Log.Logger was set.
				PluginContext.Log.Error(e.Message, e);
			}
		}

		private void InitializeComponents()
		{
			InitializeLogger();
			Plugin.NewPay.PluginContext.Initialize();
		}

		private static void InitializeLogger()
		{
			Log.Logger = new LoggerConfiguration()
				 .Enrich.WithProperty("ProjectName", "iiko-fps")
				 .Enrich.WithProperty("SourceName", "plugin")
				 .Enrich.WithProperty("ReleaseVersion", "0.8.5.2")
				 .Enrich.WithProperty("ReleaseType", "dev")
				 .WriteTo.Sentry(item =>
				 {
					 item.Dsn = "https://public-key@sentry.example/38";
					 item.SendDefaultPii = true;
					 item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
					 item.MaxBreadcrumbs = 300;
					 item.Environment = "dev";
					 item.Release = "0.8.5.2";
					 item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
					 // Information and above become breadcrumbs, and only Warning and above become
					 // Sentry events, so the start message is sent as an event.
					 item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
					 item.DefaultTags.Add("ProjectName", "iiko-fps");
					 item.DefaultTags.Add("SourceName", "plugin");
					 item.DefaultTags.Add("ReleaseVersion", "0.8.5.2");
					 item.DefaultTags.Add("ReleaseType", "dev");
					 AddIikoTags(item);
				 })
				 .WriteTo.IikoSink()
				 .CreateLogger();
		}

		private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions item)
		{
			// Runs while the logger is being built, so if a host query throws here, the
			// constructor's catch handles it and Log.Logger is left unset.
			var terminal = PluginContext.Operations.GetHostTerminal();
			item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
			item.DefaultTags.Add("TerminalName", terminal.Name);
			var restaurant = PluginContext.Operations.GetHostRestaurant();
			item.DefaultTags.Add("CompanyName", restaurant.CompanyName);
			item.DefaultTags.Add("DepartmentId", restaurant.DepartmentId.ToString());
		}

		public void Dispose()
		{
			try
			{
				Main.Stop();
			}
			catch (System.Runtime.InteropServices.InvalidComObjectException)
			{
			}
			catch (Exception e)
			{
				PluginContext.Log.Error(e.Message, e);
			}

			while (this.subscriptions.Any())
			{
				// Each dispose has its own try block, so one failing subscription does not stop
				// the rest from being released.
				try
				{
					this.subscriptions.Pop().Dispose();
				}
				catch (System.Runtime.InteropServices.InvalidComObjectException)
				{
				}
				catch (Exception e)
				{
					PluginContext.Log.Error(e.Message, e);
				}
			}

			try
			{
				Awesome.Iiko.ViewSession.ViewSession.Shutdown();
			}
			catch (Exception e)
			{
				PluginContext.Log.Error(e.Message, e);
			}
			// Flushes buffered Serilog events after teardown, so the final message goes to the
			// host log instead.
			Log.CloseAndFlush();
			PluginContext.Log.Info("Plugin stopped.");
		}
	}
}
