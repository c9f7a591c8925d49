// Stand-in for the host's plugin API, which only the host ships: what the plugin calls and a host sets.
using System;

namespace Resto.Front.Api
{
	public interface IFrontPlugin : IDisposable
	{
	}

	public static class PluginContext
	{
		public static readonly HostLog Log = new HostLog();
		public static readonly HostOperations Operations = new HostOperations();
	}

	public sealed class HostLog
	{
		public void Info(string message) => Console.WriteLine("INFO  " + message);
		public void Warn(string message) => Console.WriteLine("WARN  " + message);
		public void Error(string message, Exception e) => Console.WriteLine("ERROR " + message + " | " + e?.ToString().Split('\n')[0]);
	}

	public sealed class HostOperations
	{
		// Set by the host before it creates the plugin; either may be unset.
		public Terminal HostTerminal;
		public Restaurant HostRestaurant;

		public Terminal GetHostTerminal() => this.HostTerminal;
		public Restaurant GetHostRestaurant() => this.HostRestaurant;
	}

	public sealed class Terminal
	{
		public Guid Id;
		public string Name;
	}

	public sealed class Restaurant
	{
		public string CompanyName;
		public Guid DepartmentId;
	}
}

namespace Resto.Front.Api.Attributes
{
	public sealed class PluginLicenseModuleIdAttribute : Attribute
	{
		public PluginLicenseModuleIdAttribute(int moduleId)
		{
		}
	}
}
