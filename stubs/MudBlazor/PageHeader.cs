// Stand-in for the page header of ABP's MudBlazor theming package, which is not served here: the
// base that a theme's header replaces. It renders nothing of its own.
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.Theming.Layout;

namespace Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Layout;

public class PageHeader : ComponentBase
{
    [Inject]
    protected PageLayout PageLayout { get; set; } = null!;

    [Parameter]
    public string Title { get; set; } = string.Empty;

    [Parameter]
    public List<BreadcrumbItem>? BreadcrumbItems { get; set; }

    [Parameter]
    public List<RenderFragment>? ToolbarItemRenders { get; set; }
}
