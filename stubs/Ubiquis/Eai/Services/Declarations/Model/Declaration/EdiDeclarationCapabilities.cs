// Stand-in for the declarations module's base of a product's declaration capabilities (Eai.Services.Declarations.Model.Declaration.EdiDeclarationCapabilities): a product registers its subclass with UbiCapabilitiesManager.
namespace Eai.Services.Declarations.Model.Declaration
{
	public abstract class EdiDeclarationCapabilities
	{
	}
}
