/*
 * Adds the LoginDisplay component only to the toolbar named "Main", and only when an
 * AuthenticationStateProvider can be resolved; other toolbars are left unchanged.
 */
using System.Threading.Tasks;
using FENTEVIO.AbpBasicTheme.Web.Themes.Basic;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Toolbars;

namespace FENTEVIO.AbpBasicTheme.Web.Themes;

public class BasicThemeToolbarContributor : IToolbarContributor
{
    public Task ConfigureToolbarAsync(IToolbarConfigurationContext context)
    {
        if (context.Toolbar.Name == "Main")
        {
            // GetService returns null when no provider is registered, so apps without
            // authentication get no login item.
            var authProvider = context.ServiceProvider.GetService<AuthenticationStateProvider>();
            if (authProvider != null)
            {
                context.Toolbar.Items.Add(new ToolbarItem(typeof(Basic.LoginDisplay)));
            }
        }

        return Task.CompletedTask;
    }
}
