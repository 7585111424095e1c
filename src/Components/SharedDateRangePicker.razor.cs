/*
 * Wraps MudDateRangePicker with fixed day/month/two-digit-year formats and auto-close, passing
 * DateRange in and raising DateRangeChanged when the user picks a range. After the first render it
 * reads the current breakpoint once from the viewport service. Small screens get a dialog picker
 * showing one month, and larger screens get an inline picker showing two months, followed by a
 * re-render to apply the choice.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FENTEVIO.AbpBasicTheme.Web.Components
{
    public class SharedDateRangePicker : ComponentBase, IAsyncDisposable
    {
        [Inject]
        private IBrowserViewportService BreakpointService { get; set; } = null!;

        [Parameter] public DateRange DateRange { get; set; }
        [Parameter] public EventCallback<DateRange> DateRangeChanged { get; set; }

        [Parameter] public string Label { get; set; } = "Select date range";
        [Parameter] public string PlaceholderStart { get; set; } = "From";
        [Parameter] public string PlaceholderEnd { get; set; } = "To";
        [Parameter] public Variant Variant { get; set; }
        [Parameter] public Margin Margin { get; set; } = Margin.Dense;
        [Parameter] public bool Clearable { get; set; } = true;
        [Parameter] public string Class { get; set; }

        // Internal state that automatically adjusts to responsive screens
        private int _displayMonths = 2;
        /// <summary>
        /// Holds the enum's default value until OnAfterRenderAsync picks Dialog or Inline.
        /// </summary>
        private PickerVariant _pickerVariant;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<MudDateRangePicker>(0);
            __builder.AddComponentParameter(1, nameof(MudDateRangePicker.Label), Label);
            __builder.AddComponentParameter(2, nameof(MudDateRangePicker.DateRange), DateRange);
            __builder.AddComponentParameter(3, nameof(MudDateRangePicker.DateRangeChanged), EventCallback.Factory.Create<DateRange>(this, OnDateRangeChanged));
            __builder.AddComponentParameter(4, nameof(MudDateRangePicker.Variant), Variant);
            __builder.AddComponentParameter(5, nameof(MudDateRangePicker.Margin), Margin);
            __builder.AddComponentParameter(6, nameof(MudDateRangePicker.Clearable), Clearable);
            __builder.AddComponentParameter(7, nameof(MudDateRangePicker.PlaceholderStart), PlaceholderStart);
            __builder.AddComponentParameter(8, nameof(MudDateRangePicker.PlaceholderEnd), PlaceholderEnd);
            // AutoClose closes the picker once a range is picked.
            __builder.AddComponentParameter(9, nameof(MudDateRangePicker.AutoClose), true);
            __builder.AddComponentParameter(10, nameof(MudDateRangePicker.DateFormat), "dd/MM/yy");
            __builder.AddComponentParameter(11, nameof(MudDateRangePicker.PickerVariant), _pickerVariant);
            __builder.AddComponentParameter(12, nameof(MudDateRangePicker.DisplayMonths), _displayMonths);
            __builder.AddComponentParameter(13, nameof(MudDateRangePicker.TitleDateFormat), "dd/MM/yy");
            __builder.AddComponentParameter(14, nameof(MudDateRangePicker.Class), Class);
            __builder.CloseComponent();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                var currentBreakpoint = await BreakpointService.GetCurrentBreakpointAsync();
                // Breakpoint.Xs and Breakpoint.Sm count as mobile because both compare at or below
                // Sm.
                bool isMobile = currentBreakpoint <= Breakpoint.Sm;

                // These fields only change after the first render, so the initial render uses two
                // months and the default variant, and StateHasChanged applies the chosen values.
                _pickerVariant = isMobile ? PickerVariant.Dialog : PickerVariant.Inline;
                _displayMonths = isMobile ? 1 : 2;
                StateHasChanged();
            }
        }
        private async Task OnDateRangeChanged(DateRange range)
        {
            // The new range is stored here so the picker keeps showing it even when the parent
            // does not bind DateRange back.
            DateRange = range;
            await DateRangeChanged.InvokeAsync(range);
        }

        public async ValueTask DisposeAsync()
        {
        }
    }
}
