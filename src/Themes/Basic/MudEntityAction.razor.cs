/*
 * Renders nothing, because its render method leaves the builder empty, so placing it adds no
 * output.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

public class MudEntityAction : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
    }
}
