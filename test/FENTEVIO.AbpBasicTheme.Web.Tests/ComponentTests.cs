/*
 * Tests the theme's shared Blazor components by rendering them with bUnit, then driving them
 * through clicks, typing, uploads and raised callbacks and checking both the markup and the values
 * handed back to the test. The services come from the theme's ABP application that
 * ThemeTestContext starts. Components that open MudBlazor popovers or lists are rendered after a
 * MudPopoverProvider. Components that choose a layout from the window size are given a 1600 by 900
 * window where a test wants the wide layout; tests that skip this expect the narrow one. The data
 * grid tests share LoadBooks, a fake server that pages 25 numbered books and records every request
 * it gets.
 */
using Bunit;
using Bunit.Rendering;
using FENTEVIO.AbpBasicTheme.Example;
using FENTEVIO.AbpBasicTheme.Web.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using MudBlazor.Services;
using Xunit;

namespace FENTEVIO.AbpBasicTheme.Web.Tests;

public class ComponentTests : ThemeTestContext
{
    /// <summary>
    /// Answers MudBlazor's window-size query with 1600 by 900 so that size-aware components take
    /// their wide layout; it must be set up before the component renders.
    /// </summary>
    private void UseWideWindow() => JSInterop.Setup<BrowserWindowSize>("mudResizeListener.getBrowserWindowSize")
        .SetResult(new BrowserWindowSize { Width = 1600, Height = 900 });

    /// <summary>
    /// The provider goes first, ahead of the content, because select lists and autocompletes draw
    /// their options through it and the tests look for those options in this markup.
    /// </summary>
    private IRenderedComponent<ContainerFragment> RenderWithPopovers(RenderFragment content) => Render(b =>
    {
        b.OpenComponent<MudPopoverProvider>(0);
        b.CloseComponent();
        b.AddContent(1, content);
    });

    /// <summary>
    /// With ExampleResource the shown names come from the resource ("All types" for Any, "Science
    /// fiction" with a space); without a resource the raw enum names appear. Either way, picking
    /// the fourth entry must flow back through ValueChanged into the local variable.
    /// </summary>
    [Theory]
    [InlineData(typeof(ExampleResource), "All types|Novel|Poetry|Science fiction|History")]
    [InlineData(null, "Any|Novel|Poetry|ScienceFiction|History")]
    public void EnumSelect_shows_resource_names_and_binds_both_ways(Type? resourceType, string names)
    {
        var value = BookType.Poetry;
        var cut = RenderWithPopovers(b =>
        {
            b.OpenComponent<EnumSelect<BookType>>(0);
            b.AddComponentParameter(1, "Value", value);
            b.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<BookType>(this, v => value = v));
            b.AddComponentParameter(3, "ResourceType", resourceType);
            b.CloseComponent();
        });
        // Before any interaction the input shows the bound Poetry; both data rows expect the same
        // text here.
        Assert.Equal("Poetry", cut.Find("input").GetAttribute("value"));

        // Pressing the mouse on the input control opens the list, and the test then reads every
        // entry's text in the order shown.
        cut.Find(".mud-select .mud-input-control").MouseDown();
        Assert.Equal(names.Split('|'), cut.FindAll(".mud-list-item").Select(i => i.TextContent.Trim()));
        // Index 3 is the fourth entry, ScienceFiction under either naming.
        cut.FindAll(".mud-list-item")[3].Click();

