using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using MudBlazor;
using Volo.Abp.UI.Navigation;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

/// <summary>
/// Renders one entry below the first level: a leaf with a URL becomes a link, a leaf without one
/// renders nothing, and anything else becomes a nested group of its children sorted by Order.
/// </summary>
public class SecondLevelNavMenuItem : ComponentBase
{
    [Parameter]
    public ApplicationMenuItem MenuItem { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (MenuItem.IsLeaf)
        {
            if (MenuItem.Url == null)
            {
                return;
            }

            builder.OpenComponent<MudNavLink>(0);
            builder.AddComponentParameter(1, "Icon", MenuItem.Icon);
            // The same trimming as the first level: "~/books" becomes "books".
            builder.AddComponentParameter(2, "Href", MenuItem.Url.TrimStart('/', '~'));
            builder.AddComponentParameter(3, "Target", MenuItem.Target);
            builder.AddComponentParameter(4, "Match", NavLinkMatch.All);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(linkContent => linkContent.AddContent(6, MenuItem.DisplayName)));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<MudNavGroup>(7);
        builder.AddComponentParameter(8, "Icon", MenuItem.Icon);
        builder.AddComponentParameter(9, "Title", MenuItem.DisplayName);
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(groupContent =>
        {
            foreach (var childItem in MenuItem.Items.OrderBy(i => i.Order))
            {
                groupContent.OpenComponent<SecondLevelNavMenuItem>(11);
                groupContent.AddComponentParameter(12, "MenuItem", childItem);
                groupContent.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }
}
