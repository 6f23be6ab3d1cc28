/*
 * Subclass that adds no members to the generated layout resource-string base.
 */
namespace Valdaza.Kernel.Tags.LayoutV2
{
  public class ValdazaLayoutStrings : ValdazaLayoutStringsBase
  {
  }
}
