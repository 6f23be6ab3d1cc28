using System;
using System.Xml.Serialization;

// Classes du message pain.002.001.02 (compte rendu de statut) : seuls les éléments lus par BkESepaLoader
namespace PluginViewer.SEPA.Xsd.pain00200102
{
	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.002.001.02")]
	[XmlRoot("Document", Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.002.001.02", IsNullable = false)]
	public class Document00200102
	{
		[XmlElement("pain.002.001.02")]
		public pain00200102 pain00200102 { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.002.001.02")]
	public class pain00200102
	{
		public GroupHeader13 GrpHdr { get; set; }

		public OriginalGroupReferenceInformation2 OrgnlGrpInfAndSts { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.002.001.02")]
	public class GroupHeader13
	{
		public DateTime CreDtTm { get; set; }

		public PartyIdentification8 InitgPty { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.002.001.02")]
	public class PartyIdentification8
	{
		public string Nm { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.002.001.02")]
	public class OriginalGroupReferenceInformation2
	{
		[XmlElement("NtwkFileId", typeof(string))]
		[XmlElement("OrgnlMsgId", typeof(string))]
		[XmlChoiceIdentifier("ItemElementName")]
		public string Item { get; set; }

		[XmlIgnore]
		public ItemChoiceType2 ItemElementName { get; set; }

		public string OrgnlMsgNmId { get; set; }

		public TransactionGroupStatus1Code GrpSts { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.002.001.02", IncludeInSchema = false)]
	public enum ItemChoiceType2
	{
		NtwkFileId,
		OrgnlMsgId
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.002.001.02")]
	public enum TransactionGroupStatus1Code
	{
		ACTC,
		RCVD,
		PART,
		RJCT,
		PDNG,
		ACCP,
		ACSP,
		ACSC,
		ACWC
	}
}
