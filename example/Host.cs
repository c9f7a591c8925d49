#:project ../src/Plugin.csproj
// The host's part: its terminal and restaurant, then load, and unload on Enter.
using Resto.Front.Api;

if (args.Length == 2)
{
	PluginContext.Operations.HostTerminal = new Terminal { Id = Guid.NewGuid(), Name = args[0] };
	PluginContext.Operations.HostRestaurant = new Restaurant { CompanyName = args[1], DepartmentId = Guid.NewGuid() };
}
var plugin = new Plugin.EntryPoint();
Console.ReadLine();
plugin.Dispose();
