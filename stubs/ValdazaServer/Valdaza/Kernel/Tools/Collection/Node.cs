// Stand-in for the server's tree node (menus and tree views): id, label, extra info and children.
using System;
using System.Collections;

namespace Valdaza.Kernel.Tools.Collection
{
	public class Node
	{
		private readonly ArrayList _children = new ArrayList();

		public Node(string id, string label) { Id = id; Label = label; }

		public string Id { get; private set; }
		public string Label { get; private set; }
		public object ExtInfo { get; set; }
		public Node ParentNode { get; private set; }
		public IList Children { get { return _children; } }

		public Node CreateChildNode(Tree tree, string id, string label) { return new Node(id, label); }

		public void AddChild(Node child)
		{
			child.ParentNode = this;
			_children.Add(child);
		}
	}
}
