// Stand-in for ABP's Blazor theming package, which is not served here. Like the framework, it
// registers the components of module assemblies in the container and lets Blazor create them
// from there, so a component that replaces another is used wherever the other is rendered.
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Volo.Abp.AspNetCore.Components.Web.Theming;

public class AbpAspNetCoreComponentsWebThemingModule : AbpModule
{
    public override void PreConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddConventionalRegistrar(new ComponentConventionalRegistrar());
    }

    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddLocalization();
        context.Services.AddScoped<IComponentActivator, ServiceProviderComponentActivator>();
    }
}

/// <summary>
/// Gives every component of a module assembly a transient lifetime, so its Dependency and
/// ExposeServices attributes take effect.
/// </summary>
public class ComponentConventionalRegistrar : DefaultConventionalRegistrar
{
    public override void AddType(IServiceCollection services, Type type)
    {
        if (typeof(IComponent).IsAssignableFrom(type))
        {
            base.AddType(services, type);
        }
    }

    protected override ServiceLifetime? GetDefaultLifeTimeOrNull(Type type) => ServiceLifetime.Transient;
}

/// <summary>
/// Resolves a component from the circuit's service provider, and else creates the type itself.
/// </summary>
public class ServiceProviderComponentActivator(IServiceProvider serviceProvider) : IComponentActivator
{
    public IComponent CreateInstance(Type componentType)
    {
        return serviceProvider.GetService(componentType) as IComponent
               ?? (IComponent)Activator.CreateInstance(componentType)!;
    }
}
