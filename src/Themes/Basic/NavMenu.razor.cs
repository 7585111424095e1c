/*
 * Renders the main menu as one FirstLevelNavMenuItem per top-level item. The menu is loaded from
 * the menu manager at initialization and reloaded whenever the authentication state changes, so
 * the items shown follow the current user. The auth-change handler is attached in
 * OnInitializedAsync and detached in Dispose. Between those calls the handler may replace Menu and
 * requests a re-render through InvokeAsync.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.UI.Navigation;

namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

public class NavMenu : ComponentBase, IDisposable
{
    [Inject]
    protected IMenuManager MenuManager { get; set; }

    [Inject]
    protected AuthenticationStateProvider AuthenticationStateProvider { get; set; }

    protected ApplicationMenu? Menu { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Subscribed before the first load, so a Dispose during that load removes the handler and
        // the provider keeps no reference to this component.
        AuthenticationStateProvider.AuthenticationStateChanged += AuthenticationStateProviderOnAuthenticationStateChanged;

        try
        {
            // If loading fails, the message goes to the console and Menu stays null, so
            // BuildRenderTree renders nothing.
            Menu = await MenuManager.GetMainMenuAsync();
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    public void Dispose()
    {
        AuthenticationStateProvider.AuthenticationStateChanged -= AuthenticationStateProviderOnAuthenticationStateChanged;
    }

    private async void AuthenticationStateProviderOnAuthenticationStateChanged(Task<AuthenticationState> task)
    {
        try
        {
            // On failure Menu keeps its previous value, and the re-render below still runs.
            Menu = await MenuManager.GetMainMenuAsync();
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
        // The event can be raised off the renderer's synchronization context, so StateHasChanged
        // is marshalled through InvokeAsync.
        await InvokeAsync(StateHasChanged);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Menu != null)
        {
            foreach (var menuItem in Menu.Items)
            {
                // Sequence numbers repeat on every iteration and no key is set, so the diff
                // matches the item components by position.
                builder.OpenComponent<FirstLevelNavMenuItem>(0);
                builder.AddComponentParameter(1, "MenuItem", menuItem);
                builder.CloseComponent();
            }
        }
    }
}
