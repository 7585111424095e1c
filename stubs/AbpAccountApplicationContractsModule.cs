// Stand-in for ABP's account contracts package, which is not served here: only the module type
// that the theme depends on.
using Volo.Abp.Modularity;

namespace Volo.Abp.Account;

public class AbpAccountApplicationContractsModule : AbpModule
{
}
