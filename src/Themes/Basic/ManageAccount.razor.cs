using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

/// <summary>
/// Account menu opened by an icon button, with links to the profile and logout routes.
/// </summary>
public class ManageAccount : ComponentBase
{
    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    /// <summary>
    /// SVG inner markup; MudBlazor renders an icon string of this form as the contents of an svg
    /// element.
    /// </summary>
    private const string AccountIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm0 4c1.93 0 3.5 1.57 3.5 3.5S13.93 13 12 13s-3.5-1.57-3.5-3.5S10.07 6 12 6zm0 14c-2.03 0-4.43-.82-6.14-2.88C7.55 15.8 9.68 15 12 15s4.45.8 6.14 2.12C16.43 19.18 14.03 20 12 20z\"/></g>";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudMenu>(0);
        builder.AddAttribute(1, "ActivatorContent", (RenderFragment<MenuContext>)(context => activator =>
        {
            activator.OpenComponent<MudIconButton>(2);
            activator.AddAttribute(3, "Icon", AccountIcon);
            activator.AddAttribute(4, "Color", Color.Inherit);
            activator.AddAttribute(5, "Size", Size.Medium);
            // MudBlazor leaves opening to the activator it is given.
            activator.AddAttribute(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, e => context.ToggleAsync(e)));
            activator.CloseComponent();
        }));
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(menu =>
        {
            menu.OpenComponent<MudMenuItem>(7);
            // Root-relative paths, independent of the current page's address; logout is reached by
            // navigating to it, not by a call here.
            menu.AddAttribute(8, "Href", "/account/profile");
            menu.AddAttribute(9, "ChildContent", (RenderFragment)(item => item.AddContent(10, "Profile")));
            menu.CloseComponent();
            menu.AddMarkupContent(11, "\n        ");
            menu.OpenComponent<MudMenuItem>(12);
            menu.AddAttribute(13, "Href", "/account/logout");
            menu.AddAttribute(14, "ChildContent", (RenderFragment)(item => item.AddContent(15, "Logout")));
            menu.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
