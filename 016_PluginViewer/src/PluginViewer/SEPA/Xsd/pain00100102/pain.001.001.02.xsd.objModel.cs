using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using Eai.Services.BankEbics.PluginViewer;

namespace PluginViewer.SEPA.Xsd.pain00100102
{
	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum AddressType2Code
	{
		ADDR,
		PBOX,
		HOME,
		BIZZ,
		MLTO,
		DLVY
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum CashAccountType4Code
	{
		CASH,
		CHAR,
		COMM,
		TAXE,
		CISH,
		TRAS,
		SACC,
		CACC,
		SVGS,
		ONDP,
		MGLD,
		NREX,
		MOMA,
		LOAN,
		SLRY,
		ODFT
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum ChargeBearerType1Code
	{
		DEBT,
		CRED,
		SHAR,
		SLEV
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum ChequeDelivery1Code
	{
		MLDB,
		MLCD,
		MLFA,
		CRDB,
		CRCD,
		CRFA,
		PUDB,
		PUCD,
		PUFA,
		RGDB,
		RGCD,
		RGFA
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum ChequeType2Code
	{
		CCHQ,
		CCCH,
		BCHQ,
		DRFT,
		ELDR
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum ClearingChannel2Code
	{
		RTGS,
		RTNS,
		MPNS,
		BOOK
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum DocumentType2Code
	{
		MSIN,
		CNFA,
		DNFA,
		CINV,
		CREN,
		DEBN,
		HIRI,
		SBIN,
		CMCN,
		SOAC,
		DISP
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum DocumentType3Code
	{
		RADM,
		RPIN,
		FXDR,
		DISP,
		PUOR,
		SCOR
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum ExchangeRateType1Code
	{
		SPOT,
		SALE,
		AGRD
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum Grouping1Code
	{
		SNGL,
		GRPD,
		MIXD
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum Instruction3Code
	{
		CHQB,
		HOLD,
		PHOB,
		TELB
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum ItemChoiceType
	{
		AlnRegnNb,
		CstmrNb,
		DrvrsLicNb,
		DtAndPlcOfBirth,
		IdntyCardNb,
		MplyrIdNb,
		OthrId,
		PsptNb,
		SclSctyNb,
		TaxIdNb
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum ItemChoiceType1
	{
		Id,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum ItemChoiceType2
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum ItemChoiceType3
	{
		BBAN,
		IBAN,
		PrtryAcct,
		UPIC
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum ItemChoiceType4
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum ItemChoiceType5
	{
		CdtNoteAmt,
		DscntApldAmt,
		DuePyblAmt,
		RmtdAmt,
		TaxAmt
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum PaymentCategoryPurpose1Code
	{
		CORT,
		SALA,
		TREA,
		CASH,
		DIVI,
		GOVT,
		INTE,
		LOAN,
		PENS,
		SECU,
		SSBE,
		SUPP,
		TAXS,
		TRAD,
		VATX,
		HEDG,
		INTC,
		WHLD
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum PaymentMethod3Code
	{
		CHK,
		TRF,
		TRA
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum Priority2Code
	{
		HIGH,
		NORM
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum RegulatoryReportingType1Code
	{
		CRED,
		DEBT,
		BOTH
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum RemittanceLocationMethod1Code
	{
		FAXI,
		EDIC,
		URID,
		EMAL,
		POST
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public enum ServiceLevel1Code
	{
		SEPA,
		SDVA,
		PRPT
	}

}
