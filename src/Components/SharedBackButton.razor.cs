/*
 * Renders a "Back" MudButton that navigates to the parent of the current page by dropping the last
 * segment of the base-relative path.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FENTEVIO.AbpBasicTheme.Web.Components
{
    public class SharedBackButton : ComponentBase
    {
        [Inject]
        private NavigationManager NavigationManager { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<MudButton>(0);
            __builder.AddComponentParameter(1, nameof(MudButton.StartIcon), Icons.Material.Filled.ArrowBack);
            __builder.AddComponentParameter(2, nameof(MudButton.OnClick), EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                // A trailing slash is dropped first, so "books/7/" goes up to "books" as "books/7" does.
                var path = NavigationManager.ToBaseRelativePath(NavigationManager.Uri).TrimEnd('/');
                // For "books/7", LastIndexOf gives 5 and the target is "books". For "books",
                // LastIndexOf gives -1, Math.Max turns it into 0, and navigation goes to the empty
                // path, which is the app base. The two false arguments ask for client-side
                // navigation that adds a history entry.
                NavigationManager.NavigateTo(path.Substring(0, Math.Max(0, path.LastIndexOf('/'))), false, false);
            }));
            __builder.AddAttribute(3, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.AddMarkupContent(4, "\n    Back\n");
            }));
            __builder.CloseComponent();
        }
    }
}
