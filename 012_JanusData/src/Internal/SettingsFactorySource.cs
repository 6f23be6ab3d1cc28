namespace Janus.Data.Internal
{
	// The source handed to the settings factories (JanusSelfReferencingSettingsBase._Create,
	// JanusCustomGroupRowBase.CreateRemainingRowsRow). Every caller passes null and no member is read.
	internal class SettingsFactorySource
	{
	}
}
