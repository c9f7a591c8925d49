/*
 * Runs EntryPoint against the host API stub and reads what it logs from the redirected console.
 * The first test checks the start warning, a captured Sentry event, the open view session, error
 * forwarding and shutdown; the second clears the host terminal so start fails, then checks that
 * unload still logs its stop line.
 */
using System;
using System.IO;
using System.Linq;
using Awesome.Iiko.ViewSession;
using Plugin;
using Resto.Front.Api;
using Sentry;
using Xunit;

public class EntryPointTests
{
	private readonly StringWriter hostLog = new StringWriter();

	/// <summary>
	/// xUnit makes a new instance per test, so each test gets a fresh writer, and the stub
	/// HostLog's Console output lands in it.
	/// </summary>
	public EntryPointTests() => Console.SetOut(this.hostLog);

	private string[] Lines() => this.hostLog.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

	[Fact]
	public void LoadsReportsAndUnloads()
	{
		PluginContext.Operations.HostTerminal = new Terminal { Id = Guid.NewGuid(), Name = "Till 1" };
		PluginContext.Operations.HostRestaurant = new Restaurant { CompanyName = "Cafe Nord" };
		var plugin = new EntryPoint();
		Assert.StartsWith("WARN  Start project:", this.Lines()[0]);
		Assert.NotEqual(SentryId.Empty, SentrySdk.LastEventId);
		Assert.True(ViewSession.IsOpen);
		Serilog.Log.Error(new InvalidOperationException("till offline"), "Payment failed");
		Assert.Equal("ERROR Payment failed | System.InvalidOperationException: till offline", this.Lines().Last());

		plugin.Dispose();
		Assert.False(ViewSession.IsOpen);
		Assert.False(SentrySdk.IsEnabled);
		Assert.Equal("INFO  Plugin stopped.", this.Lines().Last());
	}

	[Fact]
	public void FailedStartIsLoggedAndUnloadStillEnds()
	{
		PluginContext.Operations.HostTerminal = null;
		var plugin = new EntryPoint();
		Assert.StartsWith("ERROR ", this.Lines().Single());

		plugin.Dispose();
		Assert.Equal("INFO  Plugin stopped.", this.Lines().Last());
	}
}
