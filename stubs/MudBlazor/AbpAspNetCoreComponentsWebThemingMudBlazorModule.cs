// Stand-in for ABP's MudBlazor theming package, which is not served here: the module, which
// registers MudBlazor's services.
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Volo.Abp.Modularity;

namespace Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor;

[DependsOn(typeof(AbpAspNetCoreComponentsWebThemingModule))]
public class AbpAspNetCoreComponentsWebThemingMudBlazorModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddMudServices();
    }
}
