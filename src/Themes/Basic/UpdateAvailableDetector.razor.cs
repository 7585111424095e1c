/*
 * Renders nothing and only writes one startup message to the browser console through JS interop.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.MudBlazorUI;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic
{
    public class UpdateAvailableDetector : ComponentBase
    {
        [Inject] private IJSRuntime JSRuntime { get; set; } = default!;

        /// <summary>
        /// Empty on purpose: the component has no visible markup.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
        }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // Any JS interop error is ignored, such as when JS is unavailable during
                // prerendering.
                await JSRuntime.InvokeVoidAsync("console.log", "App update detector initialized");
            }
            catch { }
        }
    }
}
