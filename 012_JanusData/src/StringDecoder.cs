/*
 * Builds a string by lowering each character code by a fixed offset, last character first, and
 * returns the interned result.
 */
using System;

internal static class StringDecoder
{
	internal static string Decode(string b)
	{
		char[] char_ = b.ToCharArray();
		char[] char_copy_ = char_;
		int int_ = char_.Length;
		while (int_ > 0)
		{
			int new_int_ = int_ - 1;
			int position_ = new_int_;
			char_[new_int_] = (char)(char_copy_[position_] - 5225);
			char_ = char_copy_;
			int_ = position_;
		}
		return String.Intern(new string(char_));
	}
}
