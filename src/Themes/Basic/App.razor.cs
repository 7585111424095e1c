/*
 * Sets up the app's routing root. Authentication state is cascaded over the whole tree, and the
 * router takes its assemblies from the configured router options. Matched pages render through an
 * authorization-aware view in MainLayout. Unmatched addresses get a not-found message in the same
 * layout. Pages the user may not open send anonymous users to login and show signed-in users a
 * refusal message.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Options;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Routing;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

public class App : ComponentBase
{
    [Inject]
    private IOptions<AbpRouterOptions> RouterOptions { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The cascade must wrap the router so that AuthorizeRouteView, and any AuthorizeView below
        // it, receive the current AuthenticationState.
        builder.OpenComponent<CascadingAuthenticationState>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildRouter);
        builder.CloseComponent();
    }

    /// <summary>
    /// Sequence numbers continue from BuildRenderTree and leave 10 to 13 for BuildNotAuthorized, so
    /// each call site in the component keeps its own fixed number for render diffing.
    /// </summary>
    private void BuildRouter(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Router>(2);
        builder.AddAttribute(3, "AppAssembly", RouterOptions.Value.AppAssembly);
        builder.AddAttribute(4, "AdditionalAssemblies", RouterOptions.Value.AdditionalAssemblies);
        builder.AddAttribute(5, "Found", (RenderFragment<RouteData>)(routeData => found =>
        {
            found.OpenComponent<AuthorizeRouteView>(6);
            found.AddAttribute(7, "RouteData", routeData);
            found.AddAttribute(8, "DefaultLayout", typeof(MainLayout));
            found.AddAttribute(9, "NotAuthorized", (RenderFragment<AuthenticationState>)BuildNotAuthorized);
            found.CloseComponent();
        }));
        builder.AddAttribute(14, "NotFound", (RenderFragment)(notFound =>
        {
            notFound.OpenComponent<LayoutView>(15);
            notFound.AddAttribute(16, "Layout", typeof(MainLayout));
            notFound.AddAttribute(17, "ChildContent", (RenderFragment)(layout =>
            {
                layout.OpenComponent<MudText>(18);
                layout.AddAttribute(19, "ChildContent", (RenderFragment)(text => text.AddContent(20, "Sorry, there's nothing at this address.")));
                layout.CloseComponent();
            }));
            notFound.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Chooses the NotAuthorized content. A user with no authenticated identity gets the login
    /// redirect, and an authenticated user who lacks access gets the refusal text.
    /// </summary>
    private RenderFragment BuildNotAuthorized(AuthenticationState context) => builder =>
    {
        if (!context.User.Identity!.IsAuthenticated)
        {
            builder.OpenComponent<RedirectToLogin>(10);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<MudText>(11);
        builder.AddAttribute(12, "ChildContent", (RenderFragment)(text => text.AddContent(13, "You are not authorized to access this resource.")));
        builder.CloseComponent();
    };
}
