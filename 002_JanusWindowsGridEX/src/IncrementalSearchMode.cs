/*
 * Incremental search modes for the grid: None, FirstCharacter, or AllCharacters.
 */
namespace Janus.Windows.GridEX
{
	public enum IncrementalSearchMode
	{
		None,
		FirstCharacter,
		AllCharacters
	}
}
