/*
 * The product's capabilities for declarations, registered by Main with UbiCapabilitiesManager under
 * the base type; nothing in the repository calls a member of them, so they add none.
 */
namespace Eai.Products.Welvirix
{
    public sealed class EaiWelvirixDeclarationCapabilities : Eai.Services.Declarations.Model.Declaration.EdiDeclarationCapabilities
    {
    }
}
