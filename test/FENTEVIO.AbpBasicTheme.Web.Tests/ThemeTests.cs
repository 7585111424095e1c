/*
 * Renders the theme's app shells, layouts, navigation menu, account controls and page headers
 * against the example host's menu, branding and sign-in, and checks the markup, links and
 * navigation they produce. Tests set the user through SignIn and the address through Navigation,
 * either before rendering or on the dispatcher afterwards. Changes that reach the component later,
 * such as sign-in or navigation, are awaited with WaitForAssertion. Each class gets a fresh
 * application from ThemeTestContext.
 */
using Bunit;
using FENTEVIO.AbpBasicTheme.Web.Themes.Basic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.Theming.Layout;
using Volo.Abp.UI.Navigation;
using AbpPageHeader = Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Layout.PageHeader;
using Xunit;

namespace FENTEVIO.AbpBasicTheme.Web.Tests;

public class AppTests : ThemeTestContext
{
    /// <summary>
    /// Anonymous at "admin" is redirected to the login URL; bob is refused; admin sees the role
    /// page; an unknown address shows the not-found text. In every case the page must sit inside
    /// MainLayout.
    /// </summary>
    [Theory]
    [InlineData(null, "admin", "authentication/login")]
    [InlineData("bob", "admin", "You are not authorized to access this resource.")]
    [InlineData("admin", "admin", "Only the role admin sees this page.")]
    [InlineData(null, "nowhere", "Sorry, there's nothing at this address.")]
    public void App_routes_in_main_layout_and_checks_authorization(string? user, string url, string expected)
    {
        if (user != null)
        {
            SignIn.SignIn(user);
        }
        Navigation.NavigateTo(url);

        var cut = Render<App>();

        // The URI and the markup are joined so one check covers both outcomes: a redirect shows in
        // the URI, a message shows in the markup.
        cut.WaitForAssertion(() => Assert.Contains(expected, Navigation.Uri + cut.Markup));
        Assert.NotEmpty(cut.FindComponents<MainLayout>());
    }

    /// <summary>
    /// Without authorization checks, an anonymous user reaches the admin page.
    /// </summary>
    [Theory]
    [InlineData("admin", "Only the role admin sees this page.")]
    [InlineData("nowhere", "Sorry, there's nothing at this address.")]
    public void AppWithoutAuth_routes_without_checks(string url, string expected)
    {
        Navigation.NavigateTo(url);

        var cut = Render<AppWithoutAuth>();

        cut.WaitForAssertion(() => Assert.Contains(expected, cut.Markup));
    }
}

public class LayoutTests : ThemeTestContext
{
    [Fact]
    public async Task MainLayout_holds_app_bar_side_menu_body_and_the_providers()
    {
        var cut = Render<MainLayout>(p => p.Add(l => l.Body, (RenderFragment)(b => b.AddContent(0, "Page body"))));

        // The app bar carries the branding name and the login link, the drawer carries the host
        // menu, and the main content carries the body.
        Assert.Contains("Book Shelf", cut.Find(".mud-appbar").InnerHtml);
        Assert.Contains("Login", cut.Find(".mud-appbar").TextContent);
        Assert.Contains("Books", cut.Find(".mud-drawer").TextContent);
        Assert.Contains("Page body", cut.Find(".mud-main-content").TextContent);
        // The layout must have made at least one console.log call through JS interop.
        JSInterop.VerifyInvoke("console.log");

        // The drawer starts closed, and the first app bar button toggles it open and closed again.
        Assert.Contains("mud-drawer--closed", cut.Find(".mud-drawer").ClassName);
        cut.Find(".mud-appbar button").Click();
        Assert.Contains("mud-drawer--open", cut.Find(".mud-drawer").ClassName);
        cut.Find(".mud-appbar button").Click();
        Assert.Contains("mud-drawer--closed", cut.Find(".mud-drawer").ClassName);

        // A snackbar and a dialog raised through the services must show up in the layout's markup,
        // which proves it hosts their providers. MudPageHeader serves only as some dialog content.
        await cut.InvokeAsync(() => Services.GetService<ISnackbar>()!.Add("Saved"));
        await cut.InvokeAsync(() => Services.GetService<IDialogService>()!.ShowAsync<MudPageHeader>("Dialog title"));
        cut.WaitForAssertion(() => Assert.Contains("Dialog title", cut.Markup));
        Assert.Contains("Saved", cut.Markup);
        Assert.NotEmpty(cut.FindAll(".mud-popover-provider"));
    }