        Assert.Equal(BookType.ScienceFiction, value);
    }

    [Fact]
    public void SharedBackButton_goes_up_one_path_level()
    {
        Navigation.NavigateTo("books/7");
        var cut = Render<SharedBackButton>();

        cut.Find("button").Click();

        Assert.Equal("http://localhost/books", Navigation.Uri);
    }

    [Fact]
    public void SharedPageHeader_shows_breadcrumbs_title_subtitle_and_toolbar()
    {
        // Every part of the header gets a value so each assertion below can find its own part:
        // breadcrumbs in .mud-breadcrumbs, the title as the h5, the subtitle as the p, and the
        // toolbar text anywhere in the markup.
        var cut = Render<SharedPageHeader>(p => p
            .Add(h => h.Title, "Books")
            .Add(h => h.Subtitle, "On the shelf")
            .Add(h => h.BreadcrumbItems, [new BreadcrumbItem("Home", "/")])
            .Add(h => h.ToolbarContent, b => b.AddContent(0, "New book")));

        Assert.Contains("Home", cut.Find(".mud-breadcrumbs").TextContent);
        Assert.Equal("Books", cut.Find("h5").TextContent);
        Assert.Equal("On the shelf", cut.Find("p").TextContent);
        Assert.Contains("New book", cut.Markup);
    }

    /// <summary>
    /// A narrow window expects the Dialog variant with one month shown; a wide one expects Inline
    /// with two months side by side.
    /// </summary>
    [Theory]
    [InlineData(false, PickerVariant.Dialog, 1)]
    [InlineData(true, PickerVariant.Inline, 2)]
    public void SharedDateRangePicker_shows_the_range_as_dd_MM_yy_and_fits_the_window(bool wide, PickerVariant variant, int months)
    {
        if (wide)
        {
            UseWideWindow();
        }
        DateRange? picked = null;
        var cut = Render<SharedDateRangePicker>(p => p
            .Add(d => d.DateRange, new DateRange(new DateTime(2024, 3, 5), new DateTime(2024, 3, 10)))
            .Add(d => d.DateRangeChanged, r => picked = r));

        // The start and end show as day/month/two-digit year, so 2024-03-05 becomes "05/03/24" and
        // 2024-03-10 becomes "10/03/24".
        Assert.Equal(["05/03/24", "10/03/24"], cut.FindAll("input").Select(i => i.GetAttribute("value")));
        var picker = cut.FindComponent<MudDateRangePicker>();
        // The check waits because the variant may only settle after the first render, while the
        // month count is read directly afterwards.
        cut.WaitForAssertion(() => Assert.Equal(variant, picker.Instance.PickerVariant));
        Assert.Equal(months, picker.Instance.DisplayMonths);

        var range = new DateRange(new DateTime(2024, 4, 1), new DateTime(2024, 4, 2));
        // Raising the inner picker's DateRangeChanged on the dispatcher must reach the component's
        // own DateRangeChanged with the same range.
        cut.InvokeAsync(() => picker.Instance.DateRangeChanged.InvokeAsync(range));
        Assert.Equal(range, picked);
    }

    [Fact]
    public async Task SharedLookupSelect_searches_any_case_and_maps_ids_to_authors()
    {
        // Id 2 is expected to show as "Charles Dickens" and authors[4] to carry Id 5, following
        // the example BookStore's authors.
        var authors = new BookStore().Authors;
        var id = 2;
        var cut = RenderWithPopovers(b =>
        {
            b.OpenComponent<SharedLookupSelect<Author, int>>(0);
            b.AddComponentParameter(1, "Items", authors);
            b.AddComponentParameter(2, "ItemValueFunc", new Func<Author, int>(a => a.Id));
            b.AddComponentParameter(3, "ItemTextFunc", new Func<Author, string>(a => a.Name));
            b.AddComponentParameter(4, "Value", id);
            b.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<int>(this, v => id = v));
            b.CloseComponent();
        });
        var autocomplete = cut.FindComponent<MudAutocomplete<Author>>().Instance;
        Assert.Equal("Charles Dickens", cut.Find("input").GetAttribute("value"));

        // SearchFunc is the autocomplete's own, built by the lookup from Items. Capital "DICK"
        // still matches both Dickens and Dickinson, which shows the match ignores case, and the
        // results keep list order.
        var found = await autocomplete.SearchFunc!("DICK", CancellationToken.None);
        Assert.Equal(["Charles Dickens", "Emily Dickinson"], found.Select(a => a.Name));

        await cut.InvokeAsync(() => autocomplete.ValueChanged.InvokeAsync(authors[4]));
        Assert.Equal(5, id);
        // Clearing the selection hands back default(int), so the bound id becomes 0.
        await cut.InvokeAsync(() => autocomplete.ValueChanged.InvokeAsync(null!));
        Assert.Equal(0, id);
    }

    /// <summary>
    /// Value becomes an item in one of two ways. With SearchFunc, the lookup finds the item whose
    /// ItemValueFunc equals Value, so id 3 gives Mary Shelley. When item and value share a type,
    /// the value itself is taken as the item, so "Herodotus" shows as it stands.
    /// </summary>
    [Fact]
    public void SharedLookupSelect_finds_the_item_through_SearchFunc_or_takes_the_value_as_item()
    {
        var byId = Render<SharedLookupSelect<Author, int>>(p => p
            .Add(l => l.SearchFunc, _ => Task.FromResult(new BookStore().Authors.AsEnumerable()))
            .Add(l => l.ItemValueFunc, a => a.Id)
            .Add(l => l.ItemTextFunc, a => a.Name)
            .Add(l => l.Value, 3));
        var sameType = Render<SharedLookupSelect<string, string>>(p => p.Add(l => l.Value, "Herodotus"));

        // The item is found through an asynchronous search, so the text may arrive after the first
        // render and the check waits for it.
        byId.WaitForAssertion(() => Assert.Equal("Mary Shelley", byId.Find("input").GetAttribute("value")));
        Assert.Equal("Herodotus", sameType.Find("input").GetAttribute("value"));

        // The parent sets another id in code: the field follows it.
        byId.Render(p => p.Add(l => l.Value, 2));
        byId.WaitForAssertion(() => Assert.Equal("Charles Dickens", byId.Find("input").GetAttribute("value")));
    }

    [Fact]
    public async Task SharedImageUploader_previews_an_image_rejects_an_oversized_one_and_deletes()
    {
        var url = "unset";
        // The callback starts as "unset" so the test can prove that a refused file never calls
        // ImageUrlChanged.
        var cut = Render<SharedImageUploader>(p => p
            .Add(u => u.MaxFileSizeMb, 1)
            .Add(u => u.ImageUrlChanged, v => url = v));

        // 1024 * 1024 + 1 bytes is exactly one byte over the 1 MB limit, enough to trigger the
        // size message.
        cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(new byte[1024 * 1024 + 1], "big.png", contentType: "image/png"));
        Assert.Contains("Image size exceeds limit (1MB).", cut.Markup);
        Assert.Equal("unset", url);

        // The three bytes 1, 2, 3 encode in base64 as "AQID", so the preview and the callback both
        // get a data URL built from the upload's content type and its bytes.
        cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary([1, 2, 3], "small.png", contentType: "image/png"));
        cut.WaitForAssertion(() => Assert.Equal("data:image/png;base64,AQID", cut.Find("img").GetAttribute("src")));
        Assert.Equal("data:image/png;base64,AQID", url);
        // A valid upload also removes the earlier size error.
        Assert.DoesNotContain("exceeds", cut.Markup);

        // The delete button sits in the overlay over the preview; deleting removes the img and
        // reports an empty URL rather than null.
        await cut.InvokeAsync(() => cut.Find(".image-uploader-overlay button").Click());
        Assert.Empty(cut.FindAll("img"));
        Assert.Equal("", url);
    }

    /// <summary>
    /// Save is the second action button. It stays disabled until the required field holds text.
    /// With OnSubmit, clicking Save calls it and leaves the dialog open, so its Result is still
    /// pending. Without OnSubmit, the dialog closes and Result completes.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task SharedDialog_enables_save_once_valid_and_closes_or_hands_over(bool withOnSubmit)
    {
        var submitted = false;
        // Shown dialogs render inside MudDialogProvider, so every lookup below searches the
        // provider's markup.
        var provider = Render<MudDialogProvider>();
        var parameters = new DialogParameters<SharedDialog>
        {
            { d => d.ChildContent, b =>
                {
                    b.OpenComponent<MudTextField<string>>(0);
                    // Required plus Immediate makes the field update and validate on each input,
                    // so typing alone is enough to enable Save.
                    b.AddComponentParameter(1, "Required", true);
                    b.AddComponentParameter(2, "Immediate", true);
                    b.CloseComponent();
                }
            }
        };
        if (withOnSubmit)
        {
            parameters.Add(d => d.OnSubmit, EventCallback.Factory.Create(this, () => submitted = true));
        }
        var dialog = await provider.InvokeAsync(() => Services.GetService<IDialogService>()!.ShowAsync<SharedDialog>("New", parameters));
        // The lookup runs afresh on every call so each check sees the button as currently
        // rendered.
        var save = () => provider.FindAll(".mud-dialog-actions button")[1];
        Assert.True(save().HasAttribute("disabled"));

        provider.Find(".mud-dialog input").Input("Dune");
        provider.WaitForAssertion(() => Assert.False(save().HasAttribute("disabled")));
        await provider.InvokeAsync(() => save().Click());

        Assert.Equal(withOnSubmit, submitted);
        Assert.Equal(!withOnSubmit, dialog.Result.IsCompleted);
    }

    [Fact]
    public async Task SharedDialog_cancel_closes_it()
    {
        var provider = Render<MudDialogProvider>();
        var dialog = await provider.InvokeAsync(() => Services.GetService<IDialogService>()!.ShowAsync<SharedDialog>("New"));

        // Cancel is the first action button; closing through it must end with a canceled result.
        await provider.InvokeAsync(() => provider.Find(".mud-dialog-actions button").Click());

        Assert.True((await dialog.Result)!.Canceled);
    }

    /// <summary>
    /// Wide: the fields are inline beside a single search button. Narrow: only the button shows,
    /// and it opens a drawer holding the fields; the drawer's last button searches and closes it.
    /// Both paths must call OnSearch exactly once.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SharedSearchForm_searches_inline_when_wide_and_from_a_drawer_when_narrow(bool wide)
    {
        if (wide)
        {
            UseWideWindow();
        }
        var searches = 0;
        var cut = Render<SharedSearchForm>(p => p
            .Add(f => f.SearchButtonText, "Search")
            .Add(f => f.SearchFields, b => b.AddContent(0, "Author field"))
            .Add(f => f.OnSearch, () => searches++));
        // The test waits for the single button because the layout may change once the window size
        // is known.
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll("button")));
        // The field text appears only when the fields are rendered inline.
        Assert.Equal(wide, cut.Markup.Contains("Author field"));

        cut.Find("button").Click();
        if (!wide)
        {
            Assert.Contains("Author field", cut.Find(".mud-drawer").TextContent);
            cut.FindAll(".mud-drawer button").Last().Click();
            Assert.Empty(cut.FindAll(".mud-drawer"));
        }

        Assert.Equal(1, searches);
    }

    /// <summary>
    /// Holds every GridState the grid passes to LoadBooks, in order, so tests read the latest
    /// request with [^1].
    /// </summary>
    private readonly List<GridState<int>> _requests = [];

    /// <summary>
    /// Fakes 25 books numbered 1 to 25. Page p of size s starts at p * s + 1 and holds at most s
    /// books, never past 25. Example: page 2 of size 10 starts at 21 and takes Math.Min(10, 26 -
    /// 21) = 5 books, 21 to 25.
    /// </summary>
    private Task<GridData<int>> LoadBooks(GridState<int> state)
    {
        _requests.Add(state);
        var first = state.Page * state.PageSize + 1;
        return Task.FromResult(new GridData<int> { TotalItems = 25, Items = Enumerable.Range(first, Math.Min(state.PageSize, 26 - first)) });
    }

    /// <summary>
    /// The card template renders "Book n", which the narrow-layout tests read back from the
    /// .cursor-pointer cards.
    /// </summary>
    private IRenderedComponent<SharedDataGrid<int>> RenderGrid(bool multiSelection, Action<int> rowClick, Action<int> selected) =>
        Render<SharedDataGrid<int>>(p => p
            .Add(g => g.OnServerData, LoadBooks)
            .Add(g => g.MultiSelection, multiSelection)
            .Add(g => g.MobileTemplate, i => b => b.AddContent(0, $"Book {i}"))
            .Add(g => g.OnRowClick, rowClick)
            .Add(g => g.SelectedItemChanged, selected));

    [Fact]
    public void SharedDataGrid_pages_server_data_in_cards_when_narrow()
    {
        var cut = RenderGrid(false, _ => { }, _ => { });

        // In the narrow layout each row is a clickable card; the first page holds 10 of the 25
        // books.
        cut.WaitForAssertion(() => Assert.Equal(10, cut.FindAll(".cursor-pointer").Count));
        // 25 books at 10 a page round up to 3 pages; the pager's page 3 asks for page 2.
        Assert.Equal("123", string.Concat(cut.Find(".mud-pagination").TextContent.Where(char.IsDigit)));
        cut.InvokeAsync(() => cut.FindComponent<MudPagination>().Instance.SelectedChanged.InvokeAsync(3));

        Assert.Equal(2, _requests[^1].Page);
        // The last page holds the five books that LoadBooks returns for page 2.
        Assert.Equal(["Book 21", "Book 22", "Book 23", "Book 24", "Book 25"], cut.FindAll(".cursor-pointer").Select(c => c.TextContent));
    }

    [Fact]
    public void SharedDataGrid_shows_Items_that_the_parent_sets_after_the_first_render()
    {
        // Here Items is given directly instead of OnServerData; the empty list is replaced after
        // the first render and the new list must show.
        var cut = Render<SharedDataGrid<int>>(p => p
            .Add(g => g.Items, new List<int>())
            .Add(g => g.MobileTemplate, i => b => b.AddContent(0, $"Book {i}")));

        cut.Render(p => p.Add(g => g.Items, [1, 2, 3]));

        Assert.Equal(["Book 1", "Book 2", "Book 3"], cut.FindAll(".cursor-pointer").Select(c => c.TextContent));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SharedDataGrid_row_click_selects_only_without_multi_selection(bool multiSelection)
    {
        int? clicked = null, selected = null;
        var cut = RenderGrid(multiSelection, i => clicked = i, i => selected = i);
        cut.WaitForAssertion(() => Assert.NotEmpty(cut.FindAll(".cursor-pointer")));

        // The second card is Book 2, so OnRowClick must get 2.
        cut.FindAll(".cursor-pointer")[1].Click();

        Assert.Equal(2, clicked);
        // Clicking a row also selects it only when multi-selection is off; with it on,
        // SelectedItemChanged is never raised.
        Assert.Equal(multiSelection ? null : 2, selected);
    }

    [Fact]
    public void SharedDataGrid_row_click_in_the_wide_grid_reaches_OnRowClick()
    {
        // The wide layout renders a table, so the third body row is Book 3, and its request must
        // still use a page size of 10.
        UseWideWindow();
        int? clicked = null;
        var cut = RenderGrid(false, i => clicked = i, _ => { });
        cut.WaitForAssertion(() => Assert.NotEmpty(cut.FindAll(".mud-table-body tr")));

        cut.FindAll(".mud-table-body tr")[2].Click();

        Assert.Equal(3, clicked);
        Assert.Equal(10, _requests[^1].PageSize);
    }
}
