using System;
using System.Xml.Serialization;

// Classes du message pain.001.001.03 (ordre de virement) : seuls les éléments lus par BkESepaLoader et ResumeSignatureVIRSEPA
namespace PluginViewer.SEPA.Xsd.pain00100103
{
	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	[XmlRoot("Document", Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03", IsNullable = false)]
	public class Document
	{
		public CustomerCreditTransferInitiationV03 CstmrCdtTrfInitn { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public class CustomerCreditTransferInitiationV03
	{
		public GroupHeader32 GrpHdr { get; set; }

		[XmlElement("PmtInf")]
		public PaymentInstructionInformation3[] PmtInf { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public class GroupHeader32
	{
		public DateTime CreDtTm { get; set; }

		public string NbOfTxs { get; set; }

		public decimal CtrlSum { get; set; }

		[XmlIgnore]
		public bool CtrlSumSpecified { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public class PaymentInstructionInformation3
	{
		[XmlElement(DataType = "date")]
		public DateTime ReqdExctnDt { get; set; }

		public PartyIdentification32 Dbtr { get; set; }

		public CashAccount16 DbtrAcct { get; set; }

		[XmlElement("CdtTrfTxInf")]
		public CreditTransferTransactionInformation10[] CdtTrfTxInf { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public class PartyIdentification32
	{
		public string Nm { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public class CashAccount16
	{
		public AccountIdentification4Choice Id { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public class AccountIdentification4Choice
	{
		[XmlElement("IBAN", typeof(string))]
		[XmlElement("Othr", typeof(GenericAccountIdentification1))]
		public object Item { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public class GenericAccountIdentification1
	{
		public string Id { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public class CreditTransferTransactionInformation10
	{
		public PaymentIdentification1 PmtId { get; set; }

		public AmountType3Choice Amt { get; set; }

		public PartyIdentification32 Cdtr { get; set; }

		public CashAccount16 CdtrAcct { get; set; }

		public RemittanceInformation5 RmtInf { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public class PaymentIdentification1
	{
		public string InstrId { get; set; }

		public string EndToEndId { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public class AmountType3Choice
	{
		[XmlElement("InstdAmt", typeof(ActiveOrHistoricCurrencyAndAmount))]
		public object Item { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public class ActiveOrHistoricCurrencyAndAmount
	{
		[XmlAttribute]
		public string Ccy { get; set; }

		[XmlText]
		public decimal Value { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03")]
	public class RemittanceInformation5
	{
		[XmlElement("Ustrd")]
		public string[] Ustrd { get; set; }
	}
}
