using System;
using System.Xml.Serialization;

// Classes du message pain.001.001.02 (ordre de virement) : seuls les éléments lus par BkESepaLoader et ResumeSignatureVIRSEPA
namespace PluginViewer.SEPA.Xsd.pain00100102
{
	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.02")]
	[XmlRoot("Document", Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.02", IsNullable = false)]
	public class Document
	{
		[XmlElement("pain.001.001.02")]
		public pain00100102 pain00100102 { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.02")]
	public class pain00100102
	{
		public GroupHeader1 GrpHdr { get; set; }

		[XmlElement("PmtInf")]
		public PaymentInstructionInformation1[] PmtInf { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.02")]
	public class GroupHeader1
	{
		public DateTime CreDtTm { get; set; }

		public string NbOfTxs { get; set; }

		public decimal CtrlSum { get; set; }

		[XmlIgnore]
		public bool CtrlSumSpecified { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.02")]
	public class PaymentInstructionInformation1
	{
		[XmlElement(DataType = "date")]
		public DateTime ReqdExctnDt { get; set; }

		public PartyIdentification8 Dbtr { get; set; }

		public CashAccount3 DbtrAcct { get; set; }

		[XmlElement("CdtTrfTxInf")]
		public CreditTransferTransactionInformation1[] CdtTrfTxInf { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.02")]
	public class PartyIdentification8
	{
		public string Nm { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.02")]
	public class CashAccount3
	{
		public AccountIdentification3Choice Id { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.02")]
	public class AccountIdentification3Choice
	{
		[XmlElement("BBAN", typeof(string))]
		[XmlElement("IBAN", typeof(string))]
		[XmlElement("PrtryAcct", typeof(SimpleIdentificationInformation2))]
		[XmlElement("UPIC", typeof(string))]
		[XmlChoiceIdentifier("ItemElementName")]
		public object Item { get; set; }

		[XmlIgnore]
		public ItemChoiceType3 ItemElementName { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.02")]
	public class SimpleIdentificationInformation2
	{
		public string Id { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.02")]
	public class CreditTransferTransactionInformation1
	{
		public PaymentIdentification1 PmtId { get; set; }

		public AmountType2Choice Amt { get; set; }

		public PartyIdentification8 Cdtr { get; set; }

		public CashAccount3 CdtrAcct { get; set; }

		public RemittanceInformation1 RmtInf { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.02")]
	public class PaymentIdentification1
	{
		public string InstrId { get; set; }

		public string EndToEndId { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.02")]
	public class AmountType2Choice
	{
		[XmlElement("InstdAmt", typeof(CurrencyAndAmount))]
		public object Item { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.02")]
	public class CurrencyAndAmount
	{
		[XmlAttribute]
		public string Ccy { get; set; }

		[XmlText]
		public decimal Value { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.02")]
	public class RemittanceInformation1
	{
		[XmlElement("Ustrd")]
		public string[] Ustrd { get; set; }
	}
}
