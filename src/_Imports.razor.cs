/*
 * Gathers the namespace imports used by the web components; the class has no state, and its only
 * method, Execute, does nothing when called.
 */
using System.Net.Http;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.JSInterop;
using MudBlazor;
using FENTEVIO.AbpBasicTheme.Web;
using Localization.Resources.AbpUi;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.UI.Navigation;

namespace FENTEVIO.AbpBasicTheme.Web
{
    public class _Imports
    {
        protected void Execute()
        {
        }
    }
}
