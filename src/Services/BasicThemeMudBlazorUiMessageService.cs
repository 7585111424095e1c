/*
 * Swaps ABP's registered MudBlazor message service for this subclass, scoped per DI scope. Its
 * constructor hands the localizer to the base class and keeps both the localizer and MudBlazor's
 * dialog service in fields for this class's own use.
 */
using Microsoft.Extensions.Localization;
using MudBlazor;
using Volo.Abp.DependencyInjection;
using Volo.Abp.MudBlazorUI;
using Localization.Resources.AbpUi;
using Microsoft.Extensions.Options;
using System.Security.Claims;

namespace FENTEVIO.AbpBasicTheme.Web.Services
{
    /// <summary>
    /// ReplaceServices makes ABP's container resolve this type wherever the base message service is
    /// requested.
    /// </summary>
    [Dependency(ReplaceServices = true)]
    public class BasicThemeMudBlazorUiMessageService : MudBlazorUiMessageService, IScopedDependency
    {
        private readonly IDialogService _dialogService;
        private readonly IStringLocalizer<AbpUiResource> _localizer;

        public BasicThemeMudBlazorUiMessageService(
            IStringLocalizer<AbpUiResource> localizer,
            IDialogService dialogService) : base(localizer)
        {
            _dialogService = dialogService;
            _localizer = localizer;
        }
    }
}
