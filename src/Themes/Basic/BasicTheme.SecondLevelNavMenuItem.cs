namespace FENTEVIO.AbpBasicTheme.Web.Themes.Basic;

/// <summary>
/// An entry below the first level, rendered as the first level is: a leaf with a URL becomes a
/// link, a leaf without one renders nothing, and anything else becomes a group of its children
/// sorted by Order.
/// </summary>
public class SecondLevelNavMenuItem : FirstLevelNavMenuItem
{
}
