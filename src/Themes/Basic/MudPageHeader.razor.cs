/*
 * Shows the Title parameter as a primary-colored h5 heading with a bottom margin. An unset title
 * renders an empty heading, because the parameter defaults to an empty string.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

public class MudPageHeader : ComponentBase
{
    [Parameter]
    public string Title { get; set; } = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "Typo", Typo.h5);
        builder.AddAttribute(2, "Color", Color.Primary);
        builder.AddAttribute(3, "Class", "mb-4");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(text => text.AddContent(5, Title)));
        builder.CloseComponent();
    }
}
