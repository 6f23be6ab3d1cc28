// Stand-in for the shell's base of a product's service capabilities (Eai.Shell.Model.Services.EaiServiceCapabilities): a product registers its subclass with UbiCapabilitiesManager.
namespace Eai.Shell.Model.Services
{
	public abstract class EaiServiceCapabilities
	{
	}
}
