/*
 * Registers the example's services on top of the theme module. The router looks for pages in this
 * assembly. A single scoped ExampleSignIn instance is handed out both as the
 * AuthenticationStateProvider and as ICurrentUser.
 */
using FENTEVIO.AbpBasicTheme.Web;
using Microsoft.AspNetCore.Components.Authorization;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Routing;
using Volo.Abp.Modularity;
using Volo.Abp.Ui.Branding;
using Volo.Abp.UI.Navigation;
using Volo.Abp.Users;

namespace FENTEVIO.AbpBasicTheme.Example;

[DependsOn(typeof(FentevioAbpBasicThemeWebModule))]
public class ExampleHostModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // Without this, the routed pages defined in this assembly would not be found.
        Configure<AbpRouterOptions>(options => options.AppAssembly = typeof(ExampleHostModule).Assembly);

        context.Services.AddScoped<ExampleSignIn>();
        // The factory returns the scoped ExampleSignIn itself, so a sign-in changes what the
        // authorization views and ICurrentUser see alike. Registering the type twice would create
        // separate instances with separate users.
        context.Services.AddScoped<AuthenticationStateProvider>(sp => sp.GetRequiredService<ExampleSignIn>());
        context.Services.AddScoped<ICurrentUser>(sp => sp.GetRequiredService<ExampleSignIn>());
        context.Services.AddScoped<IMenuManager, ExampleMenu>();
        context.Services.AddSingleton<IBrandingProvider, ExampleBranding>();
        // A singleton, so all circuits share one list, which is why BookStore locks in Find and
        // Add.
        context.Services.AddSingleton<BookStore>();
    }
}
