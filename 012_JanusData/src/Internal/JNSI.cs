namespace Janus.Data.Internal
{
	// Written from its callers: the source handed to the settings factories (JanusSelfReferencingSettingsBase._Create,
	// JanusCustomGroupRowBase.CreateRemainingRowsRow). Every caller passes null and no member is read.
	internal class JNSI
	{
	}
}
