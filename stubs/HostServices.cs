// Stand-in for the ABP service interfaces that a host implements (the main menu, the branding, the
// signed-in user) and for the current tenant, from packages that are not served here.
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.UI.Navigation
{
    public interface IMenuManager
    {
        Task<ApplicationMenu> GetMainMenuAsync();
    }

    public class ApplicationMenu
    {
        public List<ApplicationMenuItem> Items { get; } = new();
    }

    public class ApplicationMenuItem(string displayName, string? url = null, string? icon = null, int order = 1000)
    {
        public string DisplayName { get; } = displayName;

        public string? Url { get; } = url;

        public string? Icon { get; } = icon;

        public int Order { get; } = order;

        public string? Target { get; set; }

        public List<ApplicationMenuItem> Items { get; } = new();

        public bool IsLeaf => Items.Count == 0;
    }
}

namespace Volo.Abp.Ui.Branding
{
    public interface IBrandingProvider
    {
        string AppName { get; }

        string? LogoUrl { get; }
    }
}

namespace Volo.Abp.Users
{
    public interface ICurrentUser
    {
        string? UserName { get; }
    }
}

namespace Volo.Abp.MultiTenancy
{
    public interface ICurrentTenant
    {
    }

    public class CurrentTenant : ICurrentTenant, ITransientDependency
    {
    }
}
