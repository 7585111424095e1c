/*
 * Shows a search panel in one of two layouts chosen by viewport width, each inside a MudHidden
 * with Invert set so its content appears only within its breakpoint range. From md up, the
 * caller's fields and a search button sit inline in a paper grid; at sm and below, a button opens
 * a bottom drawer holding the same fields and a full-width search button. Both paths end by
 * invoking OnSearch, and the mobile path closes the drawer first. The only state is _isOpen, which
 * decides whether the drawer exists in the render tree and is changed by the open button, the
 * close icon, the drawer's OpenChanged and the mobile search.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FENTEVIO.AbpBasicTheme.Web.Components;

public class SharedSearchForm : ComponentBase
{
    [Parameter] public RenderFragment SearchFields { get; set; }
    [Parameter] public EventCallback OnSearch { get; set; }
    [Parameter] public string SearchButtonText { get; set; } = "Tìm kiếm";

    /// <summary>
    /// Drawer visibility for the small-screen layout; false on first render, so the drawer starts
    /// closed.
    /// </summary>
    private bool _isOpen = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Wide screens: fields and button shown inline
        builder.OpenComponent<MudHidden>(0);
        builder.AddComponentParameter(1, "Breakpoint", Breakpoint.MdAndUp);
        // With Invert, this block is shown only at md and wider rather than hidden there.
        builder.AddComponentParameter(2, "Invert", true);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(desktop =>
        {
            desktop.OpenComponent<MudPaper>(4);
            desktop.AddComponentParameter(5, "Class", "pa-4 mb-4");
            desktop.AddComponentParameter(6, "Elevation", 1);
            desktop.AddAttribute(7, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudGrid>(8);
                paper.AddComponentParameter(9, "Spacing", 2);
                paper.AddComponentParameter(10, "Class", "d-flex align-items-center");
                paper.AddAttribute(11, "ChildContent", (RenderFragment)(grid =>
                {
                    // The caller's fragment is placed directly in the grid, so its cells share the
                    // row with the button cell added next.
                    grid.AddContent(12, SearchFields);
                    grid.OpenComponent<MudItem>(14);
                    grid.AddComponentParameter(15, "xs", 12);
                    // The cell spans 12 columns on xs and 2 of 12 from md up; since this block
                    // only shows at md and wider, the 2-column width is the one seen.
                    grid.AddComponentParameter(16, "md", 2);
                    grid.AddComponentParameter(17, "Class", "d-flex align-center");
                    grid.AddAttribute(18, "ChildContent", (RenderFragment)(gridItem =>
                    {
                        gridItem.OpenComponent<MudButton>(19);
                        gridItem.AddComponentParameter(20, "Variant", Variant.Filled);
                        gridItem.AddComponentParameter(21, "Color", Color.Default);
                        gridItem.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSearchClick));
                        gridItem.AddComponentParameter(23, "StartIcon", Icons.Material.Filled.Search);
                        gridItem.AddAttribute(24, "ChildContent", (RenderFragment)(buttonContent => buttonContent.AddContent(25, SearchButtonText)));
                        gridItem.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                paper.CloseComponent();
            }));
            desktop.CloseComponent();
        }));
        builder.CloseComponent();

        // Small screens: a button opens the fields in a bottom drawer
        builder.OpenComponent<MudHidden>(27);
        // SmAndDown is the complement of MdAndUp, so exactly one of the two blocks is visible at
        // any width.
        builder.AddComponentParameter(28, "Breakpoint", Breakpoint.SmAndDown);
        builder.AddComponentParameter(29, "Invert", true);
        builder.AddAttribute(30, "ChildContent", (RenderFragment)(mobile =>
        {
            mobile.OpenElement(31, "div");
            mobile.AddAttribute(32, "class", "d-flex justify-end mb-2");
            mobile.OpenComponent<MudButton>(33);
            mobile.AddComponentParameter(34, "Variant", Variant.Outlined);
            mobile.AddComponentParameter(35, "Color", Color.Primary);
            // Only sets the flag; the event callback re-renders this component, and the check
            // below then adds the drawer.
            mobile.AddComponentParameter(36, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _isOpen = true; }));
            mobile.AddComponentParameter(37, "StartIcon", Icons.Material.Filled.FilterList);
            mobile.AddAttribute(38, "ChildContent", (RenderFragment)(openContent => openContent.AddContent(39, SearchButtonText)));
            mobile.CloseComponent();
            mobile.CloseElement();

            // The drawer is added only while open and removed when closed, so Open is always true
            // when it is passed.
            if (_isOpen)
            {
                mobile.OpenComponent<MudDrawer>(40);
                mobile.AddComponentParameter(41, "Anchor", Anchor.Bottom);
                mobile.AddComponentParameter(42, "Height", "auto");
                mobile.AddComponentParameter(43, "Elevation", 4);
                mobile.AddComponentParameter(44, "Variant", DrawerVariant.Temporary);
                mobile.AddComponentParameter(45, "Class", "rounded-t-xl");
                mobile.AddComponentParameter(46, "Open", _isOpen);
                // Keeps _isOpen in step when the temporary drawer closes itself, such as by a
                // click on its overlay; without this the flag would stay true and the next render
                // would show the drawer open again.
                mobile.AddComponentParameter(47, "OpenChanged", EventCallback.Factory.Create<bool>(this, (bool open) => { _isOpen = open; }));
                mobile.AddAttribute(48, "ChildContent", (RenderFragment)(drawer =>
                {
                    drawer.OpenElement(49, "div");
                    drawer.AddAttribute(50, "class", "pa-4");
                    // Caps the sheet at 80% of the viewport height and scrolls fields that do not
                    // fit.
                    drawer.AddAttribute(51, "style", "max-height: 80vh; overflow-y: auto;");
                    // Static markup for a small handle bar at the top of the sheet, drawn in the
                    // theme's line colour.
                    drawer.AddMarkupContent(52, "<div class=\"d-flex justify-center mb-2\"><div style=\"width: 40px; height: 4px; background-color: var(--mud-palette-lines-default); border-radius: 2px;\"></div></div>");

                    drawer.OpenElement(53, "div");
                    drawer.AddAttribute(54, "class", "d-flex align-center justify-space-between mb-4");
                    drawer.OpenComponent<MudText>(55);
                    drawer.AddComponentParameter(56, "Typo", Typo.h6);
                    drawer.AddAttribute(57, "ChildContent", (RenderFragment)(heading =>
                    {
                        heading.OpenComponent<MudIcon>(58);
                        heading.AddComponentParameter(59, "Icon", Icons.Material.Filled.Search);
                        heading.AddComponentParameter(60, "Class", "me-2");
                        heading.CloseComponent();
                        heading.AddContent(61, SearchButtonText);
                    }));
                    drawer.CloseComponent();
                    drawer.OpenComponent<MudIconButton>(63);
                    drawer.AddComponentParameter(64, "Icon", Icons.Material.Filled.Close);
                    // Closes the drawer without running a search.
                    drawer.AddComponentParameter(65, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _isOpen = false; }));
                    drawer.AddComponentParameter(66, "Size", Size.Small);
                    drawer.CloseComponent();
                    drawer.CloseElement();

                    drawer.OpenComponent<MudStack>(68);
                    drawer.AddComponentParameter(69, "Spacing", 4);
                    drawer.AddComponentParameter(70, "Class", "pb-4");
                    drawer.AddAttribute(71, "ChildContent", (RenderFragment)(stack =>
                    {
                        // The same caller fragment as the wide layout, so any values its inputs
                        // bind are held by the caller and stay the same across the two layouts.
                        stack.AddContent(72, SearchFields);
                        stack.OpenComponent<MudButton>(74);
                        stack.AddComponentParameter(75, "Variant", Variant.Filled);
                        stack.AddComponentParameter(76, "Color", Color.Secondary);
                        stack.AddComponentParameter(77, "Size", Size.Small);
                        stack.AddComponentParameter(78, "StartIcon", Icons.Material.Rounded.Search);
                        stack.AddComponentParameter(79, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleMobileSearch));
                        stack.AddComponentParameter(80, "FullWidth", true);
                        stack.AddAttribute(81, "ChildContent", (RenderFragment)(searchContent => searchContent.AddContent(82, SearchButtonText)));
                        stack.CloseComponent();
                    }));
                    drawer.CloseComponent();
                    drawer.CloseElement();
                }));
                mobile.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    private async Task OnSearchClick()
    {
        // The wide-screen search changes no local state; it only forwards the click to the caller.
        await OnSearch.InvokeAsync();
    }

    private async Task HandleMobileSearch()
    {
        // Cleared before awaiting OnSearch, so the drawer is already marked closed for any render
        // that happens while the caller's search is still running.
        _isOpen = false;
        await OnSearch.InvokeAsync();
    }

    [Inject]
    private IBrowserViewportService BreakpointService { get; set; }
}
