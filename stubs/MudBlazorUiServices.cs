// Stand-in for ABP's MudBlazor UI services package, which is not served here: the two service
// bases that the theme's services extend, and the UI resource type.
using Localization.Resources.AbpUi;
using Microsoft.Extensions.Localization;

namespace Volo.Abp.MudBlazorUI
{
    public class MudBlazorUiMessageService
    {
        public MudBlazorUiMessageService(IStringLocalizer<AbpUiResource> localizer)
        {
        }
    }

    public class MudBlazorUiNotificationService
    {
    }
}

namespace Localization.Resources.AbpUi
{
    public class AbpUiResource
    {
    }
}
