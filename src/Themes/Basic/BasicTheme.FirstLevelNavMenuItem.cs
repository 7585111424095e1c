/*
 * Renders one top-level application menu entry with MudBlazor. A leaf becomes a nav link, and any
 * other item becomes a collapsible group whose children render as SecondLevelNavMenuItem in
 * ascending Order. The group's open state lives in IsSubMenuOpen: the group toggles it, and every
 * navigation resets it. The reset comes from a LocationChanged subscription taken in OnInitialized
 * and released in Dispose.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using MudBlazor;
using Volo.Abp.UI.Navigation;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

public class FirstLevelNavMenuItem : ComponentBase, IDisposable
{
    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    [Parameter]
    public ApplicationMenuItem MenuItem { get; set; } = default!;

    public bool IsSubMenuOpen
    {
        get;
        set;
    }

    protected override void OnInitialized()
    {
        // The handler is removed again in Dispose; without that, the NavigationManager would keep
        // calling this component after it leaves the page.
        NavigationManager.LocationChanged += OnLocationChanged;
    }

    private void ToggleSubMenu()
    {
        IsSubMenuOpen = !IsSubMenuOpen;
    }

    public void Dispose()
    {
        NavigationManager.LocationChanged -= OnLocationChanged;
    }

    private void OnLocationChanged(object? sender, LocationChangedEventArgs e)
    {
        IsSubMenuOpen = false;
        // InvokeAsync runs StateHasChanged on the renderer's dispatcher, because the event may be
        // raised outside it.
        InvokeAsync(StateHasChanged);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Leading slashes and tildes are stripped, so "/users" and "~/users" both become "users";
        // a missing Url becomes "#".
        var url = MenuItem.Url == null ? "#" : MenuItem.Url.TrimStart('/', '~');

        if (MenuItem.IsLeaf)
        {
            if (MenuItem.Url == null)
            {
                // A leaf without a Url renders nothing at all.
                return;
            }

            builder.OpenComponent<MudNavLink>(0);
            builder.AddComponentParameter(1, "Icon", MenuItem.Icon);
            builder.AddComponentParameter(2, "Href", url);
            builder.AddComponentParameter(3, "Target", MenuItem.Target);
            builder.AddComponentParameter(4, "Match", NavLinkMatch.All);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(linkContent =>
            {
                linkContent.AddContent(6, MenuItem.DisplayName);
            }));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<MudNavGroup>(7);
        builder.AddComponentParameter(8, "Icon", MenuItem.Icon);
        builder.AddComponentParameter(9, "Title", MenuItem.DisplayName);
        builder.AddComponentParameter(13, "Expanded", IsSubMenuOpen);
        // Whatever value the group reports, the callback only flips IsSubMenuOpen.
        builder.AddComponentParameter(14, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, ToggleSubMenu));
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(groupContent =>
        {
            // Children are sorted on every render, and items with equal Order keep their original
            // list order.
            foreach (var childItem in MenuItem.Items.OrderBy(i => i.Order))
            {
                groupContent.OpenComponent<SecondLevelNavMenuItem>(11);
                groupContent.AddComponentParameter(12, "MenuItem", childItem);
                groupContent.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }
}
