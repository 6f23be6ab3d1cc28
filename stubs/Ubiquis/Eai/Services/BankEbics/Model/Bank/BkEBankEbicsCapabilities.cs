// Stand-in for the EBICS banking module's base of a product's banking capabilities (Eai.Services.BankEbics.Model.Bank.BkEBankEbicsCapabilities): a product registers its subclass with UbiCapabilitiesManager.
namespace Eai.Services.BankEbics.Model.Bank
{
	public abstract class BkEBankEbicsCapabilities
	{
	}
}
