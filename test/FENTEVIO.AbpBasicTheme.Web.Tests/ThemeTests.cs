using Bunit;
using FENTEVIO.AbpBasicTheme.Web.Themes.Basic;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Xunit;

namespace FENTEVIO.AbpBasicTheme.Web.Tests;

public class AppTests : ThemeTestContext
{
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

        cut.WaitForAssertion(() => Assert.Contains(expected, Navigation.Uri + cut.Markup));
        Assert.NotEmpty(cut.FindComponents<MainLayout>());
    }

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
