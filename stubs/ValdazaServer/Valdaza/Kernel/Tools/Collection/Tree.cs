// Stand-in for the server's tree (menus and tree views) built on a root node.
using System;
using System.Collections;

namespace Valdaza.Kernel.Tools.Collection
{
	public class Tree
	{
		public Tree(Node root) { RootNode = root ?? new Node("root", "root"); }

		public Node RootNode { get; private set; }
	}
}
