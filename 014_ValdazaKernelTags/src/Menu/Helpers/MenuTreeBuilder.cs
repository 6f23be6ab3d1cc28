using System.Collections;

using Ubiquis.Desktop.Design;

using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

#pragma warning disable 1591

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.CoreElements;


using Valdaza.Kernel.Core.Resource;

using Valdaza.Kernel.Core.Server;

using Valdaza.Kernel.Core.Globalization;


using Valdaza.Kernel.Core.Render;





//	Tags
using Valdaza.Kernel.Tags.Menu;
using Valdaza.Kernel.Tags.Tab;

using Valdaza.Kernel.Tools.Collection;

namespace Valdaza.Kernel.Tags.Menu.Helpers {
	/// <summary>
	/// The Helper to build a Menutree.
	/// All visible Nodes are get into the Menutree. Unsuitable Nodes are skipped.
	/// </summary>
	public class MenuTreeBuilder {
		private MenuTreeBuilder()  {
		}

		private static void _initTree(RenderingContext ctx, Tree tree, UbiArrayList childs, Node node) {
			ProgEvalContext evalCtx = ctx.EvalContext;

			int i=0;
			if (childs == null)
				return;

			for(; i<childs.Count; i++) {
				object child = childs[i];
				UbiArrayList childChilds = null;
				Node childNode = null;

				bool nodeReady = true;
				if (child is ValdazaConditionalElement) {
					ValdazaConditionalElement condElement = (ValdazaConditionalElement)child;
					if (!condElement.GetConditionResult(ctx)) {
						nodeReady = false;
					}
				}

				//children are either MenuOption or Tabpage
				if (nodeReady) {
					if (child is ValdazaMenu) {
						ValdazaMenu childmenu = (ValdazaMenu)child;
						childChilds = (UbiArrayList)childmenu.Children;
						string id = childmenu.GetNameOrId(evalCtx);
						childNode = node.CreateChildNode(tree, id, id);
						childNode.ExtInfo = new MenuNodeInfo(id);
					}

					if (child is ValdazaOption) {
						ValdazaOption childoption = (ValdazaOption)child;
						if (childoption.GetConditionResult(ctx)) {

							childChilds = childoption.Children;

							string label = childoption.GetPrompt(evalCtx);
							childNode = node.CreateChildNode(tree, childoption.GetNameOrId(evalCtx), label);
							childNode.ExtInfo = new MenuNodeInfo(evalCtx, childoption);
						}
					}

					if (child is ValdazaTabPage) {					
						ValdazaTabPage childtabpage = (ValdazaTabPage)child;
						if (childtabpage.GetConditionResult(ctx)) {
							string label = childtabpage.GetLabel(evalCtx);
							childNode = node.CreateChildNode(tree, childtabpage.GetNameOrId(evalCtx), label);
							childNode.ExtInfo = new MenuNodeInfo(evalCtx, childtabpage);
						}
					}

					node.AddChild(childNode);

					_initTree(ctx, tree, childChilds, childNode);

				}
			}
		}

		/// <summary>
		/// This function creates a tree of Menuitems out of the XML-Menutree.
		/// </summary>
		/// <param name="ctx">The current rendering context.</param>
		/// <param name="menu">The ValdazaMenu element to get the Childs.</param>
		/// <param name="n">The node the tree is built on.</param>
		/// <returns>The Menutree build out of the XML-Menusyntax.</returns>
		public static Tree InitTree(RenderingContext ctx, ValdazaMenu menu, Node n) {
			Tree tree = new Tree(n);
			Node node = tree.RootNode;
			UbiArrayList childs = (UbiArrayList) menu.Children;
			_initTree(ctx, tree, childs, node);
			return tree;
		}


		/// <summary>
		/// This function creates a tree of Menuitems out of the XML-Menutree.
		/// </summary>
		/// <param name="ctx">The current rendering context.</param>
		/// <param name="pageCol">The ValdazaTabPageCol element to get the Childs.</param>
		/// <param name="n">The node the tree is built on.</param>
		/// <returns>The Menutree build out of the XML-Menusyntax.</returns>
		public static Tree InitTree(RenderingContext ctx, ValdazaTabPageCol pageCol, Node n) {
			Tree tree = new Tree(n);
			Node node = tree.RootNode;
			UbiArrayList childs = (UbiArrayList) pageCol.Children;
			_initTree(ctx, tree, childs, node);
			return tree;
		}

		/// <summary>
		/// This function creates a tree of Menuitems out of a datasource of menu nodes.
		/// </summary>
		/// <param name="ctx">The current rendering context.</param>
		/// <param name="source">The datasource holding the menu nodes.</param>
		/// <param name="n">The node the tree is built on.</param>
		/// <returns>The Menutree build out of the datasource.</returns>
		public static Tree InitTree(RenderingContext ctx, UbiDatasource source, Node n) {
			Tree tree = new Tree(n);
			Node node = tree.RootNode;
			_initTree(ctx, tree, source, node);
			return tree;
		}
		
		private static void _initTree(RenderingContext ctx, Tree tree, UbiDatasource source, Node node) {
			IEnumerator iter = source.GetPageIterator(0, UbiInteger.MaxValue, UbiInteger.MaxValue);
			while (iter.MoveNext()) {
				Node childNode = null;
				
				object obj = iter.Current;
			
				if (!(obj is MenuNodeInfo))
					throw ErrorHelper.GetValdazaError(null, EngineLocalizedStringsBase.ERR_WRONG_MENU_NODE_TYPE);
				
				MenuNodeInfo mNode = (MenuNodeInfo) obj;
				childNode = node.CreateChildNode(tree, node.Id, node.Label); 
				childNode.ExtInfo = mNode;
				node.AddChild(childNode);
				
				if (mNode.Children != null) {
					UbiDatasource child = (UbiDatasource)mNode.Children;
					_initTree(ctx, tree, child, childNode);
				}
				
			}
		}
	}



} // namespace
