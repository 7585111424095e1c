/*
 * Holds an empty class whose Execute method does nothing.
 */
namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic
{
    public class _Imports
    {
        protected void Execute() { }
    }
}
