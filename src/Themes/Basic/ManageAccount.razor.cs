/*
 * Draws an account menu behind an account-circle icon button, with links to the profile and logout
 * addresses. Clicking the button toggles the menu through the context that MudMenu hands to its
 * activator.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

public class ManageAccount : ComponentBase
{
    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudMenu>(0);
        builder.AddAttribute(1, "ActivatorContent", (RenderFragment<MenuContext>)(context => activator =>
        {
            activator.OpenComponent<MudIconButton>(2);
            activator.AddAttribute(3, "Icon", Icons.Material.Filled.AccountCircle);
            activator.AddAttribute(4, "Color", Color.Inherit);
            activator.AddAttribute(5, "Size", Size.Medium);
            // MudBlazor leaves opening to the activator it is given.
            activator.AddAttribute(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, e => context.ToggleAsync(e)));
            activator.CloseComponent();
        }));
        // Both items navigate by Href, so choosing one goes to that address rather than running a
        // handler here.
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(menu =>
        {
            menu.OpenComponent<MudMenuItem>(7);
            // Absolute paths resolve from the site root, whatever page is current.
            menu.AddAttribute(8, "Href", "/account/profile");
            menu.AddAttribute(9, "ChildContent", (RenderFragment)(item => item.AddContent(10, "Profile")));
            menu.CloseComponent();
            // Adds a whitespace text node between the two items, matching the layout of the
            // equivalent markup.
            menu.AddMarkupContent(11, "\n        ");
            menu.OpenComponent<MudMenuItem>(12);
            menu.AddAttribute(13, "Href", "/account/logout");
            menu.AddAttribute(14, "ChildContent", (RenderFragment)(item => item.AddContent(15, "Logout")));
            menu.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
