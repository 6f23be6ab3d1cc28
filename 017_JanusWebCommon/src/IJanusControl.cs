// The web form of the control interface, implemented by the web grid, panel and command managers.
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace Janus.Web.Common
{
	/// <summary>
	/// Represents a control whose layouts can be saved and loaded.
	/// </summary>
	public interface IJanusControl
	{
		IJanusLayout CreateLayoutFromStream(Stream stream);

		IJanusLayout CreateLayoutFromXMLReader(XmlReader xmlReader);

		IJanusLayout CreateLayoutFromXMLString(string xmlString);

		object CreateObject(Type type);

		IJanusLayout GetLayout();

		string GetVersion();

		IList Layouts { get; }

		void LoadJanusLayout(IJanusLayout layout);

		void LoadLayout(Stream stream);

		void SaveLayout(Stream stream);
	}
}
