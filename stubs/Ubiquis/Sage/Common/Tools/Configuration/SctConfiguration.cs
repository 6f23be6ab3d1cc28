// Stand-in for the shared tools' configuration Sage.Common.Tools.Configuration.SctConfiguration:
// values in the appSettings of the program's own .config file (called members only).
using System;
using System.IO;
using System.Xml;

namespace Sage.Common.Tools.Configuration
{
	public static class SctConfiguration
	{
		public static void SetStringValue(string key, string value)
		{
			string file = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
			XmlDocument doc = new XmlDocument();
			if (File.Exists(file))
				doc.Load(file);
			else
				doc.AppendChild(doc.CreateElement("configuration"));
			XmlElement settings = (XmlElement) doc.DocumentElement.SelectSingleNode("appSettings");
			if (settings == null)
				settings = (XmlElement) doc.DocumentElement.AppendChild(doc.CreateElement("appSettings"));
			XmlElement add = null;
			foreach (XmlElement e in settings.SelectNodes("add"))
				if (e.GetAttribute("key") == key)
					add = e;
			if (add == null)
			{
				add = (XmlElement) settings.AppendChild(doc.CreateElement("add"));
				add.SetAttribute("key", key);
			}
			add.SetAttribute("value", value);
			doc.Save(file);
		}
	}
}
