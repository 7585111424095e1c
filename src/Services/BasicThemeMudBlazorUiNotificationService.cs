/*
 * Puts this subclass in place of ABP's MudBlazor notification service, with no added behavior.
 */
using Microsoft.Extensions.Localization;
using MudBlazor;
using Volo.Abp.DependencyInjection;
using Volo.Abp.MudBlazorUI;
using Localization.Resources.AbpUi;

namespace FENTEVIO.AbpBasicTheme.Web.Services
{
    /// <summary>
    /// ReplaceServices makes this type the one resolved for the base notification service.
    /// </summary>
    [Dependency(ReplaceServices = true)]
    public class BasicThemeMudBlazorUiNotificationService : MudBlazorUiNotificationService, IScopedDependency
    {
        public BasicThemeMudBlazorUiNotificationService()
            : base()
        {
        }
    }
}
