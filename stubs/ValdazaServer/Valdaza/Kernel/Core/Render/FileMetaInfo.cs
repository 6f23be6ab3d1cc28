// Stand-in for the server's metadata file kept beside a generated file (key=value lines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Core.Render
{
	public class FileMetaInfo
	{
		private readonly SortedDictionary<string, string> _properties = new SortedDictionary<string, string>(StringComparer.Ordinal);

		public void SetProperties(string name, string value)
		{
			if (value == null) _properties.Remove(name); else _properties[name] = value;
		}

		public string GetProperties(string name)
		{
			string v;
			return _properties.TryGetValue(name, out v) ? v : null;
		}

		private static string MetaPath(string file) { return file + ".meta"; }

		public void LoadFromFile(string file)
		{
			_properties.Clear();
			if (!File.Exists(MetaPath(file))) return;
			foreach (string line in File.ReadAllLines(MetaPath(file)))
			{
				int i = line.IndexOf('=');
				if (i > 0) _properties[line.Substring(0, i)] = line.Substring(i + 1);
			}
		}

		public void SaveToFile(string file)
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in _properties) lines.Add(p.Key + "=" + p.Value);
			File.WriteAllLines(MetaPath(file), lines.ToArray());
		}

		public override bool Equals(object obj)
		{
			FileMetaInfo o = obj as FileMetaInfo;
			if (o == null || o._properties.Count != _properties.Count) return false;
			foreach (KeyValuePair<string, string> p in _properties)
				if (o.GetProperties(p.Key) != p.Value) return false;
			return true;
		}

		public override int GetHashCode() { return _properties.Count; }
	}
}
