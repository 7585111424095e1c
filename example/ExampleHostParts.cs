// Stand-ins for the host's branding and main menu, which an ABP host would define.
using MudBlazor;
using Volo.Abp.Ui.Branding;
using Volo.Abp.UI.Navigation;
using Volo.Abp.Users;

namespace FENTEVIO.AbpBasicTheme.Example;

public class ExampleBranding : IBrandingProvider
{
    public string AppName => "Book Shelf";

    public string? LogoUrl => "~/logo.svg";
}

/// <summary>
/// The ICurrentUser it receives is the scoped ExampleSignIn, so the menu reflects the user of the
/// current circuit.
/// </summary>
public class ExampleMenu(ICurrentUser currentUser) : IMenuManager
{
    /// <summary>
    /// Builds a fresh menu on each call, so the profile entry matches the sign-in state at the time
    /// of the call.
    /// </summary>
    public Task<ApplicationMenu> GetMainMenuAsync()
    {
        var menu = new ApplicationMenu();
        menu.Items.Add(new ApplicationMenuItem("Home", "/", Icons.Material.Filled.Home));
        menu.Items.Add(new ApplicationMenuItem("Books", "~/books", Icons.Material.Filled.Book));

        var library = new ApplicationMenuItem("Library", icon: Icons.Material.Filled.LocalLibrary);
        // Children are sorted by Order, so Admin (1) comes before this item (2) and More (3) comes
        // last.
        library.Items.Add(new ApplicationMenuItem("Top menu page", "/top-menu", order: 2));
        library.Items.Add(new ApplicationMenuItem("Admin", "/admin", order: 1));
        var more = new ApplicationMenuItem("More", order: 3);
        more.Items.Add(new ApplicationMenuItem("Book 7", "~/books/7"));
        // Has no URL and no children, so as a leaf without a URL it renders nothing.
        more.Items.Add(new ApplicationMenuItem("Coming soon"));
        library.Items.Add(more);
        menu.Items.Add(library);

        // UserName is null for the anonymous principal, so only a signed-in user gets the profile
        // entry.
        if (currentUser.UserName != null)
        {
            menu.Items.Add(new ApplicationMenuItem("My profile", "account/profile", Icons.Material.Filled.Person));
        }

        return Task.FromResult(menu);
    }
}
