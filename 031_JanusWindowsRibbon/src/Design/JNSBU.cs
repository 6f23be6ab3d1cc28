// Trial notice that RibbonLicenseProvider prints for a trial, expired or first-used licence: it prints the notice text to the console.
using System;

namespace Janus.Windows.Ribbon.Design
{
	internal class JNSBU
	{
		internal void PrintLicenseInfo(string text)
		{
			Console.WriteLine(text);
		}
	}
}
