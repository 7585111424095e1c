// Stand-in for the layout types of ABP's Blazor theming package, which is not served here.
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.AspNetCore.Components.Web.Theming.Layout;

/// <summary>
/// The current page's layout values; one per circuit.
/// </summary>
public class PageLayout : IScopedDependency
{
    public string? Title { get; set; }
}

public class PageHeaderOptions
{
}
