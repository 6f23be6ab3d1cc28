/*
 * Exposes an XML node, held as the resource's DataSourceObject, as a datasource whose items are
 * that node's child nodes. Compiling removes comment and text children before they are counted or
 * iterated. GetEnumerator and GetPageIterator hand this object to ValdazaXmlDatasourceIterator,
 * which reads the node through the XmlNode property. Count reads the child count directly.
 * SortedBy ignores its argument and returns this same datasource.
 */
using System;
using System.Collections;
using System.Xml;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Tags.Datasource.Helpers;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Valdaza.Kernel.Tags.Datasource
{
    /// <summary>
    /// Summary description for ValdazaXmlDatasource.
    /// </summary>
    public sealed class ValdazaXmlDatasource : ValdazaResource, UbiDatasource
    {
        /// <summary>
        /// Compiles the base with ignoreChild forced to true, then requires DataSourceObject to be
        /// an XmlNode and throws UbiException otherwise.
        /// </summary>
        public override void CompileI(ProgCompileContext compileContext, bool ignoreChild)
        {
            base.CompileI(compileContext, true);
            object source = this.DataSourceObject;
            if (!(source is XmlNode))
                throw new UbiException("invalid child type in xmlDataSource");
            XmlNode xmlSource = (XmlNode)source;
            // Removes comment and text nodes from the source node in place. The i-- after each
            // removal keeps the loop on the index the next sibling has moved into. For example,
            // with children [element, comment, element], at i = 1 the comment is removed, i drops
            // to 0, and the next pass checks the element that is now at 1.
            for (int i = 0; i < xmlSource.ChildNodes.Count; i++)
            {
                XmlNode node = xmlSource.ChildNodes[i];
                if (node.NodeType == XmlNodeType.Comment || node.NodeType == XmlNodeType.Text)
                {
                    xmlSource.RemoveChild(node);
                    i--;
                }
            }
        }

        /// <summary>
        /// The page is zero-based; the iterator explains how length and lastPageLength bound the
        /// range.
        /// </summary>
        public IEnumerator GetPageIterator(int page, int length, int lastPageLength)
        {
            return new ValdazaXmlDatasourceIterator(this, page, length, lastPageLength);
        }

        public IEnumerator GetEnumerator()
        {
            return new ValdazaXmlDatasourceIterator(this);
        }

        /// <summary>
        /// Counts the children at call time, so before CompileI the count also includes comment and
        /// text nodes.
        /// </summary>
        public int Count
        {
            get { return ((XmlNode)DataSourceObject).ChildNodes.Count; }
        }

        /// <summary>
        /// Direct cast, so a DataSourceObject that is not an XmlNode throws InvalidCastException
        /// here.
        /// </summary>
        public XmlNode XmlNode
        {
            get { return (XmlNode)DataSourceObject; }
        }

        public UbiDatasource SortedBy(string str)
        {
            return this;
        }

        public override string SubResourceType
        {
            get { return ValdazaResourceStrings.DATASOURCE_RESOURCE; }
        }

        /// <summary>
        /// Items are described to the expression system as XmlElement values.
        /// </summary>
        public UbiDomain ElementDomain
        {
            get { return UbiDomain.ForType(typeof(XmlElement)); }
        }

        public override string ResourceType
        {
            get { return ValdazaResourceStrings.DATASOURCE_RESOURCE; }
        }

        public int MatchObject(UbiExpression keyExp, UbiEvaluationContext evalCx, string str, bool ignoreCase)
        {
            throw (new UbiException("NIY"));
        }
        /// <summary>
        /// Factory for the "xml" tag under the "valdaza-datasource" prefix, which
        /// DatasourceTagsPackage also registers under the alias "datasource".
        /// </summary>
        public static Factory FACTORY = new Factory("ValdazaXmlDatasource", "xml", "valdaza-datasource", typeof(ValdazaXmlDatasource));
        /// <summary>
        /// Summary description for Factory.
        /// </summary>
        public class Factory : ValdazaResource.Factory
        {
            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
            }
            public override UbiSerializableObject CreateObject(object parent)
            {
                return (new ValdazaXmlDatasource(parent));
            }
            public override bool IsEditEnabled
            {
                get { return (false); }
            }
            public override bool IsAbstract
            {
                get { return (false); }
            }
        }
        public ValdazaXmlDatasource(object parent)
            : base(FACTORY, parent)
        {
        }

        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
        }
        /// <summary>
        /// Returns true if changes must be recorded.
        /// </summary>
        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            // Starts at true and is ANDed with the base result, so it returns exactly what the
            // base returns.
            bool propagate = true;
            propagate = propagate && base.PropagateOperationToExpression(operation, parameter);
            return (propagate);
        }

    }

}
