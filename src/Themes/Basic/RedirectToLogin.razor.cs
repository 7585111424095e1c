/*
 * Sends the user to the login route as soon as the component initializes. Meanwhile the
 * AuthorizeView shows a waiting message, but only to users it finds unauthorized.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

public class RedirectToLogin : ComponentBase
{
    [Inject]
    private NavigationManager Navigation { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AuthorizeView>(0);
        builder.AddAttribute(1, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => notAuthorized =>
        {
            notAuthorized.OpenComponent<MudText>(2);
            notAuthorized.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(4, "Redirecting to login...")));
            notAuthorized.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // The relative path resolves against the app's base URI. forceLoad false keeps this a
        // client-side route change, and replace false leaves the current page in the history.
        Navigation.NavigateTo("authentication/login", forceLoad: false, replace: false);
    }
}
