using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

/// <summary>
/// The account button for a signed-in user, else a link to the login page. It cascades its own
/// authentication state, so it also works under AppWithoutAuth.
/// </summary>
public class LoginDisplay : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingAuthenticationState>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(cascade =>
        {
            cascade.OpenComponent<AuthorizeView>(2);
            cascade.AddAttribute(3, "Authorized", (RenderFragment<AuthenticationState>)(context => authorized =>
            {
                authorized.OpenComponent<PersonCard>(4);
                authorized.CloseComponent();
            }));
            cascade.AddAttribute(5, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => notAuthorized =>
            {
                // The same path RedirectToLogin navigates to.
                notAuthorized.OpenComponent<MudButton>(6);
                notAuthorized.AddAttribute(7, "Href", "authentication/login");
                notAuthorized.AddAttribute(8, "Color", Color.Inherit);
                notAuthorized.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, "Login")));
                notAuthorized.CloseComponent();
            }));
            cascade.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
