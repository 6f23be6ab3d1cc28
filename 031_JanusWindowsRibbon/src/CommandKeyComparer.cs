/*
 * Orders commands by Key, using Name when Key is empty, with culture-sensitive string comparison.
 */
using System.Collections;


namespace Janus.Windows.Ribbon
{
	internal class CommandKeyComparer : IComparer
	{
		internal CommandKeyComparer()
		{
		}

		/// <summary>
		/// Nulls and the same reference compare equal; a non-command object sorts with an empty
		/// key.
		/// </summary>
		public int Compare(object x, object y)
		{
			if (x == null || y == null || x == y)
			{
				return 0;
			}
			string text = GetSortKey(x as CommandBase);
			string text2 = GetSortKey(y as CommandBase);
			int num = text.CompareTo(text2);
			
			return num;
		}

		private string GetSortKey(CommandBase b)
		{
			string text = "";
			if (b != null)
			{
				text = b.Key;
				if (text.Length == 0)
				{
					text = b.Name;
				}
			}
			if (text == null)
			{
				text = "";
			}
			return text;
		}
	}
}