    [Fact]
    public void TopMenuLayout_has_title_top_menu_with_the_main_menu_toolbar_and_body()
    {
        var cut = Render<TopMenuLayout>(p => p.Add(l => l.Body, (RenderFragment)(b => b.AddContent(0, "Page body"))));

        // The menu in the app bar renders its items through the popover provider, so they are
        // searched there after the click.
        cut.Find(".mud-appbar .mud-menu button").Click();

        var text = cut.Find(".mud-appbar").TextContent;
        Assert.Contains("FENTEVIO", text);
        Assert.Contains("Login", text);
        Assert.Equal(["Home", "Books", "Library"], cut.FindAll(".mud-popover-provider .mud-menu-item").Select(i => i.TextContent.Trim()));
        // "Home" and "Books" resolve to absolute links, while "Library" has no href.
        Assert.Equal(["http://localhost/", "http://localhost/books", null], cut.FindAll(".mud-popover-provider .mud-menu-item").Select(i => i.GetAttribute("href")));
        Assert.Contains("Page body", cut.Find(".mud-main-content").TextContent);
    }

    [Fact]
    public void Branding_shows_the_host_logo_and_app_name()
    {
        var cut = Render<Branding>();

        // The logo and app name come from the example host's branding provider.
        Assert.Equal("logo.svg", cut.Find("img").GetAttribute("src"));
        Assert.Contains("Book Shelf", cut.Markup);
    }
}

public class NavMenuTests : ThemeTestContext
{
    [Fact]
    public void NavMenu_renders_the_host_menu_and_reloads_on_sign_in()
    {
        var cut = Render<NavMenu>();
        // "My profile" is absent before sign-in and must appear after it, which shows the menu
        // reloads when the user changes.
        Assert.DoesNotContain("My profile", cut.Markup);

        // The Library group and its nested More group are opened so their links are in the markup.
        cut.FindAll("button").Single(b => b.TextContent.Contains("Library")).Click();
        cut.FindAll("button").Single(b => b.TextContent.Contains("More")).Click();

        // Children follow Order, "~/" and "/" are trimmed, and the leaf without a URL is not shown.
        Assert.Equal(["", "books", "admin", "top-menu", "books/7"], cut.FindAll("a").Select(a => a.GetAttribute("href")));
        Assert.DoesNotContain("Coming soon", cut.Markup);

        cut.InvokeAsync(() => SignIn.SignIn("bob"));
        cut.WaitForAssertion(() => Assert.Contains("My profile", cut.Markup));
    }

    /// <summary>
    /// Returns a one-item menu on the first load and throws on every later load.
    /// </summary>
    private sealed class MenuThatFailsOnReload : IMenuManager
    {
        private int _loads;

        public Task<ApplicationMenu> GetMainMenuAsync()
        {
            // The first call sees 0 and passes; any later call sees at least 1 and throws.
            if (_loads++ > 0)
            {
                throw new InvalidOperationException("The menu is down.");
            }
            var menu = new ApplicationMenu();
            menu.Items.Add(new ApplicationMenuItem("Books", "~/books"));
            return Task.FromResult(menu);
        }
    }

    [Fact]
    public async Task NavMenu_keeps_its_menu_when_the_reload_fails()
    {
        // Registered on the test context so it takes the place of the example menu.
        Services.AddSingleton<IMenuManager>(new MenuThatFailsOnReload());
        var cut = Render<NavMenu>();
        // A server circuit ends on the dispatcher's unhandled exceptions; bUnit only raises them.
        Exception? escaped = null;
        // The dispatcher's non-public UnhandledException event is joined through reflection, and
        // any exception it reports is recorded.
        typeof(Dispatcher).GetEvent("UnhandledException", BindingFlags.NonPublic | BindingFlags.Instance)!.AddMethod!
            .Invoke(Renderer.Dispatcher, [new UnhandledExceptionEventHandler((_, e) => escaped = (Exception)e.ExceptionObject)]);

        await cut.InvokeAsync(() => SignIn.SignIn("bob"));
        // An empty dispatcher call gives the reload queued by sign-in a turn before the checks.
        await cut.InvokeAsync(() => { });

        // The failed reload must not escape, and the menu from the first load must remain.
        Assert.Null(escaped);
        Assert.Contains("Books", cut.Markup);
    }

