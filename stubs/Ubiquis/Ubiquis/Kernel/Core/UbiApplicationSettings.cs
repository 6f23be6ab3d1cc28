// Stand-in for the shell framework's settings store Ubiquis.Kernel.Core.UbiApplicationSettings:
// named values kept in <folder>/settings.xml, written at each change (called members only).
using System;
using System.IO;
using System.Xml;

namespace Ubiquis.Kernel.Core
{
	public class UbiApplicationSettings
	{
		private readonly string _file;
		private readonly XmlDocument _doc = new XmlDocument();

		public UbiApplicationSettings(string folder)
		{
			_file = Path.Combine(folder, "settings.xml");
			if (File.Exists(_file))
				_doc.Load(_file);
			else
				_doc.AppendChild(_doc.CreateElement("settings"));
		}

		public string GetStringValue(string key, string defaultValue)
		{
			XmlElement e = _find(key);
			return e == null ? defaultValue : e.GetAttribute("value");
		}

		public void SetStringValue(string key, string value)
		{
			XmlElement e = _find(key);
			if (e == null)
			{
				e = _doc.CreateElement("setting");
				e.SetAttribute("key", key);
				_doc.DocumentElement.AppendChild(e);
			}
			e.SetAttribute("value", value ?? "");
			Directory.CreateDirectory(Path.GetDirectoryName(_file));
			_doc.Save(_file);
		}

		public bool GetBooleanValue(string key, bool defaultValue)
		{
			bool value;
			return bool.TryParse(GetStringValue(key, null), out value) ? value : defaultValue;
		}

		public void SetBooleanValue(string key, bool value)
		{
			SetStringValue(key, value ? "true" : "false");
		}

		private XmlElement _find(string key)
		{
			foreach (XmlNode n in _doc.DocumentElement.ChildNodes)
			{
				XmlElement e = n as XmlElement;
				if (e != null && e.GetAttribute("key") == key)
					return e;
			}
			return null;
		}
	}
}
