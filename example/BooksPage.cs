/*
 * Lists books in a server-paged grid under a search form, and adds books through a dialog. The
 * filter comes from PageStateStore under "books.filter", and the form's ValueChanged callbacks
 * write straight into that stored instance. Search and a confirmed add both call ReloadAsync on
 * the grid captured by reference, which makes the grid call LoadAsync again. LoadAsync runs
 * Store.Find on the current filter and cuts the page out of the full result.
 */
using System.Linq.Expressions;
using FENTEVIO.AbpBasicTheme.Web.Components;
using FENTEVIO.AbpBasicTheme.Web.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FENTEVIO.AbpBasicTheme.Example;

[Route("/books")]
public class BooksPage : ComponentBase
{
    [Inject] private BookStore Store { get; set; } = null!;
    [Inject] private PageStateStore PageState { get; set; } = null!;
    [Inject] private IDialogService Dialogs { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; set; } = null!;

    /// <summary>
    /// The same object PageStateStore holds, so each change made in the search form already sits in
    /// the saved state.
    /// </summary>
    private BookFilter _filter = null!;
    /// <summary>
    /// Assigned by the reference capture during rendering, so it is only usable after the first
    /// render. The search and add handlers only run from clicks, after that render.
    /// </summary>
    private SharedDataGrid<Book> _grid = null!;

    protected override void OnInitialized()
    {
        // The filter object itself is kept, so it still holds the user's choices on coming back.
        _filter = PageState.Get<BookFilter>("books.filter") ?? new BookFilter();
        // On a first visit Get returns null, and the new filter is saved here. Later edits change
        // this same object, so no further Save is needed.
        PageState.Save("books.filter", _filter);
    }

    /// <summary>
    /// Each call filters the whole store and reports the full count, then skips Page * PageSize
    /// items, with Page counted from zero. With 26 matches, PageSize 10 and Page 2, it skips 20 and
    /// returns 6 items with TotalItems 26.
    /// </summary>
    private Task<GridData<Book>> LoadAsync(GridState<Book> state)
    {
        var books = Store.Find(_filter);
        return Task.FromResult(new GridData<Book>
        {
            TotalItems = books.Count,
            Items = books.Skip(state.Page * state.PageSize).Take(state.PageSize).ToList()
        });
    }

