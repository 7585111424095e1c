/*
 * Registers the theme as an ABP module. After its dependency modules are set up, it adds a scoped
 * PageStateStore service, lets the router discover pages in this assembly, and adds the theme's
 * toolbar contributor to the toolbar options.
 */
using FENTEVIO.AbpBasicTheme.Web.Themes;
using FENTEVIO.AbpBasicTheme.Web.Services;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Account;
using Volo.Abp.AspNetCore.Components.Web.Theming;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Routing;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Toolbars;
using Volo.Abp.Modularity;

namespace FENTEVIO.AbpBasicTheme.Web;

/// <summary>
/// DependsOn makes ABP configure these modules before this one, so their services and options
/// already exist when ConfigureServices runs.
/// </summary>
[DependsOn(typeof(AbpAspNetCoreComponentsWebThemingModule))]
[DependsOn(typeof(AbpAspNetCoreComponentsWebThemingMudBlazorModule))]
[DependsOn(typeof(AbpAccountApplicationContractsModule))]
public class FentevioAbpBasicThemeWebModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        base.ConfigureServices(context);

        // Scoped means one PageStateStore per dependency-injection scope, shared by everything
        // that resolves it within that scope.
        context.Services.AddScoped<PageStateStore>();

        Configure<AbpRouterOptions>(options =>
        {
            // Without this entry, the router would not find routable components defined in this
            // assembly.
            options.AdditionalAssemblies.Add(typeof(FentevioAbpBasicThemeWebModule).Assembly);
        });

        Configure<AbpToolbarOptions>(options =>
        {
            options.Contributors.Add(new BasicThemeToolbarContributor());
        });
    }
}
