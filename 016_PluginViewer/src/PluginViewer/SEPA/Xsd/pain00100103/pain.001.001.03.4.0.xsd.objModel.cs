using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using Eai.Services.BankEbics.PluginViewer;

namespace PluginViewer.SEPA.Xsd.pain00100103
{
	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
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
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public enum Authorisation1Code
	{
		AUTH,
		FDET,
		FSUM,
		ILEV
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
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
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public enum ChargeBearerType1Code
	{
		DEBT,
		CRED,
		SHAR,
		SLEV
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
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
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public enum ChequeType2Code
	{
		CCHQ,
		CCCH,
		BCHQ,
		DRFT,
		ELDR
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public enum CreditDebitCode
	{
		CRDT,
		DBIT
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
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
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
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
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public enum ExchangeRateType1Code
	{
		SPOT,
		SALE,
		AGRD
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public enum Instruction3Code
	{
		CHQB,
		HOLD,
		PHOB,
		TELB
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03", IncludeInSchema = false)]
	public enum ItemChoiceType
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03", IncludeInSchema = false)]
	public enum ItemChoiceType1
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03", IncludeInSchema = false)]
	public enum ItemChoiceType2
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03", IncludeInSchema = false)]
	public enum ItemChoiceType3
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03", IncludeInSchema = false)]
	public enum ItemChoiceType4
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03", IncludeInSchema = false)]
	public enum ItemChoiceType5
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03", IncludeInSchema = false)]
	public enum ItemChoiceType6
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03", IncludeInSchema = false)]
	public enum ItemChoiceType7
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03", IncludeInSchema = false)]
	public enum ItemChoiceType8
	{
		Cd,
		Prtry
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public enum NamePrefix1Code
	{
		DOCT,
		MIST,
		MISS,
		MADM
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public enum PaymentMethod3Code
	{
		CHK,
		TRF,
		TRA
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public enum Priority2Code
	{
		HIGH,
		NORM
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public enum RegulatoryReportingType1Code
	{
		CRED,
		DEBT,
		BOTH
	}

	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public enum RemittanceLocationMethod2Code
	{
		FAXI,
		EDIC,
		URID,
		EMAL,
		POST,
		SMSM
	}

}
