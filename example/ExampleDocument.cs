/*
 * Writes the page as fixed markup around two interactive components: HeadOutlet in the head and
 * the root component in the body. Both use the same server render mode, and prerendering is off.
 * Nothing inside the components renders until blazor.web.js, loaded at the end of the body,
 * connects them.
 */
using FENTEVIO.AbpBasicTheme.Web.Themes.Basic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FENTEVIO.AbpBasicTheme.Example;

/// <summary>
/// The HTML document: MudBlazor's assets, and App (or AppWithoutAuth when the setting WithoutAuth
/// is true) as the interactive server root.
/// </summary>
public class ExampleDocument : ComponentBase
{
    /// <summary>
    /// With prerender off, each component renders only once, in the live circuit. Its OnInitialized
    /// therefore runs a single time, not once for the static pass and again when interactive.
    /// </summary>
    private static readonly IComponentRenderMode Interactive = new InteractiveServerRenderMode(prerender: false);

    [Inject]
    private IConfiguration Configuration { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<!DOCTYPE html>");
        builder.OpenElement(1, "html");
        builder.OpenElement(2, "head");
        // The base href "/" makes relative links in the app, such as "books" or
        // "authentication/login", resolve from the site root.
        builder.AddMarkupContent(3, "<meta charset=\"utf-8\" /><meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\" /><base href=\"/\" /><link rel=\"icon\" href=\"logo.svg\" /><link href=\"_content/MudBlazor/MudBlazor.min.css\" rel=\"stylesheet\" />");
        builder.OpenComponent<HeadOutlet>(4);
        builder.AddComponentRenderMode(Interactive);
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(5, "body");
        // GetValue<bool> yields false when the setting is missing, so App is the default root.
        builder.OpenComponent(6, Configuration.GetValue<bool>("WithoutAuth") ? typeof(AppWithoutAuth) : typeof(App));
        builder.AddComponentRenderMode(Interactive);
        builder.CloseComponent();
        builder.AddMarkupContent(7, "<script src=\"_framework/blazor.web.js\"></script><script src=\"_content/MudBlazor/MudBlazor.min.js\"></script>");
        builder.CloseElement();
        builder.CloseElement();
    }
}
