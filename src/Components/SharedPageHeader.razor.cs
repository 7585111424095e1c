/*
 * Renders a page heading block: an optional breadcrumb row, then a row with the title and optional
 * subtitle on one side and an optional toolbar slot on the other. The layout stacks these
 * vertically on extra-small screens and places them side by side from the sm breakpoint up.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FENTEVIO.AbpBasicTheme.Web.Components;

public class SharedPageHeader : ComponentBase
{
    [Parameter] public string Title { get; set; } = string.Empty;
    [Parameter] public string Subtitle { get; set; } = string.Empty;
    [Parameter] public string Class { get; set; } = string.Empty;
    [Parameter] public List<BreadcrumbItem> BreadcrumbItems { get; set; }
    [Parameter] public RenderFragment ToolbarContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // The caller's Class is appended after the fixed utility classes; with the default empty
        // string this leaves only a harmless trailing space.
        builder.AddAttribute(1, "class", "d-flex flex-column mb-6 " + Class);
        // A null or empty list skips the breadcrumb component entirely, so no blank row is
        // reserved above the title.
        if (BreadcrumbItems != null && BreadcrumbItems.Any())
        {
            builder.OpenComponent<MudBreadcrumbs>(2);
            builder.AddComponentParameter(3, "Items", BreadcrumbItems);
            builder.AddComponentParameter(4, "Class", "pa-0 mb-1");
            builder.CloseComponent();
        }

        builder.OpenElement(5, "div");
        // Column below sm, row from sm up, with justify-space-between pushing the toolbar to the
        // far side; gap-4 spaces the parts in either direction.
        builder.AddAttribute(6, "class", "d-flex flex-column flex-sm-row align-start align-sm-center justify-space-between gap-4");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "d-flex flex-column");
        builder.OpenComponent<MudText>(9);
        builder.AddComponentParameter(10, "Typo", Typo.h5);
        builder.AddComponentParameter(11, "Color", Color.Primary);
        builder.AddComponentParameter(12, "Class", "font-weight-bold");
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(titleContent => titleContent.AddContent(14, Title)));
        builder.CloseComponent();
        // Null or empty subtitles are omitted, but whitespace-only text still renders a line.
        if (!string.IsNullOrEmpty(Subtitle))
        {
            builder.OpenComponent<MudText>(15);
            builder.AddComponentParameter(16, "Typo", Typo.body2);
            builder.AddComponentParameter(17, "Color", Color.Secondary);
            builder.AddComponentParameter(18, "Class", "mt-1");
            builder.AddAttribute(19, "ChildContent", (RenderFragment)(subtitleContent => subtitleContent.AddContent(20, Subtitle)));
            builder.CloseComponent();
        }
        builder.CloseElement();

        // w-100 makes the toolbar full width on extra-small screens so justify-end aligns its
        // buttons to the right edge; w-sm-auto shrinks it back from sm up.
        if (ToolbarContent != null)
        {
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "d-flex align-center gap-2 w-100 w-sm-auto justify-end");
            builder.AddContent(23, ToolbarContent);
            builder.CloseElement();
        }
        // Closes the title/toolbar row; the next call closes the outer wrapper, and the open and
        // close calls must stay paired.
        builder.CloseElement();

        builder.CloseElement();
    }
}
