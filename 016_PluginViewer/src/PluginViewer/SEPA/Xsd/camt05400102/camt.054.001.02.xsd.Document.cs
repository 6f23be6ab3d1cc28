using System;
using System.Xml.Serialization;

// Classes du message camt.054.001.02 (avis de débit/crédit) : seuls les éléments lus par BkESepaLoader
namespace PluginViewer.SEPA.Xsd.camt05400102
{
	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	[XmlRoot("Document", Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02", IsNullable = false)]
	public class Document
	{
		public BankToCustomerDebitCreditNotificationV02 BkToCstmrDbtCdtNtfctn { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class BankToCustomerDebitCreditNotificationV02
	{
		public GroupHeader42 GrpHdr { get; set; }

		[XmlElement("Ntfctn")]
		public AccountNotification2[] Ntfctn { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class GroupHeader42
	{
		public string MsgId { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class AccountNotification2
	{
		public string Id { get; set; }

		public DateTime CreDtTm { get; set; }

		public CashAccount20 Acct { get; set; }

		public TotalTransactions2 TxsSummry { get; set; }

		[XmlElement("Ntry")]
		public ReportEntry2[] Ntry { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class CashAccount20
	{
		public AccountIdentification4Choice Id { get; set; }

		public string Ccy { get; set; }

		public string Nm { get; set; }

		public BranchAndFinancialInstitutionIdentification4 Svcr { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class AccountIdentification4Choice
	{
		[XmlElement("IBAN", typeof(string))]
		[XmlElement("Othr", typeof(GenericAccountIdentification1))]
		public object Item { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class GenericAccountIdentification1
	{
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class BranchAndFinancialInstitutionIdentification4
	{
		public FinancialInstitutionIdentification7 FinInstnId { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class FinancialInstitutionIdentification7
	{
		public string BIC { get; set; }

		public string Nm { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class TotalTransactions2
	{
		public NumberAndSumOfTransactions1 TtlCdtNtries { get; set; }

		public NumberAndSumOfTransactions1 TtlDbtNtries { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class NumberAndSumOfTransactions1
	{
		public string NbOfNtries { get; set; }

		public decimal Sum { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class ReportEntry2
	{
		public string NtryRef { get; set; }

		public ActiveOrHistoricCurrencyAndAmount Amt { get; set; }

		public CreditDebitCode CdtDbtInd { get; set; }

		public EntryStatus2Code Sts { get; set; }

		public DateAndDateTimeChoice BookgDt { get; set; }

		public DateAndDateTimeChoice ValDt { get; set; }

		public BankTransactionCodeStructure4 BkTxCd { get; set; }

		[XmlElement("NtryDtls")]
		public EntryDetails1[] NtryDtls { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class DateAndDateTimeChoice
	{
		[XmlElement("Dt", typeof(DateTime), DataType = "date")]
		[XmlElement("DtTm", typeof(DateTime))]
		[XmlChoiceIdentifier("ItemElementName")]
		public DateTime Item { get; set; }

		[XmlIgnore]
		public ItemChoiceType7 ItemElementName { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class BankTransactionCodeStructure4
	{
		public BankTransactionCodeStructure5 Domn { get; set; }

		public ProprietaryBankTransactionCodeStructure1 Prtry { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class BankTransactionCodeStructure5
	{
		public string Cd { get; set; }

		public BankTransactionCodeStructure6 Fmly { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class BankTransactionCodeStructure6
	{
		public string Cd { get; set; }

		public string SubFmlyCd { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class ProprietaryBankTransactionCodeStructure1
	{
		public string Cd { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class EntryDetails1
	{
		[XmlElement("TxDtls")]
		public EntryTransaction2[] TxDtls { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class EntryTransaction2
	{
		public TransactionReferences2 Refs { get; set; }

		public AmountAndCurrencyExchange3 AmtDtls { get; set; }

		public TransactionParty2 RltdPties { get; set; }

		public RemittanceInformation5 RmtInf { get; set; }

		public ReturnReasonInformation10 RtrInf { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class TransactionReferences2
	{
		public string AcctSvcrRef { get; set; }

		public string EndToEndId { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class AmountAndCurrencyExchange3
	{
		public AmountAndCurrencyExchangeDetails3 InstdAmt { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class AmountAndCurrencyExchangeDetails3
	{
		public ActiveOrHistoricCurrencyAndAmount Amt { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class ActiveOrHistoricCurrencyAndAmount
	{
		[XmlAttribute]
		public string Ccy { get; set; }

		[XmlText]
		public decimal Value { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class TransactionParty2
	{
		public PartyIdentification32 Dbtr { get; set; }

		public PartyIdentification32 UltmtDbtr { get; set; }

		public PartyIdentification32 Cdtr { get; set; }

		public PartyIdentification32 UltmtCdtr { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class PartyIdentification32
	{
		public string Nm { get; set; }

		public Party6Choice Id { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class Party6Choice
	{
		[XmlElement("OrgId", typeof(OrganisationIdentification4))]
		[XmlElement("PrvtId", typeof(PersonIdentification5))]
		public object Item { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class OrganisationIdentification4
	{
		[XmlElement("Othr")]
		public GenericOrganisationIdentification1[] Othr { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class GenericOrganisationIdentification1
	{
		public string Id { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class PersonIdentification5
	{
		[XmlElement("Othr")]
		public GenericPersonIdentification1[] Othr { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class GenericPersonIdentification1
	{
		public string Id { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class ReturnReasonInformation10
	{
		public ReturnReason5Choice Rsn { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class ReturnReason5Choice
	{
		[XmlElement("Cd", typeof(string))]
		[XmlElement("Prtry", typeof(string))]
		[XmlChoiceIdentifier("ItemElementName")]
		public string Item { get; set; }

		[XmlIgnore]
		public ItemChoiceType4 ItemElementName { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class RemittanceInformation5
	{
		[XmlElement("Ustrd")]
		public string[] Ustrd { get; set; }

		[XmlElement("Strd")]
		public StructuredRemittanceInformation7[] Strd { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class StructuredRemittanceInformation7
	{
		public CreditorReferenceInformation2 CdtrRefInf { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class CreditorReferenceInformation2
	{
		public CreditorReferenceType2 Tp { get; set; }

		public string Ref { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class CreditorReferenceType2
	{
		public CreditorReferenceType1Choice CdOrPrtry { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.054.001.02")]
	public class CreditorReferenceType1Choice
	{
		[XmlElement("Cd", typeof(DocumentType3Code))]
		[XmlElement("Prtry", typeof(string))]
		public object Item { get; set; }
	}
}