    private async Task NewBookAsync()
    {
        // Passed to the dialog, which writes Name and ImageUrl onto this same instance, so it is
        // already filled in when the dialog closes.
        var book = new Book();
        var dialog = await Dialogs.ShowAsync<NewBookDialog>("New book", new DialogParameters<NewBookDialog> { { d => d.Book, book } });
        var result = await dialog.Result;
        // A null or canceled result fails this pattern, so the book is dropped and the store never
        // sees it.
        if (result is { Canceled: false })
        {
            // Add assigns the Id before the snackbar is shown and the grid reloads, so the
            // reloaded grid includes the new book.
            Store.Add(book);
            Snackbar.Add($"Added {book.Name}", Severity.Success);
            await _grid.ReloadAsync();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SharedPageHeader>(0);
        builder.AddComponentParameter(1, "Title", "Books");
        builder.AddComponentParameter(2, "Subtitle", "Every book on the shelf");
        // The empty href resolves against the document's base href to the site root. The last
        // crumb is disabled because it is the current page.
        builder.AddComponentParameter(3, "BreadcrumbItems", new List<BreadcrumbItem> { new("Home", href: ""), new("Books", href: null, disabled: true) });
        builder.AddComponentParameter(4, "ToolbarContent", (RenderFragment)(toolbar =>
        {
            toolbar.OpenComponent<MudButton>(5);
            toolbar.AddComponentParameter(6, "Variant", Variant.Filled);
            toolbar.AddComponentParameter(7, "Color", Color.Primary);
            // Passing this as the receiver makes the page re-render after the handler finishes.
            toolbar.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, NewBookAsync));
            toolbar.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, "New book")));
            toolbar.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<SharedSearchForm>(11);
        builder.AddComponentParameter(12, "SearchButtonText", "Search");
        // Only a reload is needed, because the field callbacks have already written every choice
        // into _filter.
        builder.AddComponentParameter(13, "OnSearch", EventCallback.Factory.Create(this, () => _grid.ReloadAsync()));
        builder.AddComponentParameter(14, "SearchFields", (RenderFragment)(fields =>
        {
            fields.AddContent(15, Field(3, item =>
            {
                // The list includes Any, which Find treats as every type. ExampleResource supplies
                // the localized names of the types.
                item.OpenComponent<EnumSelect<BookType>>(0);
                item.AddComponentParameter(1, "Label", "Type");
                item.AddComponentParameter(2, "ResourceType", typeof(ExampleResource));
                item.AddComponentParameter(3, "Value", _filter.Type);
                item.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<BookType>(this, value => _filter.Type = value));
                item.CloseComponent();
            }));
            fields.AddContent(16, Field(3, item =>
            {
                item.OpenComponent<SharedLookupSelect<Author, int>>(0);
                item.AddComponentParameter(1, "Label", "Author");
                item.AddComponentParameter(2, "Items", Store.Authors);
                item.AddComponentParameter(3, "ItemValueFunc", new Func<Author, int>(a => a.Id));
                item.AddComponentParameter(4, "ItemTextFunc", new Func<Author, string>(a => a.Name));
                // The default AuthorId is 0, which no author has, and Find reads 0 as every
                // author.
                item.AddComponentParameter(5, "Value", _filter.AuthorId);
                item.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<int>(this, value => _filter.AuthorId = value));
                item.CloseComponent();
            }));
            fields.AddContent(17, Field(4, item =>
            {
                item.OpenComponent<SharedDateRangePicker>(0);
                item.AddComponentParameter(1, "Label", "Published");
                // Null means no date constraint. A range with only one end limits only that side.
                item.AddComponentParameter(2, "DateRange", _filter.Published);
                item.AddComponentParameter(3, "DateRangeChanged", EventCallback.Factory.Create<DateRange>(this, value => _filter.Published = value));
                item.CloseComponent();
            }));
        }));
        builder.CloseComponent();

        builder.OpenComponent<SharedDataGrid<Book>>(43);
        // The grid calls this with its current page state whenever it loads or is reloaded.
        builder.AddComponentParameter(44, "OnServerData", new Func<GridState<Book>, Task<GridData<Book>>>(LoadAsync));
        // The relative URL resolves against the base href, so book 7 goes to /books/7, which
        // BookPage's int route matches.
        builder.AddComponentParameter(45, "OnRowClick", EventCallback.Factory.Create<Book>(this, book => Navigation.NavigateTo($"books/{book.Id}")));
        builder.AddComponentParameter(46, "ChildContent", (RenderFragment)(columns =>
        {
            columns.AddContent(47, Column("Name", b => b.Name));
            // Looked up per row, so a book with an unknown author shows an empty cell.
            columns.AddContent(48, Column("Author", b => Store.AuthorName(b.AuthorId)));
            columns.AddContent(49, Column("Type", b => b.Type.ToString()));
            // In a custom format string, each slash becomes the current culture's date separator.
            columns.AddContent(50, Column("Published", b => b.Published.ToString("dd/MM/yyyy")));
        }));
        builder.AddComponentParameter(51, "MobileTemplate", (RenderFragment<Book>)(book => card =>
        {
            card.OpenComponent<MudText>(52);
            card.AddComponentParameter(53, "Typo", Typo.subtitle1);
            card.AddAttribute(54, "ChildContent", (RenderFragment)(text => text.AddContent(55, $"{book.Name} ({Store.AuthorName(book.AuthorId)})")));
            card.CloseComponent();
        }));
        // The cast is needed because the capture callback receives the component as object.
        builder.AddComponentReferenceCapture(56, grid => _grid = (SharedDataGrid<Book>)grid);
        builder.CloseComponent();
    }

    /// <summary>
    /// A search field's grid cell: the full row on phones, md of 12 columns from md up.
    /// </summary>
    private static RenderFragment Field(int md, RenderFragment content) => builder =>
    {
        // xs 12 gives each field the full row on small screens. The three fields ask for 3, 3 and
        // 4 of the 12 columns, which is 10 in one row from md up.
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddComponentParameter(2, "md", md);
        builder.AddAttribute(3, "ChildContent", content);
        builder.CloseComponent();
    };

    private static RenderFragment Column(string title, Expression<Func<Book, string>> property) => builder =>
    {
        // LoadAsync reads only Page and PageSize and never the sort state, so sorting is turned
        // off on every column.
        builder.OpenComponent<PropertyColumn<Book, string>>(0);
        builder.AddComponentParameter(1, "Title", title);
        builder.AddComponentParameter(2, "Property", property);
        builder.AddComponentParameter(3, "Sortable", false);
        builder.CloseComponent();
    };
}

/// <summary>
/// The "New book" dialog: a required name and a cover image.
/// </summary>
public class NewBookDialog : ComponentBase
{
    /// <summary>
    /// The caller's own instance: every edit lands on it at once, and a cancel leaves those edits
    /// on an object the caller then drops.
    /// </summary>
    [Parameter] public Book Book { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SharedDialog>(0);
        builder.AddComponentParameter(1, "Title", "New book");
        builder.AddComponentParameter(2, "Icon", Icons.Material.Filled.Book);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudTextField<string>>(4);
            content.AddComponentParameter(5, "Label", "Name");
            content.AddComponentParameter(6, "Required", true);
            content.AddComponentParameter(7, "RequiredError", "The name is required.");
            // The value is pushed on each input rather than on change, so Book.Name follows every
            // keystroke.
            content.AddComponentParameter(8, "Immediate", true);
            content.AddComponentParameter(9, "Value", Book.Name);
            content.AddComponentParameter(10, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Book.Name = value));
            content.CloseComponent();
            content.OpenComponent<SharedImageUploader>(11);
            content.AddComponentParameter(12, "Label", "Cover");
            content.AddComponentParameter(13, "MaxFileSizeMb", 1);
            content.AddComponentParameter(14, "ImageUrl", Book.ImageUrl);
            // The URL stored here is what BookPage later uses as the image source, and only when
            // it is not empty.
            content.AddComponentParameter(15, "ImageUrlChanged", EventCallback.Factory.Create<string>(this, value => Book.ImageUrl = value));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
