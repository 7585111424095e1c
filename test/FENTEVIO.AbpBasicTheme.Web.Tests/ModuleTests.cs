/*
 * Starts the theme module as a real ABP application and checks what it registers: per-scope
 * instances of the page state store and of the message and notification services, the module's
 * assembly among the router's additional assemblies, and the Main toolbar's contributor. The
 * toolbar is expected to hold LoginDisplay only when an AuthenticationStateProvider is registered.
 * StartAsync is also what ThemeTestContext uses to build its services. PageStateStore is also
 * checked directly, without the application.
 */
using FENTEVIO.AbpBasicTheme.Web.Services;
using FENTEVIO.AbpBasicTheme.Web.Themes.Basic;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Server;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Routing;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Toolbars;
using Xunit;

namespace FENTEVIO.AbpBasicTheme.Web.Tests;

public class ModuleTests
{
    /// <summary>
    /// Starts an ABP application from the theme module, with ABP's telemetry off.
    /// </summary>
    public static async Task<IAbpApplicationWithInternalServiceProvider> StartAsync(Action<IServiceCollection>? configure = null)
    {
        // The configuration is replaced by one that holds only the telemetry switch, so no other
        // configuration source reaches the module.
        var application = await AbpApplicationFactory.CreateAsync<FentevioAbpBasicThemeWebModule>(options =>
        {
            options.Services.ReplaceConfiguration(new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string?> { ["Abp:Telemetry:IsEnabled"] = "false" })
                .Build());
            // The caller's registrations run after the module's options are set, so callers can
            // add services or override registrations before initialization.
            configure?.Invoke(options.Services);
        });
        // Initialization runs the modules' startup. The caller owns the returned application and
        // disposes it, as the tests do with using.
        await application.InitializeAsync();
        return application;
    }

    [Fact]
    public async Task Module_registers_page_state_store_router_assembly_and_toolbar_contributor()
    {
        // Registering a server authentication state provider is what makes the toolbar contributor
        // add LoginDisplay below.
        using var application = await StartAsync(services => services.AddScoped<AuthenticationStateProvider, ServerAuthenticationStateProvider>());
        var provider = application.ServiceProvider;

        using var scope1 = provider.CreateScope();
        using var scope2 = provider.CreateScope();
        var store = scope1.ServiceProvider.GetRequiredService<PageStateStore>();
        // The same instance within one scope and a different one in another scope shows the store
        // is registered per scope.
        Assert.Same(store, scope1.ServiceProvider.GetRequiredService<PageStateStore>());
        Assert.NotSame(store, scope2.ServiceProvider.GetRequiredService<PageStateStore>());

        Assert.Contains(typeof(FentevioAbpBasicThemeWebModule).Assembly,
            provider.GetRequiredService<IOptions<AbpRouterOptions>>().Value.AdditionalAssemblies);

        // ToolbarManager is resolved from a scope because it is a scoped service; the Main toolbar
        // must hold exactly one item, LoginDisplay.
        var toolbar = await scope1.ServiceProvider.GetRequiredService<ToolbarManager>().GetAsync("Main");
        Assert.Equal(typeof(LoginDisplay), Assert.Single(toolbar.Items).ComponentType);
    }

    [Fact]
    public async Task Main_toolbar_has_no_login_display_without_an_authentication_state_provider()
    {
        using var application = await StartAsync();
        using var scope = application.ServiceProvider.CreateScope();

        var toolbar = await scope.ServiceProvider.GetRequiredService<ToolbarManager>().GetAsync("Main");

        // With no authentication state provider registered, the contributor adds nothing to the
        // toolbar.
        Assert.Empty(toolbar.Items);
    }

    [Fact]
    public async Task Message_and_notification_services_are_the_themes_one_per_scope()
    {
        using var application = await StartAsync();
        using var scope1 = application.ServiceProvider.CreateScope();
        using var scope2 = application.ServiceProvider.CreateScope();

        var message = scope1.ServiceProvider.GetRequiredService<BasicThemeMudBlazorUiMessageService>();
        var notification = scope1.ServiceProvider.GetRequiredService<BasicThemeMudBlazorUiNotificationService>();

        // The same instance within a scope and a new one per scope, for both services.
        Assert.Same(message, scope1.ServiceProvider.GetRequiredService<BasicThemeMudBlazorUiMessageService>());
        Assert.NotSame(message, scope2.ServiceProvider.GetRequiredService<BasicThemeMudBlazorUiMessageService>());
        Assert.Same(notification, scope1.ServiceProvider.GetRequiredService<BasicThemeMudBlazorUiNotificationService>());
        Assert.NotSame(notification, scope2.ServiceProvider.GetRequiredService<BasicThemeMudBlazorUiNotificationService>());
    }

    [Fact]
    public void PageStateStore_keeps_a_saved_state_and_answers_default_or_throws_otherwise()
    {
        var store = new PageStateStore();
        var filter = new List<string> { "novel" };

        store.Save("books.filter", filter);

        // Get returns the very instance that was saved.
        Assert.Same(filter, store.Get<List<string>>("books.filter"));
        // A missing key gives default(T): null for a reference type.
        Assert.Null(store.Get<List<string>>("missing"));
        // A missing key gives 0 for int.
        Assert.Equal(0, store.Get<int>("missing"));
        // A stored value of another type throws instead of returning default.
        Assert.Throws<InvalidCastException>(() => store.Get<string>("books.filter"));
    }
}
