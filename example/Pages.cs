/*
 * Holds the remaining routed pages: a home page, a page restricted to the admin role, a page under
 * TopMenuLayout and the detail page for one book. The home and admin pages set the shared
 * PageLayout.Title during initialization, before their header renders. The book page reads the
 * singleton BookStore directly, by the Id taken from its route.
 */
using FENTEVIO.AbpBasicTheme.Web.Components;
using FENTEVIO.AbpBasicTheme.Web.Themes.Basic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.Theming.Layout;
using AbpPageHeader = Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Layout.PageHeader;

namespace FENTEVIO.AbpBasicTheme.Example;

/// <summary>
/// Renders ABP's PageHeader type, which the theme's PageHeader replaces.
/// </summary>
[Route("/")]
public class HomePage : ComponentBase
{
    [Inject] private PageLayout PageLayout { get; set; } = null!;

    /// <summary>
    /// Set before the first render, so the header and the browser title can use it.
    /// </summary>
    protected override void OnInitialized() => PageLayout.Title = "Home";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AbpPageHeader>(0);
        builder.AddComponentParameter(1, "Title", "Welcome");
        // Both crumbs are disabled with no href, so both show as plain text.
        builder.AddComponentParameter(2, "BreadcrumbItems", new List<BreadcrumbItem> { new("Home", href: null, disabled: true), new("Welcome", href: null, disabled: true) });
        builder.AddComponentParameter(3, "ToolbarItemRenders", new List<RenderFragment>
        {
            toolbar =>
            {
                toolbar.OpenComponent<MudButton>(0);
                // Relative to the base href, so the button leads to /books.
                toolbar.AddComponentParameter(1, "Href", "books");
                toolbar.AddComponentParameter(2, "Variant", Variant.Filled);
                toolbar.AddComponentParameter(3, "Color", Color.Primary);
                toolbar.AddAttribute(4, "ChildContent", (RenderFragment)(text => text.AddContent(5, "Browse books")));
                toolbar.CloseComponent();
            }
        });
        builder.CloseComponent();
        builder.OpenComponent<MudText>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, "An example host for the theme.")));
        builder.CloseComponent();
    }
}

/// <summary>
/// Only for the role admin; its header leaves PageLayout.Title empty, so the browser title is the
/// app name.
/// </summary>
[Route("/admin")]
[Authorize(Roles = "admin")]
public class AdminPage : ComponentBase
{
    [Inject] private PageLayout PageLayout { get; set; } = null!;

    protected override void OnInitialized() => PageLayout.Title = null;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AbpPageHeader>(0);
        builder.AddComponentParameter(1, "Title", "Admin");
        builder.CloseComponent();
        builder.OpenComponent<MudText>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(4, "Only the role admin sees this page.")));
        builder.CloseComponent();
    }
}

/// <summary>
/// The Layout attribute below gives this page TopMenuLayout instead of the default layout.
/// </summary>
[Route("/top-menu")]
[Layout(typeof(TopMenuLayout))]
public class TopMenuPage : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(text => text.AddContent(2, "This page uses TopMenuLayout.")));
        builder.CloseComponent();
    }
}

/// <summary>
/// The int constraint means an address such as /books/abc does not match and falls through to the
/// not-found content.
/// </summary>
[Route("/books/{Id:int}")]
public class BookPage : ComponentBase
{
    [Inject] private BookStore Store { get; set; } = null!;

    [Parameter] public int Id { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Looked up on every render. An unknown Id gives null, so the header reads "No such book"
        // and nothing else is shown.
        var book = Store.Books.FirstOrDefault(b => b.Id == Id);
        builder.OpenComponent<SharedBackButton>(0);
        builder.CloseComponent();
        builder.OpenComponent<MudPageHeader>(1);
        builder.AddComponentParameter(2, "Title", book?.Name ?? "No such book");
        builder.CloseComponent();
        if (book != null)
        {
            builder.OpenComponent<MudText>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(text =>
                text.AddContent(5, $"{Store.AuthorName(book.AuthorId)}, {book.Type}, {book.Published:dd/MM/yyyy}")));
            builder.CloseComponent();
            // ImageUrl defaults to an empty string, so books without a cover render no img
            // element.
            if (book.ImageUrl.Length > 0)
            {
                builder.OpenElement(6, "img");
                builder.AddAttribute(7, "src", book.ImageUrl);
                builder.AddAttribute(8, "style", "max-width: 200px;");
                builder.CloseElement();
            }
        }
    }
}
