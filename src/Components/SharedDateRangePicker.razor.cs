using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FENTEVIO.AbpBasicTheme.Web.Components
{
    /// <summary>
    /// Date-range picker that opens as a dialog with one month on small screens and inline with two
    /// months on larger ones.
    /// </summary>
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
        /// Starts at the enum default until the first render has measured the screen.
        /// </summary>
        private PickerVariant _pickerVariant;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<global::MudBlazor.MudDateRangePicker>(0);
            __builder.AddComponentParameter(1, nameof(global::MudBlazor.MudDateRangePicker.Label), global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Label));
            __builder.AddComponentParameter(2, nameof(global::MudBlazor.MudDateRangePicker.DateRange), global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(DateRange));
            __builder.AddComponentParameter(3, nameof(global::MudBlazor.MudDateRangePicker.DateRangeChanged), global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<DateRange>(this, OnDateRangeChanged)));
            __builder.AddComponentParameter(4, nameof(global::MudBlazor.MudDateRangePicker.Variant), global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Variant));
            __builder.AddComponentParameter(5, nameof(global::MudBlazor.MudDateRangePicker.Margin), global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Margin));
            __builder.AddComponentParameter(6, nameof(global::MudBlazor.MudDateRangePicker.Clearable), global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Clearable));
            __builder.AddComponentParameter(7, nameof(global::MudBlazor.MudDateRangePicker.PlaceholderStart), global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(PlaceholderStart));
            __builder.AddComponentParameter(8, nameof(global::MudBlazor.MudDateRangePicker.PlaceholderEnd), global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(PlaceholderEnd));
            __builder.AddComponentParameter(9, nameof(global::MudBlazor.MudDateRangePicker.AutoClose), global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(true));
            // Both the input field and the title use the fixed day/month/two-digit-year pattern,
            // e.g. 05/03/24, whatever the user's culture.
            __builder.AddComponentParameter(10, nameof(global::MudBlazor.MudDateRangePicker.DateFormat), "dd/MM/yy");
            __builder.AddComponentParameter(11, nameof(global::MudBlazor.MudDateRangePicker.PickerVariant), global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(_pickerVariant));
            __builder.AddComponentParameter(12, nameof(global::MudBlazor.MudDateRangePicker.DisplayMonths), global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(_displayMonths));
            __builder.AddComponentParameter(13, nameof(global::MudBlazor.MudDateRangePicker.TitleDateFormat), "dd/MM/yy");
            __builder.AddComponentParameter(14, nameof(global::MudBlazor.MudDateRangePicker.Class), global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Class));
            __builder.CloseComponent();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                var currentBreakpoint = await BreakpointService.GetCurrentBreakpointAsync();
                // The screen size can only be read after the first render, because the viewport
                // service needs the browser. The layout is then chosen once and is not updated
                // when the window is resized.
                bool isMobile = currentBreakpoint <= Breakpoint.Sm;

                _pickerVariant = isMobile ? PickerVariant.Dialog : PickerVariant.Inline;
                _displayMonths = isMobile ? 1 : 2;
                StateHasChanged();
            }
        }
        private async Task OnDateRangeChanged(DateRange range)
        {
            // Keeps the local value in step at once so the next render shows the picked range even
            // if the parent does not bind DateRangeChanged.
            DateRange = range;
            await DateRangeChanged.InvokeAsync(range);
        }

        public async ValueTask DisposeAsync()
        {
        }
    }
}
