/*
 * Stands in for the page header of ABP's MudBlazor theme. It sets the browser tab title from the
 * page layout's title and the app name, and shows breadcrumbs when there are any. It then lays out
 * the heading beside the toolbar items, stacked on small screens and in one row from the sm
 * breakpoint up.
 */
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Options;
using MudBlazor;
using Volo.Abp;
using Volo.Abp.AspNetCore.Components.Web.Theming.Layout;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Ui.Branding;
using AbpPageHeader = Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Layout.PageHeader;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

/// <summary>
/// ReplaceServices with ExposeServices registers this type in place of the inherited header, so
/// requests for that type resolve to this one.
/// </summary>
[Dependency(ReplaceServices = true)]
[ExposeServices(typeof(AbpPageHeader))]
public class PageHeader : AbpPageHeader
{
    [Inject]
    private IBrandingProvider BrandingProvider { get; set; } = null!;

    [Inject]
    private IOptions<PageHeaderOptions> Options { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column mb-6");

        // The tab title reads PageLayout.Title, while the visible heading uses the inherited
        // Title, so the two can differ. With PageLayout.Title "Users" and app name "Shop", the tab
        // shows "Users | Shop". With no layout title it shows just "Shop".
        if (PageLayout.Title.IsNullOrEmpty())
        {
            builder.OpenComponent<PageTitle>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(title => title.AddContent(4, BrandingProvider.AppName)));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<PageTitle>(5);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(title =>
            {
                title.AddContent(7, PageLayout.Title);
                title.AddContent(8, " | ");
                title.AddContent(9, BrandingProvider.AppName);
            }));
            builder.CloseComponent();
        }

        // Null and empty breadcrumb lists both skip the component, so no empty bar is drawn.
        if (BreadcrumbItems != null && BreadcrumbItems.Any())
        {
            builder.OpenComponent<MudBreadcrumbs>(10);
            builder.AddAttribute(11, "Items", BreadcrumbItems);
            builder.AddAttribute(12, "Class", "pa-0 mb-1");
            builder.CloseComponent();
        }

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "d-flex flex-column flex-sm-row align-start align-sm-center justify-space-between gap-4");

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "d-flex flex-column");
        builder.OpenComponent<MudText>(17);
        builder.AddAttribute(18, "Typo", Typo.h5);
        builder.AddAttribute(19, "Color", Color.Primary);
        builder.AddAttribute(20, "Class", "font-weight-bold");
        builder.AddAttribute(21, "ChildContent", (RenderFragment)(text => text.AddContent(22, Title)));
        builder.CloseComponent();
        builder.CloseElement();

        // A non-null but empty toolbar still emits its empty container div. Each toolbar render
        // fragment is wrapped in its own padded MudItem.
        if (ToolbarItemRenders != null)
        {
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "d-flex align-center gap-2 w-100 w-sm-auto justify-end");
            foreach (var toolbarItem in ToolbarItemRenders)
            {
                builder.OpenComponent<MudItem>(25);
                builder.AddAttribute(26, "Class", "px-1 py-2");
                builder.AddAttribute(27, "ChildContent", (RenderFragment)(item => item.AddContent(28, toolbarItem)));
                builder.CloseComponent();
            }
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }
}
