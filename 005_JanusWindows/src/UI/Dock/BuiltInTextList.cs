// The texts a UIPanelManager shows on its own (caption button tooltips, the navigator's button menu),
// each replaceable by a program that localises them.
using System;
using System.ComponentModel;

namespace Janus.Windows.UI.Dock
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class BuiltInTextList
	{
		private static readonly string[] DefaultTexts = new string[]
		{
			"Close",
			"Auto Hide",
			"Other Task Panes",
			"Show More Buttons",
			"Show Fewer Buttons",
			"Add or Remove Buttons"
		};

		private UIPanelManager _manager;
		private string[] _texts = new string[DefaultTexts.Length];

		internal BuiltInTextList(UIPanelManager manager)
		{
			_manager = manager;
		}

		/// <summary>
		/// The text shown for the element: the one set, else the default.
		/// </summary>
		public string this[PanelsBuiltInText textID]
		{
			get
			{
				if (!Enum.IsDefined(typeof(PanelsBuiltInText), textID))
					throw new InvalidEnumArgumentException();
				string text = _texts[(int)textID];
				return text != null ? text : DefaultTexts[(int)textID];
			}
			set
			{
				if (!Enum.IsDefined(typeof(PanelsBuiltInText), textID))
					throw new InvalidEnumArgumentException();
				_texts[(int)textID] = value;
				if (_manager != null)
					_manager.RefreshPanels();
			}
		}

		/// <summary>
		/// Puts the element's default text back.
		/// </summary>
		public void Reset(PanelsBuiltInText textID)
		{
			this[textID] = null;
		}
	}
}
