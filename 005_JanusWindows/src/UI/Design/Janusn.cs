namespace Janus.Windows.UI.Design
{
	using System;
	using System.Drawing;

	// A page of the designers' dialogs (the collection page Janusf): the value it edits, applying its changes (a),
	// its image, whether it supports a list button, and its events added and removed through these methods:
	// data changed (g, h), cancel disabled (a, b), selection changed (c, d) and items changed (e, f).
	internal interface Janusn
	{
		object Value { get; set; }
		bool a();
		Image Image { get; set; }
		bool a(ToolbarOptions option);
		void g(EventHandler value);
		void h(EventHandler value);
		void a(EventHandler value);
		void b(EventHandler value);
		void c(EventHandler value);
		void d(EventHandler value);
		void e(EventHandler value);
		void f(EventHandler value);
	}
}
