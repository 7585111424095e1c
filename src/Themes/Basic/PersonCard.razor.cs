/*
 * Reads the user name from ABP's current-user service on each render, so the top item reflects
 * whoever is signed in at that moment. The other two items are fixed links.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

/// <summary>
/// Menu opened by an icon button, with the current user's name, a profile link and a logout link.
/// </summary>
public class PersonCard : ComponentBase
{
    [Inject]
    private Volo.Abp.Users.ICurrentUser CurrentUser { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudMenu>(0);
        // The click callback is created with this component as its receiver, so after toggling,
        // this component re-renders as it would after any event handler.
        builder.AddAttribute(1, "ActivatorContent", (RenderFragment<MenuContext>)(context => button =>
        {
            button.OpenComponent<MudIconButton>(2);
            button.AddAttribute(3, "Icon", Icons.Material.Filled.AccountCircle);
            button.AddAttribute(4, "Color", Color.Inherit);
            button.AddAttribute(5, "Size", Size.Medium);
            // MudBlazor leaves opening to the activator it is given.
            button.AddAttribute(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, e => context.ToggleAsync(e)));
            button.CloseComponent();
        }));
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(menu =>
        {
            menu.OpenComponent<MudMenuItem>(7);
            // This item has no Href, so it navigates nowhere and only displays the name.
            menu.AddAttribute(8, "ChildContent", (RenderFragment)(item => item.AddContent(9, CurrentUser.UserName)));
            menu.CloseComponent();
            // Whitespace nodes between the items match the spacing of the equivalent markup and
            // carry no content.
            menu.AddMarkupContent(10, "\n            ");
            menu.OpenComponent<MudMenuItem>(11);
            // The profile and logout targets are the same as in ManageAccount, which differs only
            // by lacking the user name item.
            menu.AddAttribute(12, "Href", "/account/profile");
            menu.AddAttribute(13, "ChildContent", (RenderFragment)(item => item.AddContent(14, "Profile")));
            menu.CloseComponent();
            menu.AddMarkupContent(15, "\n            ");
            menu.OpenComponent<MudMenuItem>(16);
            menu.AddAttribute(17, "Href", "/account/logout");
            menu.AddAttribute(18, "ChildContent", (RenderFragment)(item => item.AddContent(19, "Logout")));
            menu.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
