// Stand-in for the host's sign-in, which ABP's account module and an identity server would do: a
// user signs in by name alone, for the circuit, and the user "admin" gets the role admin.
using System.Security.Claims;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Volo.Abp.Users;
using FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

namespace FENTEVIO.AbpBasicTheme.Example;

public class ExampleSignIn : AuthenticationStateProvider, ICurrentUser
{
    /// <summary>
    /// An identity with no authentication type counts as not authenticated and has no name, so
    /// every circuit starts anonymous.
    /// </summary>
    private ClaimsPrincipal _user = new(new ClaimsIdentity());

    /// <summary>
    /// ClaimsIdentity takes Name from the ClaimTypes.Name claim by default, which is the claim
    /// SignIn adds.
    /// </summary>
    public string? UserName => _user.Identity?.Name;

    public override Task<AuthenticationState> GetAuthenticationStateAsync() => Task.FromResult(new AuthenticationState(_user));

    public void SignIn(string userName)
    {
        var claims = new List<Claim> { new(ClaimTypes.Name, userName) };
        // An exact, case-sensitive match: "Admin" gets no role. The claim uses the identity's
        // default role claim type, so role checks such as [Authorize(Roles = "admin")] see it.
        if (userName == "admin")
        {
            claims.Add(new Claim(ClaimTypes.Role, "admin"));
        }

        // The non-empty authentication type is what makes IsAuthenticated true. Without it the new
        // user would still count as anonymous.
        SetUser(new ClaimsPrincipal(new ClaimsIdentity(claims, "example")));
    }

    public void SignOut() => SetUser(new ClaimsPrincipal(new ClaimsIdentity()));

    private void SetUser(ClaimsPrincipal user)
    {
        // The field must be set before notifying, because the state passed on is read from _user.
        _user = user;
        NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
    }
}

[Route("/authentication/login")]
public class LoginPage : ComponentBase
{
    [Inject] private ExampleSignIn SignIn { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; set; } = null!;

    private string _userName = string.Empty;
    /// <summary>
    /// An empty string means no error, and the text field's Error flag is taken from its length.
    /// </summary>
    private string _error = string.Empty;

    private void Submit()
    {
        // Empty or whitespace-only names are rejected, and the field shows the message instead of
        // signing in.
        if (string.IsNullOrWhiteSpace(_userName))
        {
            _error = "Enter a user name.";
            return;
        }

        // Trimmed, so " admin " still signs in as admin and gets the role.
        SignIn.SignIn(_userName.Trim());
        // The empty URI resolves to the base address, the home page.
        Navigation.NavigateTo("");
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPageHeader>(0);
        builder.AddComponentParameter(1, "Title", "Login");
        builder.CloseComponent();
        builder.OpenComponent<MudTextField<string>>(2);
        builder.AddComponentParameter(3, "Label", "User name");
        builder.AddComponentParameter(4, "Value", _userName);
        builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _userName = value));
        builder.AddComponentParameter(6, "Error", _error.Length > 0);
        builder.AddComponentParameter(7, "ErrorText", _error);
        builder.CloseComponent();
        builder.OpenComponent<MudButton>(8);
        builder.AddComponentParameter(9, "Variant", Variant.Filled);
        builder.AddComponentParameter(10, "Color", Color.Primary);
        builder.AddComponentParameter(11, "Class", "mt-4");
        builder.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(text => text.AddContent(14, "Sign in")));
        builder.CloseComponent();
    }
}

[Route("/account/logout")]
public class LogoutPage : ComponentBase
{
    [Inject] private ExampleSignIn SignIn { get; set; } = null!;

    /// <summary>
    /// Visiting the route is enough to sign out. The unauthenticated principal is set before the
    /// page first renders.
    /// </summary>
    protected override void OnInitialized() => SignIn.SignOut();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(text => text.AddContent(2, "You are signed out.")));
        builder.CloseComponent();
    }
}

[Route("/account/profile")]
public class ProfilePage : ComponentBase
{
    [Inject] private ICurrentUser CurrentUser { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPageHeader>(0);
        builder.AddComponentParameter(1, "Title", "Profile");
        builder.CloseComponent();
        builder.OpenComponent<MudText>(2);
        // UserName is null when nobody is signed in, so the placeholder text is shown instead.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(4, "User name: " + (CurrentUser.UserName ?? "(not signed in)"))));
        builder.CloseComponent();
        builder.OpenComponent<ManageAccount>(5);
        builder.CloseComponent();
    }
}
