// Example start of the PluginViewer plug-in (part 016): does the banking module's part, which is not in the repository.
// Usage: PluginViewerHost.exe <LoadDocument|LoadDocumentSignature|Print> <SEPA|CFONB|SWIFT|DIVERS> <typeMDP> <file> [output.pdf]
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Eai.Services.BankEbics.ViewerFile;

namespace PluginViewerHost
{
	internal static class Program
	{
		private static int Main(string[] args)
		{
			if (args.Length < 4)
			{
				Console.Error.WriteLine("Usage: PluginViewerHost.exe <LoadDocument|LoadDocumentSignature|Print> <SEPA|CFONB|SWIFT|DIVERS> <typeMDP> <file> [output.pdf]");
				return 2;
			}
			// bank files carry French amounts and dates, read as the module's users read them
			Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");

			string folder = AppDomain.CurrentDomain.BaseDirectory;
			Assembly plugin = Assembly.LoadFrom(Path.Combine(folder, "PluginViewer.dll"));
			Type type = plugin.GetTypes().First(t => typeof(InterfaceViewer).IsAssignableFrom(t) && !t.IsAbstract);
			InterfaceViewer viewer = (InterfaceViewer)Activator.CreateInstance(type);

			string method = args[0], norme = args[1], typeMDP = args[2], file = Path.GetFullPath(args[3]);
			string output = args.Length > 4 ? args[4] : Path.ChangeExtension(Path.GetFileName(file), ".pdf");
			string title = norme + " " + typeMDP + " - " + Path.GetFileName(file);
			byte[] pdf = null;
			if (method == "LoadDocument")
			{
				pdf = viewer.LoadDocument(folder, "BANQUE EXEMPLE", "Service EBICS", file, typeMDP, title, norme, "", "", "",
					Color.Navy, Color.SteelBlue, Color.LightGray, "Exemple");
			}
			else if (method == "LoadDocumentSignature")
			{
				pdf = viewer.LoadDocumentSignature(folder, "BANQUE EXEMPLE", "Service EBICS", file, typeMDP, title, norme, "Signataire Exemple", "", "",
					Color.Navy, Color.SteelBlue, "Exemple");
			}
			else if (method == "Print")
			{
				try
				{
					viewer.Print(folder, "BANQUE EXEMPLE", "Service EBICS", file, typeMDP, title, norme, "", "", "",
						Color.Navy, Color.SteelBlue, Color.LightGray, "Exemple");
				}
				catch (System.Drawing.Printing.InvalidPrinterException e)
				{
					// the pages were rendered to %TEMP%/reportSD; PrintDocument needs a printer to go on
					Console.Error.WriteLine(e.Message + " Pages: " + Path.Combine(Path.GetTempPath(), "reportSD"));
					return 1;
				}
				Console.WriteLine("Printed " + file);
				return 0;
			}
			else
			{
				Console.Error.WriteLine("Unknown method " + method);
				return 2;
			}
			File.WriteAllBytes(output, pdf);
			Console.WriteLine("Wrote " + output + " (" + pdf.Length + " bytes)");
			return 0;
		}
	}
}