    [Fact]
    public void A_group_closes_on_navigation()
    {
        var cut = Render<NavMenu>();
        cut.FindAll("button").Single(b => b.TextContent.Contains("Library")).Click();
        // Opening the group sets aria-expanded to "true"; navigating elsewhere must reset it to
        // "false".
        Assert.Equal("true", cut.Find("button[aria-expanded]").GetAttribute("aria-expanded"));

        cut.InvokeAsync(() => Navigation.NavigateTo("books"));

        cut.WaitForAssertion(() => Assert.Equal("false", cut.Find("button[aria-expanded]").GetAttribute("aria-expanded")));
    }
}

public class AccountTests : ThemeTestContext
{
    [Fact]
    public void Main_toolbar_shows_login_then_the_account_button()
    {
        var cut = Render<NavToolbar>();
        // Anonymous users get a link to authentication/login; after sign-in the PersonCard
        // replaces it and the "Login" text is gone.
        Assert.Equal("authentication/login", cut.Find("a").GetAttribute("href"));

        cut.InvokeAsync(() => SignIn.SignIn("bob"));

        cut.WaitForAssertion(() => Assert.NotEmpty(cut.FindComponents<PersonCard>()));
        Assert.DoesNotContain("Login", cut.Markup);
    }

    [Fact]
    public void PersonCard_opens_a_menu_with_the_user_name_profile_and_logout()
    {
        SignIn.SignIn("bob");
        // PersonCard's menu items render through the popover provider, so the provider is rendered
        // first.
        var cut = Render(b =>
        {
            b.OpenComponent<MudPopoverProvider>(0);
            b.CloseComponent();
            b.OpenComponent<PersonCard>(1);
            b.CloseComponent();
        });

        cut.Find("button").Click();

        // The menu lists the signed-in user's name, then Profile, then Logout.
        Assert.Equal(["bob", "Profile", "Logout"], cut.FindAll(".mud-menu-item").Select(i => i.TextContent.Trim()));
    }

    [Fact]
    public void ManageAccount_opens_a_menu_with_profile_and_logout()
    {
        var cut = Render(b =>
        {
            b.OpenComponent<MudPopoverProvider>(0);
            b.CloseComponent();
            b.OpenComponent<ManageAccount>(1);
            b.CloseComponent();
        });

        cut.Find("button").Click();

        // Only the two link items are read, in order: profile, then logout.
        Assert.Equal(["/account/profile", "/account/logout"], cut.FindAll("a.mud-menu-item").Select(i => i.GetAttribute("href")));
    }
}

public class PageHeaderTests : ThemeTestContext
{
    /// <summary>
    /// Rendering ABP's PageHeader must yield the theme's PageHeader. The browser title is the page
    /// title, " | ", and the app name, or the app name alone when PageLayout has no title.
    /// </summary>
    [Theory]
    [InlineData("Books", "Books | Book Shelf")]
    [InlineData(null, "Book Shelf")]
    public void ABP_PageHeader_renders_as_the_theme_header_with_the_browser_title(string? pageTitle, string browserTitle)
    {
        // PageLayout is per scope and is read during render, so its title is set before rendering.
        Services.GetService<PageLayout>()!.Title = pageTitle;

        var cut = Render<AbpPageHeader>(p => p
            .Add(h => h.Title, "Heading")
            .Add(h => h.BreadcrumbItems, [new BreadcrumbItem("Home", "/")])
            .Add(h => h.ToolbarItemRenders, [b => b.AddContent(0, "Tool")]));

        Assert.IsType<PageHeader>(cut.Instance);
        Assert.Contains("Heading", cut.Find("h5").TextContent);
        Assert.Contains("Home", cut.Find(".mud-breadcrumbs").TextContent);
        Assert.Contains("Tool", cut.Markup);
        // PageTitle's content is rendered on its own to read the text it would give the browser
        // title.
        Assert.Equal(browserTitle, Render(cut.FindComponent<PageTitle>().Instance.ChildContent!).Markup);
    }

    [Fact]
    public void MudPageHeader_shows_its_title_as_a_heading()
    {
        var cut = Render<MudPageHeader>(p => p.Add(h => h.Title, "Book 7"));

        // A plain title shows as the h5 heading with nothing added.
        Assert.Equal("Book 7", cut.Find("h5").TextContent);
    }
}
