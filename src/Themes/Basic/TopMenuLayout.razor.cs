/*
 * Builds the page shell by hand with RenderTreeBuilder. MudBlazor's theme, dialog, snackbar and
 * popover providers come first, followed by a MudLayout that holds an app bar with elevation 1 and
 * the main content area. The app bar shows the brand text, TopMenu, a spacer and NavToolbar in
 * that order, so the spacer pushes NavToolbar to the right edge. Body, the page given to the
 * layout, is placed inside a padded div in MudMainContent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

public class TopMenuLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The theme, dialog, snackbar and popover providers sit outside MudLayout, so dialogs,
        // snackbars, menus and selects opened from any page have a host.
        builder.OpenComponent<MudThemeProvider>(0);
        builder.CloseComponent();
        builder.AddMarkupContent(1, "\n");
        builder.OpenComponent<MudDialogProvider>(2);
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\n");
        builder.OpenComponent<MudSnackbarProvider>(4);
        builder.CloseComponent();
        builder.OpenComponent<MudPopoverProvider>(31);
        builder.CloseComponent();
        builder.AddMarkupContent(5, "\n\n");

        builder.OpenComponent<MudLayout>(6);
        // ChildContent is passed as a RenderFragment lambda, so the inner builders run when
        // MudLayout renders its content, not during this call.
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(layoutBuilder =>
        {
            layoutBuilder.OpenComponent<MudAppBar>(8);
            layoutBuilder.AddComponentParameter(9, "Elevation", 1);
            layoutBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(appBarBuilder =>
            {
                appBarBuilder.OpenComponent<MudText>(11);
                // The brand text is shown as an h5 in the primary theme colour, with the ml-2
                // class adding a small left margin.
                appBarBuilder.AddComponentParameter(12, "Typo", Typo.h5);
                appBarBuilder.AddComponentParameter(13, "Color", Color.Primary);
                appBarBuilder.AddComponentParameter(14, "Class", "ml-2");
                appBarBuilder.AddAttribute(15, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(16, "FENTEVIO");
                }));
                appBarBuilder.CloseComponent();
                appBarBuilder.AddMarkupContent(17, "\n        ");
                // TopMenu and NavToolbar are opened with no parameters.
                appBarBuilder.OpenComponent<TopMenu>(18);
                appBarBuilder.CloseComponent();
                appBarBuilder.AddMarkupContent(19, "\n        ");
                appBarBuilder.OpenComponent<MudSpacer>(20);
                appBarBuilder.CloseComponent();
                appBarBuilder.AddMarkupContent(21, "\n        ");
                appBarBuilder.OpenComponent<NavToolbar>(22);
                appBarBuilder.CloseComponent();
            }));
            layoutBuilder.CloseComponent();
            layoutBuilder.AddMarkupContent(23, "\n    ");

            layoutBuilder.OpenComponent<MudMainContent>(24);
            layoutBuilder.AddAttribute(25, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenElement(26, "div");
                contentBuilder.AddAttribute(27, "class", "pa-6");
                // The 64px top margin keeps content from starting under the app bar, and
                // min-height 85vh gives the page area height even when the page is short.
                contentBuilder.AddAttribute(28, "style", "margin-top: 64px; min-height: 85vh;");
                contentBuilder.AddAttribute(29, "b-9iemj00su3");
                // The routed page is rendered inside this padded div.
                contentBuilder.AddContent(30, Body);
                contentBuilder.CloseElement();
            }));
            layoutBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
