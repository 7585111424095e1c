/*
 * Hosts MudBlazor's theme, popover, dialog and snackbar providers, then the app bar, drawer and
 * page body inside one MudLayout. The drawer's open state lives only in _drawerOpen. The menu
 * button flips it, and the drawer's OpenChanged writes its own changes back into it, so the button
 * always toggles from the drawer's actual state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

/// <summary>
/// Default layout: an app bar with the drawer's menu button, the branding and the main toolbar, a
/// side drawer with the main menu, and the page body.
/// </summary>
public class MainLayout : LayoutComponentBase
{
    /// <summary>
    /// The drawer starts open.
    /// </summary>
    private bool _drawerOpen = true;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The providers render before the layout, so dialogs, snackbars and popovers opened by any
        // page have a host to render into.
        builder.OpenComponent<MudThemeProvider>(0);
        builder.CloseComponent();
        builder.OpenComponent<MudPopoverProvider>(1);
        builder.CloseComponent();
        builder.OpenComponent<MudDialogProvider>(2);
        builder.CloseComponent();
        builder.OpenComponent<MudSnackbarProvider>(3);
        builder.CloseComponent();

        builder.OpenComponent<MudLayout>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(layoutBuilder =>
        {
            layoutBuilder.OpenComponent<MudAppBar>(6);
            layoutBuilder.AddComponentParameter(7, "Elevation", 1);
            layoutBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(appBarBuilder =>
            {
                appBarBuilder.OpenComponent<MudIconButton>(27);
                appBarBuilder.AddComponentParameter(28, "Icon", Icons.Material.Filled.Menu);
                appBarBuilder.AddComponentParameter(29, "Color", Color.Inherit);
                appBarBuilder.AddComponentParameter(30, "Edge", Edge.Start);
                // Created with this as the receiver, so the layout re-renders and hands the new
                // value to the drawer's Open parameter.
                appBarBuilder.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _drawerOpen = !_drawerOpen));
                appBarBuilder.CloseComponent();
                appBarBuilder.OpenComponent<Branding>(9);
                appBarBuilder.CloseComponent();
                appBarBuilder.OpenComponent<MudSpacer>(10);
                appBarBuilder.CloseComponent();
                appBarBuilder.OpenComponent<NavToolbar>(11);
                appBarBuilder.CloseComponent();
            }));
            layoutBuilder.CloseComponent();

            layoutBuilder.OpenComponent<MudDrawer>(12);
            layoutBuilder.AddComponentParameter(13, "Open", _drawerOpen);
            // When the drawer opens or closes on its own, the field follows, so the next button
            // click does not invert a stale value.
            layoutBuilder.AddComponentParameter(14, "OpenChanged", EventCallback.Factory.Create<bool>(this, open => _drawerOpen = open));
            // With DrawerClipMode.Always, the drawer is clipped below the app bar instead of
            // covering it.
            layoutBuilder.AddComponentParameter(15, "ClipMode", DrawerClipMode.Always);
            layoutBuilder.AddComponentParameter(16, "Elevation", 1);
            layoutBuilder.AddAttribute(17, "ChildContent", (RenderFragment)(drawerBuilder =>
            {
                drawerBuilder.OpenComponent<MudNavMenu>(18);
                drawerBuilder.AddAttribute(19, "ChildContent", (RenderFragment)(menuBuilder =>
                {
                    menuBuilder.OpenComponent<NavMenu>(20);
                    menuBuilder.CloseComponent();
                }));
                drawerBuilder.CloseComponent();
            }));
            layoutBuilder.CloseComponent();

            layoutBuilder.OpenComponent<MudMainContent>(21);
            layoutBuilder.AddAttribute(22, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenElement(23, "div");
                contentBuilder.AddAttribute(24, "class", "pa-6");
                // Body is the routed page, wrapped in a padded div.
                contentBuilder.AddContent(25, Body);
                contentBuilder.CloseElement();
            }));
            layoutBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<UpdateAvailableDetector>(26);
        builder.CloseComponent();
    }
}
