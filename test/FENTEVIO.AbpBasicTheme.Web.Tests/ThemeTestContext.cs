using Bunit;
using FENTEVIO.AbpBasicTheme.Example;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using Volo.Abp;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Routing;
using Volo.Abp.Ui.Branding;
using Volo.Abp.UI.Navigation;
using Volo.Abp.Users;

namespace FENTEVIO.AbpBasicTheme.Web.Tests;

/// <summary>
/// A bUnit context whose services come from an ABP application started from the theme module, with
/// the example host's sign-in, menu and branding, and its pages as the app's pages.
/// </summary>
public abstract class ThemeTestContext : BunitContext
{
    protected ThemeTestContext()
    {
        // Waits end as soon as they pass; the room is for a first render on a loaded machine.
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
        JSInterop.Mode = JSRuntimeMode.Loose;
        Application = ModuleTests.StartAsync(services =>
        {
            services.AddSingleton<IJSRuntime>(JSInterop.JSRuntime);
            services.AddSingleton(_ => Navigation);
            services.AddAuthorizationCore();
            services.AddSingleton<ExampleSignIn>();
            services.AddSingleton<AuthenticationStateProvider>(sp => sp.GetRequiredService<ExampleSignIn>());
            services.AddSingleton<ICurrentUser>(sp => sp.GetRequiredService<ExampleSignIn>());
            services.AddSingleton<IMenuManager, ExampleMenu>();
            services.AddSingleton<IBrandingProvider, ExampleBranding>();
            services.AddSingleton<BookStore>();
            services.Configure<AbpRouterOptions>(options => options.AppAssembly = typeof(ExampleHostModule).Assembly);
        }).GetAwaiter().GetResult();
        Services.AddFallbackServiceProvider(Application.ServiceProvider);
        // bUnit registers its own placeholders for these; the application's are used instead.
        foreach (var type in new[] { typeof(IOptions<AbpRouterOptions>), typeof(AuthenticationStateProvider), typeof(IAuthorizationService) })
        {
            Services.AddSingleton(type, Application.ServiceProvider.GetRequiredService(type));
        }
    }

    protected IAbpApplicationWithInternalServiceProvider Application { get; }

    protected ExampleSignIn SignIn => Services.GetService<ExampleSignIn>()!;

    protected NavigationManager Navigation => Services.GetService<NavigationManager>()!;
}
