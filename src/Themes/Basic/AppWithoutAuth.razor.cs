/*
 * Routes requests without any authorization step. Matched pages render through a plain RouteView
 * in MainLayout, and unmatched addresses show a fixed not-found paragraph in the same layout. The
 * page assemblies come from the configured router options, as in App.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Options;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Routing;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

public class AppWithoutAuth : ComponentBase
{
    [Inject]
    private IOptions<AbpRouterOptions> RouterOptions { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Router>(0);
        builder.AddAttribute(1, "AppAssembly", RouterOptions.Value.AppAssembly);
        builder.AddAttribute(2, "AdditionalAssemblies", RouterOptions.Value.AdditionalAssemblies);
        builder.AddAttribute(3, "Found", (RenderFragment<RouteData>)(routeData => found =>
        {
            // RouteView does not check authorization attributes, so pages marked as requiring
            // authorization still render here.
            found.OpenComponent<RouteView>(4);
            found.AddAttribute(5, "RouteData", routeData);
            found.AddAttribute(6, "DefaultLayout", typeof(MainLayout));
            found.CloseComponent();
        }));
        builder.AddAttribute(7, "NotFound", (RenderFragment)(notFound =>
        {
            notFound.OpenComponent<LayoutView>(8);
            notFound.AddAttribute(9, "Layout", typeof(MainLayout));
            notFound.AddAttribute(10, "ChildContent", (RenderFragment)(layout =>
                layout.AddMarkupContent(11, "<p>Sorry, there's nothing at this address.</p>")));
            notFound.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
