/*
 * Reads the items of the toolbar named "Main" once, during initialization, and renders each item's
 * component type with no parameters. The first render happens while the fetch is still pending, so
 * it shows an empty toolbar. The render after the await shows the items.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Toolbars;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

/// <summary>
/// Renders each item of the "Main" toolbar as its component.
/// </summary>
public class NavToolbar : ComponentBase
{
    [Inject]
    private ToolbarManager ToolbarManager { get; set; } = null!;

    /// <summary>
    /// Starts empty so the render before the fetch completes has nothing to loop over.
    /// </summary>
    private List<ToolbarItem> _items = new();

    protected override async Task OnInitializedAsync()
    {
        // Read only once, so later changes to the toolbar show up only when this component is
        // created again.
        _items = (await ToolbarManager.GetAsync("Main")).Items;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        foreach (var item in _items)
        {
            // All items share one sequence number, as usual in a loop, so the diff matches them by
            // position.
            builder.OpenComponent(0, item.ComponentType);
            builder.CloseComponent();
        }
    }
}
