/*
 * Empty class whose private constructor lets no outside code create an instance.
 */
namespace Janus.Windows.TimeLine.Internal
{
  internal class NamespaceDoc
  {
    private NamespaceDoc()
    {
    }
  }
}
