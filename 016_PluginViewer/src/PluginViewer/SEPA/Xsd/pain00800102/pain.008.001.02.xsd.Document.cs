using System;
using System.Xml.Serialization;

// Classes du message pain.008.001.02 (ordre de prélèvement) : seuls les éléments lus par BkESepaLoader et ResumeSignaturePRESEPA
namespace PluginViewer.SEPA.Xsd.pain00800102
{
	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	[XmlRoot("Document", Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02", IsNullable = false)]
	public class Document
	{
		public CustomerDirectDebitInitiationV02 CstmrDrctDbtInitn { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class CustomerDirectDebitInitiationV02
	{
		public GroupHeader39 GrpHdr { get; set; }

		[XmlElement("PmtInf")]
		public PaymentInstructionInformation4[] PmtInf { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class GroupHeader39
	{
		public DateTime CreDtTm { get; set; }

		public string NbOfTxs { get; set; }

		public decimal CtrlSum { get; set; }

		[XmlIgnore]
		public bool CtrlSumSpecified { get; set; }

		public PartyIdentification32 InitgPty { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class PartyIdentification32
	{
		public string Nm { get; set; }

		public Party6Choice Id { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class Party6Choice
	{
		[XmlElement("OrgId", typeof(OrganisationIdentification4))]
		[XmlElement("PrvtId", typeof(PersonIdentification5))]
		public object Item { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class OrganisationIdentification4
	{
		public string BICOrBEI { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class PersonIdentification5
	{
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class PaymentInstructionInformation4
	{
		[XmlElement(DataType = "date")]
		public DateTime ReqdColltnDt { get; set; }

		public PartyIdentification32 Cdtr { get; set; }

		public CashAccount16 CdtrAcct { get; set; }

		public BranchAndFinancialInstitutionIdentification4 CdtrAgt { get; set; }

		[XmlElement("DrctDbtTxInf")]
		public DirectDebitTransactionInformation9[] DrctDbtTxInf { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class CashAccount16
	{
		public AccountIdentification4Choice Id { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class AccountIdentification4Choice
	{
		[XmlElement("IBAN", typeof(string))]
		[XmlElement("Othr", typeof(GenericAccountIdentification1))]
		public object Item { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class GenericAccountIdentification1
	{
		public string Id { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class BranchAndFinancialInstitutionIdentification4
	{
		public FinancialInstitutionIdentification7 FinInstnId { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class FinancialInstitutionIdentification7
	{
		public string BIC { get; set; }

		public GenericFinancialIdentification1 Othr { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class GenericFinancialIdentification1
	{
		public string Id { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class DirectDebitTransactionInformation9
	{
		public PaymentIdentification1 PmtId { get; set; }

		public ActiveOrHistoricCurrencyAndAmount InstdAmt { get; set; }

		public DirectDebitTransaction6 DrctDbtTx { get; set; }

		public BranchAndFinancialInstitutionIdentification4 DbtrAgt { get; set; }

		public PartyIdentification32 Dbtr { get; set; }

		public CashAccount16 DbtrAcct { get; set; }

		public RemittanceInformation5 RmtInf { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class PaymentIdentification1
	{
		public string InstrId { get; set; }

		public string EndToEndId { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class ActiveOrHistoricCurrencyAndAmount
	{
		[XmlAttribute]
		public string Ccy { get; set; }

		[XmlText]
		public decimal Value { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class DirectDebitTransaction6
	{
		public MandateRelatedInformation6 MndtRltdInf { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class MandateRelatedInformation6
	{
		public string MndtId { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02")]
	public class RemittanceInformation5
	{
		[XmlElement("Ustrd")]
		public string[] Ustrd { get; set; }
	}
}
