using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using Eai.Services.BankEbics.PluginViewer;


namespace PluginViewer.SEPA.Xsd.camt05400102
{
	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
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
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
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
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public enum ChargeBearerType1Code
	{
		DEBT,
		CRED,
		SHAR,
		SLEV
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public enum ChargeType1Code
	{
		BRKF,
		COMM
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public enum CopyDuplicate1Code
	{
		CODU,
		COPY,
		DUPL
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public enum CreditDebitCode
	{
		CRDT,
		DBIT
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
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
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public enum DocumentType5Code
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
		DISP,
		BOLD,
		VCHR,
		AROI,
		TSUT
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public enum EntryStatus2Code
	{
		BOOK,
		PDNG,
		INFO
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public enum InterestType1Code
	{
		INDY,
		OVRN
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02", IncludeInSchema = false)]
	public enum ItemChoiceType
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02", IncludeInSchema = false)]
	public enum ItemChoiceType1
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02", IncludeInSchema = false)]
	public enum ItemChoiceType10
	{
		AmtsdVal,
		FaceAmt,
		Unit
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02", IncludeInSchema = false)]
	public enum ItemChoiceType11
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02", IncludeInSchema = false)]
	public enum ItemChoiceType2
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02", IncludeInSchema = false)]
	public enum ItemChoiceType3
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02", IncludeInSchema = false)]
	public enum ItemChoiceType4
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02", IncludeInSchema = false)]
	public enum ItemChoiceType5
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02", IncludeInSchema = false)]
	public enum ItemChoiceType6
	{
		EQAmt,
		FrAmt,
		FrToAmt,
		NEQAmt,
		ToAmt
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02", IncludeInSchema = false)]
	public enum ItemChoiceType7
	{
		Dt,
		DtTm
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02", IncludeInSchema = false)]
	public enum ItemChoiceType8
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02", IncludeInSchema = false)]
	public enum ItemChoiceType9
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public enum NamePrefix1Code
	{
		DOCT,
		MIST,
		MISS,
		MADM
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public enum RemittanceLocationMethod2Code
	{
		FAXI,
		EDIC,
		URID,
		EMAL,
		POST,
		SMSM
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public enum TaxRecordPeriod1Code
	{
		MM01,
		MM02,
		MM03,
		MM04,
		MM05,
		MM06,
		MM07,
		MM08,
		MM09,
		MM10,
		MM11,
		MM12,
		QTR1,
		QTR2,
		QTR3,
		QTR4,
		HLF1,
		HLF2
	}

}
