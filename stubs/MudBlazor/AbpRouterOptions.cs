// Stand-in for the router options of ABP's MudBlazor theming package, which is not served here.
using System.Reflection;

namespace Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Routing;

public class AbpRouterOptions
{
    public Assembly AppAssembly { get; set; } = null!;

    public List<Assembly> AdditionalAssemblies { get; } = new();
}
