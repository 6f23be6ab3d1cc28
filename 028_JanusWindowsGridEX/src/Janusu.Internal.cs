/*
 * Declares an internal class holding a single static Hashtable field.
 */
using System.Collections;

internal class Janusa
{
	internal static Hashtable akz;
}
