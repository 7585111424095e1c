namespace FENTEVIO.AbpBasicTheme.Example;

/// <summary>
/// The example's localization resource (ExampleResource.resx): the book types' names.
/// </summary>
public class ExampleResource
{
}
