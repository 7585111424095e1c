/*
 * Renders the app's branding from the branding provider: a logo image when a logo address is set,
 * followed by the app name as a heading that is hidden on small screens.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Volo.Abp;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Ui.Branding;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

public class Branding : ComponentBase
{
    [Inject]
    private ICurrentTenant CurrentTenant { get; set; } = null!;

    [Inject]
    private IBrandingProvider BrandingProvider { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A null, empty or whitespace logo address skips the image, leaving only the name.
        if (!BrandingProvider.LogoUrl.IsNullOrWhiteSpace())
        {
            builder.OpenComponent<MudImage>(0);
            // Leading slashes and tildes are stripped so the address is relative to the document's
            // base, e.g. "~/images/logo.png" becomes "images/logo.png".
            builder.AddAttribute(1, "Src", BrandingProvider.LogoUrl.TrimStart('/', '~'));
            builder.AddAttribute(2, "Alt", BrandingProvider.AppName);
            builder.AddAttribute(3, "Height", 45);
            builder.CloseComponent();
        }

        builder.OpenComponent<MudHidden>(4);
        // SmAndDown hides the name at the small and extra-small breakpoints, where only the logo,
        // if any, stays visible.
        builder.AddAttribute(5, "Breakpoint", Breakpoint.SmAndDown);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(hidden =>
        {
            hidden.OpenComponent<MudText>(7);
            hidden.AddAttribute(8, "Typo", Typo.h5);
            hidden.AddAttribute(9, "Class", "ml-3");
            hidden.AddAttribute(10, "ChildContent", (RenderFragment)(text => text.AddContent(11, BrandingProvider.AppName)));
            hidden.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
