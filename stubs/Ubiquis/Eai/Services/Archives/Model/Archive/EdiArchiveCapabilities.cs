// Stand-in for the archives module's base of a product's archive capabilities (Eai.Services.Archives.Model.Archive.EdiArchiveCapabilities): a product registers its subclass with UbiCapabilitiesManager.
namespace Eai.Services.Archives.Model.Archive
{
	public abstract class EdiArchiveCapabilities
	{
	}
}
