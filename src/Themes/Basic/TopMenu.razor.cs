/*
 * Renders the application's main menu as a single MudMenu with one link item per top-level entry.
 * The items are fetched once during initialization and rendered by hand-built render-tree code.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Volo.Abp.UI.Navigation;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic
{
    public class TopMenu : ComponentBase
    {
        [Inject] private IMenuManager MenuManager { get; set; } = default!;
        [Inject] private NavigationManager NavigationManager { get; set; } = default!;

        /// <summary>
        /// Blazor renders once when OnInitializedAsync first awaits, so the menu can appear empty
        /// until the items arrive and a second render runs.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<MudMenu>(0);
            __builder.AddComponentParameter(1, "FullWidth", true);
            __builder.AddComponentParameter(2, "Class", "mud-width-full");
            __builder.AddComponentParameter(8, "Icon", Icons.Material.Filled.Menu);
            __builder.AddAttribute(3, "ChildContent", (RenderFragment)(__builder2 =>
            {
                foreach (var item in _items)
                {
                    __builder2.OpenComponent<MudMenuItem>(4);
                    // Leading '/' and '~' characters are trimmed so the URL resolves against the
                    // app's base URI, e.g. "~/about" becomes "about" and then base plus "about". A
                    // null Url leaves Href null.
                    __builder2.AddComponentParameter(5, "Href", item.Url == null ? null : NavigationManager.ToAbsoluteUri(item.Url.TrimStart('/', '~')).AbsoluteUri);
                    __builder2.AddAttribute(6, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.AddContent(7, item.DisplayName);
                    }));
                    __builder2.CloseComponent();
                }
            }));
            __builder.CloseComponent();
        }

        private IReadOnlyList<ApplicationMenuItem> _items = Array.Empty<ApplicationMenuItem>();

        /// <summary>
        /// Any failure while loading the menu is swallowed, leaving _items empty so the menu
        /// renders with no entries.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                var main = await MenuManager.GetMainMenuAsync();
                _items = main.Items;
            }
            catch
            {
            }
        }
    }
}
