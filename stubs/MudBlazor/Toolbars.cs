// Stand-in for the toolbar types of ABP's MudBlazor theming package, which is not served here.
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Toolbars;

public interface IToolbarContributor
{
    Task ConfigureToolbarAsync(IToolbarConfigurationContext context);
}

public interface IToolbarConfigurationContext
{
    Toolbar Toolbar { get; }

    IServiceProvider ServiceProvider { get; }
}

public class ToolbarConfigurationContext(Toolbar toolbar, IServiceProvider serviceProvider) : IToolbarConfigurationContext
{
    public Toolbar Toolbar { get; } = toolbar;

    public IServiceProvider ServiceProvider { get; } = serviceProvider;
}

public class Toolbar(string name)
{
    public string Name { get; } = name;

    public List<ToolbarItem> Items { get; } = new();
}

/// <summary>
/// A component that the toolbar renders.
/// </summary>
public class ToolbarItem(Type componentType)
{
    public Type ComponentType { get; } = componentType;
}

public class AbpToolbarOptions
{
    public List<IToolbarContributor> Contributors { get; } = new();
}

/// <summary>
/// Builds a named toolbar by running every contributor with the circuit's service provider.
/// </summary>
public class ToolbarManager(IOptions<AbpToolbarOptions> options, IServiceProvider serviceProvider) : IScopedDependency
{
    public async Task<Toolbar> GetAsync(string name)
    {
        var toolbar = new Toolbar(name);
        var context = new ToolbarConfigurationContext(toolbar, serviceProvider);
        foreach (var contributor in options.Value.Contributors)
        {
            await contributor.ConfigureToolbarAsync(context);
        }

        return toolbar;
    }
}
