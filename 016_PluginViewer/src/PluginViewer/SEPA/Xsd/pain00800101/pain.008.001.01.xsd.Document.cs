using System;
using System.Xml.Serialization;

// Classes du message pain.008.001.01 (ordre de prélèvement) : seuls les éléments lus par BkESepaLoader et ResumeSignaturePRESEPA
namespace PluginViewer.SEPA.Xsd.pain00800101
{
	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	[XmlRoot("Document", Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01", IsNullable = false)]
	public class Document
	{
		[XmlElement("pain.008.001.01")]
		public pain00800101 pain00800101 { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class pain00800101
	{
		public GroupHeader1 GrpHdr { get; set; }

		[XmlElement("PmtInf")]
		public PaymentInstructionInformation2[] PmtInf { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class GroupHeader1
	{
		public DateTime CreDtTm { get; set; }

		public string NbOfTxs { get; set; }

		public decimal CtrlSum { get; set; }

		[XmlIgnore]
		public bool CtrlSumSpecified { get; set; }

		public PartyIdentification8 InitgPty { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class PartyIdentification8
	{
		public string Nm { get; set; }

		public Party2Choice Id { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class Party2Choice
	{
		[XmlElement("OrgId", typeof(OrganisationIdentification2))]
		[XmlElement("PrvtId", typeof(PersonIdentification3))]
		public object[] Items { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class OrganisationIdentification2
	{
		public GenericIdentification3 PrtryId { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class PersonIdentification3
	{
		[XmlElement("AlnRegnNb", typeof(string))]
		[XmlElement("CstmrNb", typeof(string))]
		[XmlElement("DrvrsLicNb", typeof(string))]
		[XmlElement("IdntyCardNb", typeof(string))]
		[XmlElement("MplyrIdNb", typeof(string))]
		[XmlElement("PsptNb", typeof(string))]
		[XmlElement("SclSctyNb", typeof(string))]
		[XmlElement("TaxIdNb", typeof(string))]
		[XmlChoiceIdentifier("ItemElementName")]
		public object Item { get; set; }

		[XmlIgnore]
		public ItemChoiceType ItemElementName { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01", IncludeInSchema = false)]
	public enum ItemChoiceType
	{
		AlnRegnNb,
		CstmrNb,
		DrvrsLicNb,
		IdntyCardNb,
		MplyrIdNb,
		PsptNb,
		SclSctyNb,
		TaxIdNb
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class GenericIdentification3
	{
		public string Id { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class PaymentInstructionInformation2
	{
		[XmlElement(DataType = "date")]
		public DateTime ReqdColltnDt { get; set; }

		public PartyIdentification8 Cdtr { get; set; }

		public CashAccount3 CdtrAcct { get; set; }

		public BranchAndFinancialInstitutionIdentification3 CdtrAgt { get; set; }

		[XmlElement("DrctDbtTxInf")]
		public DirectDebitTransactionInformation1[] DrctDbtTxInf { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class CashAccount3
	{
		public AccountIdentification3Choice Id { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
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
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01", IncludeInSchema = false)]
	public enum ItemChoiceType3
	{
		BBAN,
		IBAN,
		PrtryAcct,
		UPIC
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class SimpleIdentificationInformation2
	{
		public string Id { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class BranchAndFinancialInstitutionIdentification3
	{
		public FinancialInstitutionIdentification5Choice FinInstnId { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class FinancialInstitutionIdentification5Choice
	{
		[XmlElement("BIC", typeof(string))]
		[XmlElement("PrtryId", typeof(GenericIdentification3))]
		public object Item { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class DirectDebitTransactionInformation1
	{
		public PaymentIdentification1 PmtId { get; set; }

		public CurrencyAndAmount InstdAmt { get; set; }

		public DirectDebitTransaction1 DrctDbtTx { get; set; }

		public BranchAndFinancialInstitutionIdentification3 DbtrAgt { get; set; }

		public PartyIdentification8 Dbtr { get; set; }

		public CashAccount3 DbtrAcct { get; set; }

		public RemittanceInformation1 RmtInf { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class PaymentIdentification1
	{
		public string InstrId { get; set; }

		public string EndToEndId { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class CurrencyAndAmount
	{
		[XmlAttribute]
		public string Ccy { get; set; }

		[XmlText]
		public decimal Value { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class DirectDebitTransaction1
	{
		public MandateRelatedInformation1 MndtRltdInf { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class MandateRelatedInformation1
	{
		public string MndtId { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.01")]
	public class RemittanceInformation1
	{
		[XmlElement("Ustrd")]
		public string[] Ustrd { get; set; }
	}
}
