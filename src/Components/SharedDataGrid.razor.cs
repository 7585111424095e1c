/*
 * Shows a list of T in two layouts: a MudDataGrid on medium and larger screens, and a stack of
 * cards with a pager on small screens, with MudHidden hiding each layout in the other breakpoint
 * range. Rows come either from the Items parameter or, when OnServerData is set, from that
 * callback. In server mode the grid fetches through HandleServerData, while the card view fetches
 * through LoadDataManual and OnPageChanged. Both paths write the shared _items, _totalPageCount
 * and _loading fields. Row clicks from either layout go through HandleRowClick, and selection
 * flows back to the parent through the SelectedItem and SelectedItems callbacks.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Collections.Generic;

namespace FENTEVIO.AbpBasicTheme.Web.Components
{
    public class SharedDataGrid<T> : ComponentBase
    {
        private List<T> _items = new();
        private MudDataGrid<T> _grid;
        private bool _loading = false;
        private int _totalPageCount = 0;
        private int _currentPage = 0;

        // Inject the MudBlazor screen tracking service

        [Inject]
        private IBrowserViewportService BreakpointService { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<MudHidden>(0);
            __builder.AddComponentParameter(1, nameof(MudHidden.Breakpoint), Breakpoint.SmAndDown);
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenComponent<MudDataGrid<T>>(3);
                // Only one data source is given to the grid: the local list in client mode, or
                // null when OnServerData drives it.
                __builder2.AddComponentParameter(4, nameof(MudDataGrid<T>.Items), OnServerData == null ? _items : null);
                // The grid calls HandleServerData rather than OnServerData directly, so each grid
                // fetch also refreshes _items and the page count that the card view uses.
                __builder2.AddComponentParameter(5, nameof(MudDataGrid<T>.ServerData), OnServerData != null ? new Func<GridState<T>, CancellationToken, Task<GridData<T>>>(HandleServerData) : null);
                __builder2.AddComponentParameter(6, nameof(MudDataGrid<T>.Bordered), Bordered);
                __builder2.AddComponentParameter(7, nameof(MudDataGrid<T>.Striped), Striped);
                __builder2.AddComponentParameter(8, nameof(MudDataGrid<T>.Dense), Dense);
                __builder2.AddComponentParameter(9, nameof(MudDataGrid<T>.MultiSelection), MultiSelection);
                __builder2.AddComponentParameter(10, nameof(MudDataGrid<T>.SelectOnRowClick), SelectOnRowClick);
                // The grid's row clicks share HandleRowClick with the card view, so OnRowClick and
                // single selection behave the same in both layouts.
                __builder2.AddComponentParameter(59, nameof(MudDataGrid<T>.RowClick), EventCallback.Factory.Create<DataGridRowClickEventArgs<T>>(this, e => HandleRowClick(e.Item)));
                __builder2.AddComponentParameter(11, nameof(MudDataGrid<T>.SelectedItems), SelectedItems);
                __builder2.AddComponentParameter(12, nameof(MudDataGrid<T>.SelectedItemsChanged), EventCallback.Factory.Create<HashSet<T>>(this, SelectedItemsChanged));
                __builder2.AddComponentParameter(13, nameof(MudDataGrid<T>.SelectedItem), SelectedItem);
                __builder2.AddComponentParameter(14, nameof(MudDataGrid<T>.SelectedItemChanged), EventCallback.Factory.Create<T>(this, SelectedItemChanged));
                __builder2.AddComponentParameter(15, nameof(MudDataGrid<T>.ColumnResizeMode), ColumnResizeMode);
                __builder2.AddComponentParameter(16, nameof(MudDataGrid<T>.Elevation), Elevation);
                __builder2.AddComponentParameter(17, nameof(MudDataGrid<T>.HorizontalScrollbar), HorizontalScrollbar);
                __builder2.AddAttribute(18, "ToolBarContent", (RenderFragment)(__builder3 =>
                {
                    __builder3.AddContent(19, ToolbarContent);
                }));
                __builder2.AddAttribute(20, "Columns", (RenderFragment)(__builder3 =>
                {
                    // With MultiSelection on, a checkbox column is placed ahead of the caller's
                    // columns.
                    if (MultiSelection)
                    {
                        __builder3.OpenComponent<SelectColumn<T>>(21);
                        __builder3.CloseComponent();
                    }
                    __builder3.AddContent(22, ChildContent);
                }));
                __builder2.AddAttribute(23, "PagerContent", (RenderFragment)(__builder3 =>
                {
                    __builder3.OpenComponent<MudDataGridPager<T>>(24);
                    __builder3.CloseComponent();
                }));
                // The reference is captured on each render. Going through DataGridRef's setter
                // passes the grid instance to a parent bound to DataGrid. On small screens the
                // grid is not rendered, so this never runs and _grid stays null.
                __builder2.AddComponentReferenceCapture(25, __value => DataGridRef = (MudDataGrid<T>)__value);
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(26, "\n\n");
            __builder.OpenComponent<MudHidden>(27);
            __builder.AddComponentParameter(28, nameof(MudHidden.Breakpoint), Breakpoint.MdAndUp);
            __builder.AddAttribute(29, "ChildContent", (RenderFragment)(__builder2 =>
            {
                // ShowToolbar affects only the card view; the grid always receives ToolbarContent.
                if (ShowToolbar)
                {
                    __builder2.OpenComponent<MudCard>(30);
                    __builder2.AddComponentParameter(31, nameof(MudCard.Class), "mb-2");
                    __builder2.AddAttribute(32, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.AddContent(33, ToolbarContent);
                    }));
                    __builder2.CloseComponent();
                }
                if (_loading)
                {
                    __builder2.OpenComponent<MudProgressLinear>(34);
                    __builder2.AddComponentParameter(35, nameof(MudProgressLinear.Color), Color.Primary);
                    __builder2.AddComponentParameter(36, nameof(MudProgressLinear.Indeterminate), true);
                    __builder2.CloseComponent();
                }
                __builder2.OpenComponent<MudStack>(37);
                __builder2.AddComponentParameter(38, nameof(MudStack.Spacing), 2);
                __builder2.AddAttribute(39, "ChildContent", (RenderFragment)(__builder3 =>
                {
                    foreach (var item in _items)
                    {
                        __builder3.OpenComponent<MudCard>(40);
                        __builder3.AddComponentParameter(41, nameof(MudCard.Elevation), 1);
                        __builder3.AddComponentParameter(42, nameof(MudCard.Class), "pa-2");
                        __builder3.AddAttribute(43, "ChildContent", (RenderFragment)(__builder4 =>
                        {
                            __builder4.OpenElement(44, "div");
                            __builder4.AddAttribute(45, "class", "d-flex align-center");
                            if (MultiSelection)
                            {
                                __builder4.OpenComponent<MudCheckBox<bool>>(46);
                                // Checked state is read from SelectedItems, so membership follows
                                // T's equality and hash code.
                                __builder4.AddComponentParameter(47, nameof(MudCheckBox<bool>.Value), SelectedItems.Contains(item));
                                // The checkbox does not select the item itself; OnCheckboxChanged
                                // updates the shared set and informs the parent.
                                __builder4.AddComponentParameter(48, nameof(MudCheckBox<bool>.ValueChanged), EventCallback.Factory.Create<bool>(this, async val => await OnCheckboxChanged(item, val)));
                                __builder4.AddComponentParameter(49, nameof(MudCheckBox<bool>.Color), Color.Primary);
                                __builder4.CloseComponent();
                            }
                            __builder4.OpenElement(50, "div");
                            // Tapping the card body, not the checkbox, is the card view's row
                            // click.
                            __builder4.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleRowClick(item)));
                            __builder4.AddAttribute(52, "class", "mud-ripple cursor-pointer flex-grow-1");
                            __builder4.AddContent(53, MobileTemplate(item));
                            __builder4.CloseElement();
                            __builder4.CloseElement();
                        }));
                        __builder3.CloseComponent();
                    }
                    __builder3.OpenElement(54, "div");
                    __builder3.AddAttribute(55, "class", "d-flex justify-center mt-4");
                    __builder3.OpenComponent<MudPagination>(56);
                    // MudPagination reports a 1-based page, which OnPageChanged converts.
                    __builder3.AddComponentParameter(57, nameof(MudPagination.SelectedChanged), EventCallback.Factory.Create<int>(this, OnPageChanged));
                    // Only HandleServerData sets _totalPageCount. In client mode it stays 0, and
                    // the cards show every item without paging.
                    __builder3.AddComponentParameter(58, nameof(MudPagination.Count), _totalPageCount);
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }

        #region Parameters

        [Parameter] public MudDataGrid<T> DataGrid { get; set; }
        [Parameter] public EventCallback<MudDataGrid<T>> DataGridChanged { get; set; }
        private MudDataGrid<T> DataGridRef
        {
            get => _grid;
            set
            {
                _grid = value;

                if (DataGridChanged.HasDelegate)
                {
                    // The callback is started without being awaited, so the setter returns before
                    // the parent's handler finishes.
                    DataGridChanged.InvokeAsync(value);
                }
            }
        }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public RenderFragment<T> MobileTemplate { get; set; }
        [Parameter] public RenderFragment ToolbarContent { get; set; }
        [Parameter] public Func<GridState<T>, Task<GridData<T>>> OnServerData { get; set; }
        [Parameter] public EventCallback<T> OnRowClick { get; set; }
        [Parameter] public bool Bordered { get; set; } = true;
        [Parameter] public bool Striped { get; set; } = true;
        [Parameter] public bool Dense { get; set; } = true;
        [Parameter] public bool MultiSelection { get; set; } = false;
        [Parameter] public int Elevation { get; set; } = 2;
        [Parameter] public bool HorizontalScrollbar { get; set; } = true;
        [Parameter] public bool ShowToolbar { get; set; } = true;
        [Parameter] public bool SelectOnRowClick { get; set; } = true;
        [Parameter] public ResizeMode ColumnResizeMode { get; set; } = ResizeMode.Container;
        [Parameter] public List<T> Items { get; set; }
        [Parameter] public HashSet<T> SelectedItems { get; set; } = new();
        [Parameter] public EventCallback<HashSet<T>> SelectedItemsChanged { get; set; }
        [Parameter] public T SelectedItem { get; set; }
        [Parameter] public EventCallback<T> SelectedItemChanged { get; set; }
        #endregion

        protected override async Task OnParametersSetAsync()
        {
            // Items is taken each time the parameters are set, so a later change to the Items
            // parameter reaches _items.
            if (OnServerData == null && Items != null)
                _items = Items;

            await base.OnParametersSetAsync();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // The breakpoint is read only once, after the first render. Resizing later does
                // not start a manual load.
                var currentBreakpoint = await BreakpointService.GetCurrentBreakpointAsync();

                // Breakpoint.Xs and Breakpoint.Sm compare at or below Sm, which matches the
                // SmAndDown range where the grid is hidden. Because the hidden grid never calls
                // ServerData, the first server page on small screens has to be loaded here.
                if (currentBreakpoint <= Breakpoint.Sm && OnServerData != null)
                {
                    // Manually trigger the first data load for mobile
                    await LoadDataManual();
                }

                // Re-renders after the first-render work so the loaded items or the current state
                // appear.
                StateHasChanged();
            }
        }

        private async Task OnCheckboxChanged(T item, bool isChecked)
        {
            // Changes the SelectedItems instance that came from the parent, then raises that same
            // instance through SelectedItemsChanged.
            if (isChecked)
                SelectedItems.Add(item);
            else
                SelectedItems.Remove(item);

            await SelectedItemsChanged.InvokeAsync(SelectedItems);
        }

        public async Task LoadDataManual()
        {
            // The flag is set and a render is requested before the fetch, so the progress bar
            // shows while it runs. HandleServerData also clears the flag and renders when it
            // finishes.
            _loading = true;
            StateHasChanged();

            // The card view always asks for pages of 10, starting from the page last chosen in the
            // pagination.
            var state = new GridState<T> { Page = _currentPage, PageSize = 10 };
            await HandleServerData(state);

            _loading = false;
            StateHasChanged();
        }
        private async Task<GridData<T>> HandleServerData(GridState<T> state, CancellationToken token = default)
        {
            // Without a callback, an empty GridData is returned and no shared state changes.
            if (OnServerData == null) return new GridData<T>();

            _loading = true;
            var result = await OnServerData(state);
            _items = result.Items.ToList();
            // Rounds the page count up. With TotalItems 25 and PageSize 10, 25 / 10 = 2.5, which
            // becomes 3 pages.
            _totalPageCount = (int)Math.Ceiling((double)result.TotalItems / state.PageSize);
            _loading = false;
            StateHasChanged();
            return result;
        }

        private async Task OnPageChanged(int page)
        {
            _currentPage = page - 1; // MudPagination starts at 1
            // In client mode a page change only records _currentPage.
            if (OnServerData != null)
            {
                var state = new GridState<T> { Page = _currentPage, PageSize = 10 };
                await HandleServerData(state);
            }
        }

        public async Task ReloadAsync()
        {
            if (OnServerData != null)
            {
                // A captured grid means the desktop layout is active, so the grid runs its own
                // ServerData fetch. Without one, the card view's fetch is used.
                if (_grid != null)
                    await _grid.ReloadServerData();
                else
                    await LoadDataManual(); // Fallback fetch for mobile
            }
            else
            {
                // In client mode there is nothing to fetch; a re-render picks up changes to the
                // list that was passed in.
                StateHasChanged();
            }
        }

        private async Task HandleRowClick(T item)
        {
            if (!MultiSelection)
            {
                // SelectedItem is assigned here so the next render already uses the new row, even
                // before the parent sends a value back. In MultiSelection mode a row click raises
                // only OnRowClick, and selection goes through the checkboxes.
                SelectedItem = item;
                await SelectedItemChanged.InvokeAsync(item);
            }
            await OnRowClick.InvokeAsync(item);
        }
    }
}
