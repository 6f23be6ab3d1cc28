/*
 * Combines and diffs layouts that are stored as XML strings plus lists of layout references.
 * MergeLayouts overlays a child layout's XML on a parent's, and for a shared id the child's
 * reference wins. CreateIncrementalLayout works the other way: it produces a delta holding only
 * what differs from the parent, with the root marked Incremental and LayoutDeltaVersion 2.
 * Elements are matched by their Key attribute when they have one, otherwise by name, through
 * FindNode. A delta records removals with Deleted="True" markers and collection additions with an
 * Inserted attribute. The merge picks its algorithm from the child's LayoutDeltaVersion, so a
 * delta built here is replayed by MergeNodesV2.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

namespace Janus.Windows.Common.Layouts
{
    /// <summary>
    /// Defines a class that computes the merge of two <see cref="IJanusLayout"/> objects.
    /// </summary>
    public class JanusLayoutMerger
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JanusLayoutMerger"/> class.
        /// </summary>
        public JanusLayoutMerger()
        {
        }

        /// <summary>
        /// Merges the specified <see cref="IJanusLayout"/> objects.
        /// </summary>
        /// <param name="mergedLayout">The layout that will receive the combined layout information.</param>
        /// <param name="parentLayout">The parent layout.</param>
        /// <param name="childLayout">The child layout.</param>
        /// <remarks>The <strong>mergedLayout</strong> can be one of the source layouts, if needed.
        /// The <strong>parentLayout</strong> and <strong>childLayout</strong> objects can be the same object.</remarks>
        public void MergeLayouts(IJanusLayout mergedLayout, IJanusLayout parentLayout, IJanusLayout childLayout)
        {
            // The XML is merged first. The references are then gathered in a separate collection
            // and copied in only after mergedLayout's list is cleared, so mergedLayout can be the
            // same object as a source without the clear wiping references still being read. Child
            // references come first, and a parent reference is added only when no child reference
            // has its ReferenceId, so for an id present in both the child's entry wins.
            mergedLayout.LayoutString = MergeXml(parentLayout.LayoutString, childLayout.LayoutString);

            JanusLayoutReferenceCollection newLayoutReferences = new JanusLayoutReferenceCollection();

            foreach (JanusLayoutReference reference in childLayout.LayoutReferences)
            {
                // Each entry gets a new JanusLayoutReference built from the same id and Instance,
                // so the merged list holds its own reference objects rather than the source's.
                newLayoutReferences.Add(new JanusLayoutReference(reference.ReferenceId, reference.Instance));
            }
            foreach (JanusLayoutReference reference in parentLayout.LayoutReferences)
            {
                if (!newLayoutReferences.Contains(reference.ReferenceId))
                {
                    newLayoutReferences.Add(new JanusLayoutReference(reference.ReferenceId, reference.Instance));
                }
            }
            mergedLayout.LayoutReferences.Clear();
            foreach (JanusLayoutReference reference in newLayoutReferences)
            {
                mergedLayout.LayoutReferences.Add(reference);
            }
        }

        #region Private members

        /// <summary>
        /// Null and zero-length strings count as empty alike; whitespace-only text is not empty and
        /// goes on to the XML parser.
        /// </summary>
        private bool Empty(string xml)
        {
            if (xml == null || xml.Length == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// If one side is empty, the other side is returned as is, without parsing, so an empty
        /// parent plus a delta returns the delta itself, still carrying its Incremental attribute.
        /// Otherwise both strings are parsed with external resolution turned off (XmlResolver
        /// null), and the merged root is serialized back with OuterXml. Malformed input surfaces as
        /// the XmlException thrown by LoadXml.
        /// </summary>
        private string MergeXml(string parent, string child)
        {
            if (Empty(parent))
            {
                return child;
            }
            if (Empty(child))
            {
                return parent;
            }
            XmlDocument parentDoc = new XmlDocument();
            parentDoc.XmlResolver = null;
            parentDoc.LoadXml(parent);

            XmlDocument childDoc = new XmlDocument();
            childDoc.XmlResolver = null;
            childDoc.LoadXml(child);
            XmlNode newNode = MergeXml(parentDoc, childDoc);

            string compoundString = newNode.OuterXml;
            return compoundString;
        }
        
        /// <summary>
        /// Both roots must share a name, otherwise InvalidOperationException is thrown. Only the
        /// child's root picks the algorithm: LayoutDeltaVersion="2" selects MergeNodesV2, and
        /// anything else selects MergeNodes. Passing no owner document makes the result a shallow
        /// clone of the parent root, so it keeps the parent's root attributes and belongs to
        /// parentDoc.
        /// </summary>
        internal XmlNode MergeXml(XmlDocument parentDoc, XmlDocument childDoc)
        {
            if (parentDoc.DocumentElement.Name != childDoc.DocumentElement.Name)
            {
                throw new InvalidOperationException("The root element was not found in the childDoc");
            }
            XmlNode newNode = null;

            if (GetVersion(childDoc) == 2)
            {
                newNode = MergeNodesV2(parentDoc.DocumentElement, childDoc.DocumentElement, null, false, false);
            }
            else
            {
                newNode = MergeNodes(parentDoc.DocumentElement, childDoc.DocumentElement, null, false, false);
            }
            return newNode;
        }

        /// <summary>
        /// Version 1 merge. The result node is a shallow copy of the child when newNodeIsChild is
        /// set, otherwise of the parent, so its attributes come from that side; it is imported into
        /// newOwnerDoc when one is given, else cloned in its own document. Parent children with no
        /// counterpart in the child are deep-copied first. Child children follow in the child's
        /// order: unmatched ones are copied, and matched ones are merged recursively unless the
        /// child marks them Deleted="True", in which case neither side survives. For parent
        /// &lt;A/&gt;&lt;B/&gt; and child &lt;B/&gt;&lt;C/&gt; the output is A, merged B, C.
        /// </summary>
        private XmlNode MergeNodes(XmlNode parentNode, XmlNode childNode, XmlDocument newOwnerDoc, bool childNodesOnly, bool newNodeIsChild)
        {
            XmlNode newNode = null;
            if (newOwnerDoc != null)
            {
                if (newNodeIsChild)
                {
                    newNode = newOwnerDoc.ImportNode(childNode, false);
                }
                else
                {
                    newNode = newOwnerDoc.ImportNode(parentNode, false);
                }
            }
            else
            {
                if (newNodeIsChild)
                {
                    newNode = childNode.CloneNode(false);
                }
                else
                {
                    newNode = parentNode.CloneNode(false);
                }
            }
            if (!childNodesOnly)
            {
                foreach (XmlNode node in parentNode.ChildNodes)
                {
                    string nodeKey = GetVisibleAttribute(node, "Key");
                    XmlNode baseNode = FindNode(childNode, node.Name, nodeKey);
                    if (baseNode == null)
                    {
                        newNode.AppendChild(newNode.OwnerDocument.ImportNode(node, true));
                    }
                }
            }
            foreach (XmlNode node in childNode.ChildNodes)
            {
                string nodeKey = GetVisibleAttribute(node, "Key");
                XmlNode baseNode = FindNode(parentNode, node.Name, nodeKey);
                if (baseNode == null)
                {
                    XmlNode insertNode = newNode.OwnerDocument.ImportNode(node, true);
                    newNode.AppendChild(insertNode);
                }
                else
                {
                    if (GetVisibleAttribute(node, "Deleted") != "True")
                    {
                        XmlNode mergeNode = MergeNodes(baseNode, node, newNode.OwnerDocument, false, true);
                        newNode.AppendChild(mergeNode);
                    }
                }
            }
            return newNode;
        }

        /// <summary>
        /// Determines if the state of a layout is incremental or not.
        /// </summary>
        /// <param name="layoutString">The layout string</param>
        /// <returns>True if the layoutString is incremental, false otherwise.</returns>
        /// <exception cref="InvalidOperationException">If the specified string is
        /// not a valid layout string.</exception>
        public static bool IsIncrementalLayout(string layoutString)
        {
            // An empty string is reported as not incremental without parsing. Only the root's
            // Incremental attribute is read, and it must be exactly "True"; "true" gives false.
            if (layoutString.Length == 0)
            {
                return false;
            }
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(layoutString);
            string incr = GetVisibleAttribute(document.DocumentElement, "Incremental");
            return (incr == "True");
        }

        /// <summary>
        /// Any document whose root lacks LayoutDeltaVersion="2", including a full layout and a null
        /// document, counts as version 1. CreateIncrementalLayout is what writes the "2".
        /// </summary>
        private static int GetVersion(XmlDocument value)
        {
            if (value == null)
            {
                return 1;
            }
            string ver = GetVisibleAttribute(value.DocumentElement, "LayoutDeltaVersion");
            if (ver == "2")
            {
                return 2;
            }
            return 1;
        }

        /// <summary>
        /// Creates a layout that contains the incremental layout information needed to compute the union between the parent adn child layouts.
        /// using the <strong>MergeLayouts</strong> method.
        /// </summary>
        /// <param name="newLayout">The <see cref="IJanusLayout"/> object used to store the incremental layout.</param>
        /// <param name="parentLayout">The parent layout where the incremental layouts are computed.</param>
        /// <param name="childLayout">The child layout where the incremental layouts are computed.</param>
        /// <remarks>To compute the merge between two layouts, you can use the incremental layout as in the following code.
        /// <code>
        /// // Compute the incremental layout.
        /// CreateIncrementalLayout(incrLayout, layout1, layout2);
        /// // Merge using the incremental layout.
        /// MergeLayouts(mergedLayout, layout1, incrLayout);
        /// </code>
        /// </remarks>
        public void CreateIncrementalLayout(IJanusLayout newLayout, IJanusLayout parentLayout, IJanusLayout childLayout)
        {
            // The delta's references are the child's, minus those whose parent counterpart
            // serializes to the same text; references found only in the parent are not carried. As
            // in MergeLayouts, the list is built separately before newLayout's list is cleared, so
            // newLayout may also be one of the sources.
            newLayout.LayoutString = CreateIncrementalLayout(parentLayout.LayoutString, childLayout.LayoutString);

            JanusLayoutReferenceCollection newLayoutReferences = new JanusLayoutReferenceCollection();

            foreach (JanusLayoutReference reference in childLayout.LayoutReferences)
            {
                newLayoutReferences.Add(new JanusLayoutReference(reference.ReferenceId, reference.Instance));
            }
            
            foreach (JanusLayoutReference reference in parentLayout.LayoutReferences)
            {
                if (newLayoutReferences.Contains(reference.ReferenceId))
                {
                    // This is a more complex test, but is the one that satisfies the requirment of only including
                    // references that have a value different to the one in the base layout.  We perform the
                    // comparison based on the actual serialized value of each item.

                    JanusLayoutWriter itemWriter = new JanusLayoutWriter();
                    // Both sides are written under the same value name "Item", so the two strings
                    // can differ only where the references themselves differ.
                    itemWriter.AddValue("Item", reference);
                    string baseItemString = itemWriter.ToString();

                    itemWriter = new JanusLayoutWriter();
                    // The lookup by ReferenceId cannot miss, because Contains has just confirmed
                    // the id.
                    itemWriter.AddValue("Item", newLayoutReferences[reference.ReferenceId]);
                    string newItemString = itemWriter.ToString();
                    
                    if (baseItemString == newItemString)
                    {
                        // Removing entries during this loop is fine: the loop enumerates
                        // parentLayout.LayoutReferences, while the removal touches the separate
                        // collection created above.
                        newLayoutReferences.Remove(reference.ReferenceId);
                    }
                }
            }

            newLayout.LayoutReferences.Clear();
            
            foreach (JanusLayoutReference reference in newLayoutReferences)
            {
                newLayout.LayoutReferences.Add(reference);
            }
        }
        
        /// <summary>
        /// An empty parent returns the child string whole, with no Incremental marker. An empty
        /// child yields a shallow clone of the parent root: it has no children, and it gets no
        /// Incremental or LayoutDeltaVersion attributes because the marking step in the document
        /// overload is skipped. Otherwise both strings are parsed with XmlResolver null and diffed.
        /// </summary>
        private string CreateIncrementalLayout(string parent, string child)
        {
            if (parent.Length == 0)
            {
                return child;
            }
            XmlDocument parentDoc = new XmlDocument();
            parentDoc.XmlResolver = null;
            parentDoc.LoadXml(parent);
            XmlNode newNode = null;
            if (child.Length == 0)
            {
                newNode = parentDoc.DocumentElement.CloneNode(false);
            }
            else
            {
                XmlDocument childDoc = new XmlDocument();
                childDoc.XmlResolver = null;
                childDoc.LoadXml(child);
                newNode = CreateIncrementalLayout(parentDoc, childDoc);
            }
            string compoundString = newNode.OuterXml;
            return compoundString;
        }

        /// <summary>
        /// Root names must match, or InvalidOperationException is thrown. Identical roots give an
        /// empty copy of the parent root. Otherwise CreateIncrementalLayoutV2 builds the delta, and
        /// it cannot return null here because the roots differ. Either way the root receives
        /// Incremental="True" and LayoutDeltaVersion="2". XmlAttributeCollection.Append replaces an
        /// existing attribute of the same name, so a root that already carried either attribute
        /// ends with one copy.
        /// </summary>
        private XmlNode CreateIncrementalLayout(XmlDocument parentDoc, XmlDocument childDoc)
        {
            if (parentDoc.DocumentElement.Name != childDoc.DocumentElement.Name)
            {
                throw new InvalidOperationException("The root element was not found in the childDoc");
            }
            XmlNode newNode = null;

            if (!NodesAreEqual(parentDoc.DocumentElement, childDoc.DocumentElement))
            {
                newNode = CreateIncrementalLayoutV2(parentDoc.DocumentElement, childDoc.DocumentElement, null, false);
            }
            else
            {
                newNode = parentDoc.DocumentElement.CloneNode(false);
            }

            XmlAttribute attr = newNode.OwnerDocument.CreateAttribute("Incremental");
            attr.AppendChild(newNode.OwnerDocument.CreateTextNode("True"));
            newNode.Attributes.Append(attr);

            //Layout deltas use this attribute to determine the schema version when being merged, see GetVersion
            XmlAttribute verAttr = newNode.OwnerDocument.CreateAttribute("LayoutDeltaVersion");
            verAttr.AppendChild(newNode.OwnerDocument.CreateTextNode("2"));
            newNode.Attributes.Append(verAttr);

            return newNode;
        }

        /// <summary>
        /// Version 1 delta of one element; it returns null when both sides serialize identically,
        /// and otherwise starts from a shallow copy of the child. Inside a collection (parent
        /// IsCollection="True"), new items are copied whole, changed keyed items recurse, changed
        /// unkeyed items are copied with attributes but no content, unchanged keyed items are kept
        /// as bare elements, and unchanged unkeyed items are dropped. Elsewhere, matched children
        /// recurse and unkeyed children missing from the child become empty Deleted="True"
        /// elements. Keyed children missing from the child get no marker, and child-only children
        /// are copied whole.
        /// </summary>
        private XmlNode CreateIncrementalLayout(XmlNode parentNode, XmlNode childNode, XmlDocument newOwnerDoc, bool newNodeIsChild)
        {
            if (!this.NodesAreEqual(parentNode, childNode))
            {
                XmlNode newNode = null;
                if (newOwnerDoc == null)
                {
                    newNode = childNode.CloneNode(false);
                }
                else
                {
                    newNode = newOwnerDoc.ImportNode(childNode, false);
                }

                if (GetVisibleAttribute(parentNode, "IsCollection") == "True")
                {
                    foreach (XmlNode node in childNode.ChildNodes)
                    {
                        string nodeKey = GetVisibleAttribute(node, "Key");
                        XmlNode baseNode = FindNode(parentNode, node.Name, nodeKey);
                        if (baseNode == null)
                        {
                            XmlNode insertNode = newNode.OwnerDocument.ImportNode(node, true);
                            newNode.AppendChild(insertNode);
                        }
                        else if (baseNode.InnerXml != node.InnerXml)
                        {
                            if (nodeKey != null)
                            {
                                XmlNode incrementalNode = CreateIncrementalLayout(baseNode, node, newNode.OwnerDocument, true);
                                if (incrementalNode != null)
                                {
                                    newNode.AppendChild(incrementalNode);
                                }
                            }
                            else
                            {
                                XmlNode insertNode = newNode.OwnerDocument.ImportNode(node, false);
                                newNode.AppendChild(insertNode);
                            }
                        }
                        else if (nodeKey != null)
                        {
                            XmlNode insertNode = newNode.OwnerDocument.ImportNode(node, false);
                            newNode.AppendChild(insertNode);
                        }
                    }
                }
                else
                {
                    foreach (XmlNode node in parentNode.ChildNodes)
                    {
                        string nodeKey = GetVisibleAttribute(node, "Key");
                        XmlNode baseNode = FindNode(childNode, node.Name, nodeKey);
                        if (baseNode != null)
                        {
                            XmlNode stepNode = CreateIncrementalLayout(node, baseNode, newNode.OwnerDocument, false);
                            if (stepNode != null)
                            {
                                newNode.AppendChild(stepNode);
                            }
                        }
                        else if (nodeKey == null)
                        {
                            XmlNode deleteNode = newNode.OwnerDocument.CreateNode(XmlNodeType.Element, node.Name, null);
                            XmlAttribute deleteAttr = newNode.OwnerDocument.CreateAttribute("Deleted");
                            deleteAttr.AppendChild(newNode.OwnerDocument.CreateTextNode("True"));
                            deleteNode.Attributes.Append(deleteAttr);
                            newNode.AppendChild(deleteNode);
                        }
                    }
                    foreach (XmlNode node in childNode.ChildNodes)
                    {
                        string nodeKey = GetVisibleAttribute(node, "Key");
                        XmlNode baseNode = FindNode(parentNode, node.Name, nodeKey);
                        if (baseNode == null)
                        {
                            XmlNode insertNode = newNode.OwnerDocument.ImportNode(node, true);
                            newNode.AppendChild(insertNode);
                        }
                    }
                }
                return newNode;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Only the presence of Inserted matters. CreateIncrementalLayoutV2 adds this attribute
        /// with no text, so it is tested directly instead of having a value read through
        /// GetVisibleAttribute.
        /// </summary>
        private static bool IsInserted(XmlNode node)
        {
            if (node == null || node.Attributes == null)
            {
                return false;
            }
            XmlNode inserted = node.Attributes.GetNamedItem("Inserted");
            if (inserted != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the attribute's text, or null when the node has no attribute collection (text
        /// nodes, for instance) or lacks the named attribute. The name must match exactly,
        /// including case. The value is read through the attribute's first child, so the attribute
        /// is expected to have text.
        /// </summary>
        private static string GetVisibleAttribute(XmlNode node, string attribute)
        {
            if (node == null || node.Attributes == null)
            {
                return null;
            }
            XmlNode value = node.Attributes.GetNamedItem(attribute);
            if (value != null)
            {
                return value.FirstChild.Value;
            }
            return null;
        }

        /// <summary>
        /// Returns the first direct child that matches, or null. Without a key, the match is the
        /// first child whose name equals nodeName, ignoring case. With a key, nodeName is ignored
        /// and the first child whose Key equals nodeKey, ignoring case, wins, so a marker named
        /// Removed0 with Key="a" matches an item &lt;Column3 Key="A"/&gt;. Duplicate names or keys
        /// always resolve to the earliest sibling.
        /// </summary>
        internal static XmlNode FindNode(XmlNode parent, string nodeName, string nodeKey)
        {
            if (parent == null)
            {
                return null;
            }
            XmlNode foundNode = null;
            if (nodeKey == null)
            {
                foreach (XmlNode node in parent.ChildNodes)
                {
                    if (String.Compare(node.Name, nodeName, true, CultureInfo.InvariantCulture) == 0)
                    {
                        foundNode = node;
                        break;
                    }
                }                
            }
            else
            {
                foreach (XmlNode node in parent.ChildNodes)
                {
                    string key = GetVisibleAttribute(node, "Key");
                    if ((key != null) && (String.Compare(key, nodeKey, true, CultureInfo.InvariantCulture) == 0))
                    {
                        foundNode = node;
                        break;
                    }
                }
            }
            return foundNode;
        }
        
        /// <summary>
        /// Compares the complete serialized markup case-sensitively under the invariant culture, so
        /// any difference in attributes, attribute order, content or whitespace counts as a change.
        /// </summary>
        private bool NodesAreEqual(XmlNode parentNode, XmlNode childNode)
        {
            bool equalNodes = (String.Compare(parentNode.OuterXml, childNode.OuterXml, false, CultureInfo.InvariantCulture) == 0);
            return equalNodes;
        }

        /// <summary>
        /// Version 2 delta of one element, in the form MergeNodesV2 reads back; it returns null
        /// when both sides serialize identically. The result is a shallow copy of the child,
        /// carrying the child's attributes, and is imported into newOwnerDoc when one is given. A
        /// parent marked IsCollection="True" is diffed item by item; any other element is diffed
        /// child by child.
        /// </summary>
        private XmlNode CreateIncrementalLayoutV2(XmlNode parentNode, XmlNode childNode, XmlDocument newOwnerDoc, bool newNodeIsChild)
        {
            if (!this.NodesAreEqual(parentNode, childNode))
            {
                XmlNode newNode = null;
                if (newOwnerDoc == null)
                {
                    newNode = childNode.CloneNode(false);
                }
                else
                {
                    newNode = newOwnerDoc.ImportNode(childNode, false);
                }

                // Every keyed child item appears in the delta, changed or not, in the child's
                // order. New items get an empty Inserted attribute, changed keyed items recurse,
                // and changed unkeyed items and unchanged keyed items are copied whole; unchanged
                // unkeyed items are left out. Keeping the unchanged keyed items matters:
                // MergeNodesV2 appends parent items the delta does not mention after all delta
                // items, so leaving them out would move them to the end.
                if (GetVisibleAttribute(parentNode, "IsCollection") == "True")
                {
                    foreach (XmlNode node in childNode.ChildNodes)
                    {
                        string nodeKey = GetVisibleAttribute(node, "Key");
                        XmlNode baseNode = FindNode(parentNode, node.Name, nodeKey);
                        if (baseNode == null)
                        {
                            XmlNode insertNode = newNode.OwnerDocument.ImportNode(node, true);
                            XmlAttribute insertAttr = newNode.OwnerDocument.CreateAttribute("Inserted");
                            insertNode.Attributes.Append(insertAttr);
                            newNode.AppendChild(insertNode);
                        }
                        else if (baseNode.InnerXml != node.InnerXml)
                        {
                            if (nodeKey != null)
                            {
                                XmlNode incrementalNode = CreateIncrementalLayoutV2(baseNode, node, newNode.OwnerDocument, true);
                                if (incrementalNode != null)
                                {
                                    newNode.AppendChild(incrementalNode);
                                }
                            }
                            else
                            {
                                XmlNode insertNode = newNode.OwnerDocument.ImportNode(node, true);
                                newNode.AppendChild(insertNode);
                            }
                        }
                        else if (nodeKey != null)
                        {
                            XmlNode insertNode = newNode.OwnerDocument.ImportNode(node, true);
                            newNode.AppendChild(insertNode);
                        }
                    }
                    // Parent items whose Key no longer appears in the child become empty elements
                    // named Removed0, Removed1 and so on, each carrying Deleted="True" and the old
                    // Key. For example, removed keys a and b give <Removed0 Deleted="True"
                    // Key="a"/> and <Removed1 Deleted="True" Key="b"/>. The numbered names play no
                    // part in matching, because FindNode ignores the name when a key is given.
                    // Unkeyed items that vanished get no marker.
                    int removedIndex = 0;
                    foreach (XmlNode node in parentNode.ChildNodes)
                    {
                        string nodeKey = GetVisibleAttribute(node, "Key");
                        XmlNode childMatch = FindNode(childNode, node.Name, nodeKey);
                        if (childMatch == null && nodeKey != null)
                        {
                            XmlNode deleteNode = newNode.OwnerDocument.CreateNode(XmlNodeType.Element, "Removed" + removedIndex, null);
                            XmlAttribute deleteAttr = newNode.OwnerDocument.CreateAttribute("Deleted");
                            deleteAttr.AppendChild(newNode.OwnerDocument.CreateTextNode("True"));
                            deleteNode.Attributes.Append(deleteAttr);
                            deleteAttr = newNode.OwnerDocument.CreateAttribute("Key");
                            deleteAttr.AppendChild(newNode.OwnerDocument.CreateTextNode(nodeKey));
                            deleteNode.Attributes.Append(deleteAttr);
                            newNode.AppendChild(deleteNode);
                            removedIndex++;
                        }
                    }
                }
                else
                {
                    // Children present on both sides recurse and contribute only their non-null
                    // deltas. A parent child missing from the child gets an empty same-named
                    // element with Deleted="True" when it is unkeyed and not text; keyed and text
                    // children get no marker. Child-only children are appended whole, after the
                    // changes and deletions.
                    foreach (XmlNode node in parentNode.ChildNodes)
                    {
                        string nodeKey = GetVisibleAttribute(node, "Key");
                        XmlNode baseNode = FindNode(childNode, node.Name, nodeKey);
                        if (baseNode != null)
                        {
                            XmlNode stepNode = CreateIncrementalLayoutV2(node, baseNode, newNode.OwnerDocument, false);
                            if (stepNode != null)
                            {
                                newNode.AppendChild(stepNode);
                            }
                        }
                        else if (node.NodeType != XmlNodeType.Text && nodeKey == null)
                        {
                            XmlNode deleteNode = newNode.OwnerDocument.CreateNode(XmlNodeType.Element, node.Name, null);
                            XmlAttribute deleteAttr = newNode.OwnerDocument.CreateAttribute("Deleted");
                            deleteAttr.AppendChild(newNode.OwnerDocument.CreateTextNode("True"));
                            deleteNode.Attributes.Append(deleteAttr);
                            newNode.AppendChild(deleteNode);
                        }
                    }
                    foreach (XmlNode node in childNode.ChildNodes)
                    {
                        string nodeKey = GetVisibleAttribute(node, "Key");
                        XmlNode baseNode = FindNode(parentNode, node.Name, nodeKey);
                        if (baseNode == null)
                        {
                            XmlNode insertNode = newNode.OwnerDocument.ImportNode(node, true);
                            newNode.AppendChild(insertNode);
                        }
                    }
                }
                return newNode;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Applies a version 2 delta (childNode) to parentNode. The result is a shallow copy of the
        /// child or the parent, according to newNodeIsChild, and is imported into newOwnerDoc when
        /// one is given. With childNodesOnly false, the element is merged as a record and keeps the
        /// parent's child order. With it true, which the first pass below requests for children
        /// marked IsCollection, the element is merged as a collection whose order follows the
        /// delta.
        /// </summary>
        private XmlNode MergeNodesV2(XmlNode parentNode, XmlNode childNode, XmlDocument newOwnerDoc, bool childNodesOnly, bool newNodeIsChild)
        {
            XmlNode newNode = null;
            if (newOwnerDoc != null)
            {
                if (newNodeIsChild)
                {
                    newNode = newOwnerDoc.ImportNode(childNode, false);
                }
                else
                {
                    newNode = newOwnerDoc.ImportNode(parentNode, false);
                }
            }
            else
            {
                if (newNodeIsChild)
                {
                    newNode = childNode.CloneNode(false);
                }
                else
                {
                    newNode = parentNode.CloneNode(false);
                }
            }
            if (!childNodesOnly)
            {
                // This first pass walks the parent in order. Children absent from the delta are
                // copied whole, and children the delta marks Deleted="True" are dropped.
                // Collections recurse in collection mode with the delta's attributes, other
                // elements recurse with the parent's attributes, and a matched text node is
                // replaced by the delta's text.
                foreach (XmlNode node in parentNode.ChildNodes)
                {
                    string nodeKey = GetVisibleAttribute(node, "Key");
                    XmlNode baseNode = FindNode(childNode, node.Name, nodeKey);
                    if (baseNode == null)
                    {
                        newNode.AppendChild(newNode.OwnerDocument.ImportNode(node, true));
                    }
                    else if (GetVisibleAttribute(baseNode, "Deleted") != "True")
                    {
                        XmlNode mergeNode = null;
                        if (GetVisibleAttribute(node, "IsCollection") == "True")
                        {
                            mergeNode = MergeNodesV2(node, baseNode, newNode.OwnerDocument, true, true);
                        }
                        else if (node.NodeType != XmlNodeType.Text)
                        {
                            mergeNode = MergeNodesV2(node, baseNode, newNode.OwnerDocument, false, false);
                        }
                        else
                        {
                            mergeNode = newNode.OwnerDocument.ImportNode(baseNode, true);
                        }
                        if (mergeNode != null)
                        {
                            newNode.AppendChild(mergeNode);
                        }
                    }
                }
                // This second pass walks the delta's non-text children. Ones without a parent
                // counterpart are appended. Matched ones not marked deleted are merged again with
                // the delta's attributes and put in place of the entry FindNode locates in the
                // result, which keeps the parent's ordering. For parent <A/><B w="1"/> and delta
                // <B w="2"/>, the first pass yields A and B w="1", and this pass swaps in B w="2"
                // at the second position.
                foreach (XmlNode node in childNode.ChildNodes)
                {
                    if (node.NodeType != XmlNodeType.Text)
                    {
                        string nodeKey = GetVisibleAttribute(node, "Key");
                        XmlNode baseNode = FindNode(parentNode, node.Name, nodeKey);
                        if (baseNode == null)
                        {
                            XmlNode insertNode = newNode.OwnerDocument.ImportNode(node, true);
                            newNode.AppendChild(insertNode);
                        }
                        else if (GetVisibleAttribute(node, "Deleted") != "True")
                        {
                            XmlNode mergeNode = MergeNodesV2(baseNode, node, newNode.OwnerDocument, false, true);
                            XmlNode baseMergeNode = FindNode(newNode, node.Name, nodeKey);
                            if (baseMergeNode == null)
                            {
                                newNode.AppendChild(mergeNode);
                            }
                            else
                            {
                                newNode.ReplaceChild(mergeNode, baseMergeNode);
                            }
                        }
                    }
                }
            }
            else
            {
                // Collection mode. When the delta's collection has IsCollection equal to "true" in
                // any letter case and a non-empty ElementName, result items get renumbered names
                // ElementName0, ElementName1 and so on, in output order. Delta items come first,
                // in delta order: unmatched ones only when flagged Inserted, matched ones merged
                // with the delta's attributes unless Deleted. Parent items the delta never
                // mentions follow after them.
                string elementName = GetCollectionElementName(childNode);
                bool renameElements = elementName != null;
                int elementIndex = 0;
                // Example with ElementName "Column": parent Column0 Key=a and Column1 Key=b; delta
                // Column0 Key=b, Column1 Key=c with Inserted, and Removed0 Key=a with Deleted.
                // Here b merges to Column0, c is inserted as Column1, and the marker finds a by
                // key and is skipped. In the parent pass, a and b are both found in the delta, so
                // the result is Column0(b), Column1(c).
                foreach (XmlNode node in childNode.ChildNodes)
                {
                    if (node.NodeType != XmlNodeType.Text)
                    {
                        string nodeKey = GetVisibleAttribute(node, "Key");
                        XmlNode baseNode = FindNode(parentNode, node.Name, nodeKey);
                        if (baseNode == null)
                        {
                            // An unmatched delta item without Inserted is dropped, for instance a
                            // removal marker whose key the parent no longer has.
                            if (IsInserted(node))
                            {
                                XmlNode insertNode = null;
                                if (renameElements)
                                {
                                    // Only items whose name begins with ElementName, compared in
                                    // upper case, are renamed; others keep their name and use no
                                    // index.
                                    if (!node.Name.ToUpper().StartsWith(elementName.ToUpper()))
                                    {
                                        insertNode = newNode.OwnerDocument.ImportNode(node, true);
                                    }
                                    else
                                    {
                                        insertNode = CopyNodeAs(newNode.OwnerDocument, node, elementName + elementIndex);
                                        elementIndex++;
                                    }
                                }
                                else
                                {
                                    insertNode = newNode.OwnerDocument.ImportNode(node, true);
                                }
                                newNode.AppendChild(insertNode);
                            }
                        }
                        else if (GetVisibleAttribute(node, "Deleted") != "True")
                        {
                            XmlNode mergeNode = MergeNodesV2(baseNode, node, newNode.OwnerDocument, false, true);
                            // Matched items are renamed whatever their original name, so each
                            // merged item takes the next index.
                            if (renameElements)
                            {
                                newNode.AppendChild(CopyNodeAs(newNode.OwnerDocument, mergeNode, elementName + elementIndex));
                                elementIndex++;
                            }
                            else
                            {
                                newNode.AppendChild(mergeNode);
                            }
                        }
                    }
                }
                foreach (XmlNode node in parentNode.ChildNodes)
                {
                    // Only element nodes of the parent are considered, so parent text, comments
                    // and other non-element nodes are not carried into a merged collection.
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        string nodeKey = GetVisibleAttribute(node, "Key");
                        XmlNode baseNode = FindNode(childNode, node.Name, nodeKey);
                        if (baseNode == null)
                        {
                            if (renameElements)
                            {
                                XmlNode insertNode = null;
                                if (!node.Name.ToUpper().StartsWith(elementName.ToUpper()))
                                {
                                    insertNode = newNode.OwnerDocument.ImportNode(node, true);
                                }
                                else
                                {
                                    insertNode = CopyNodeAs(newNode.OwnerDocument, node, elementName + elementIndex);
                                    elementIndex++;
                                }
                                newNode.AppendChild(insertNode);
                            }
                            else
                            {
                                newNode.AppendChild(newNode.OwnerDocument.ImportNode(node, true));
                            }
                        }
                    }
                }
            }
            return newNode;
        }

        /// <summary>
        /// Builds a differently named element in ownerDoc, because XmlNode.Name is read-only.
        /// Attributes are imported one by one, and the content is copied by re-parsing the source's
        /// InnerXml into the new element.
        /// </summary>
        private static XmlNode CopyNodeAs(XmlDocument ownerDoc, XmlNode node, string name)
        {
            XmlNode newNode = ownerDoc.CreateElement(name);
            if (node.Attributes != null)
            {
                foreach (XmlAttribute attr in node.Attributes)
                {
                    XmlAttribute newAttr = (XmlAttribute)ownerDoc.ImportNode(attr, true);
                    newNode.Attributes.Append(newAttr);
                }
            }
            newNode.InnerXml = node.InnerXml;
            return newNode;
        }

        /// <summary>
        /// IsCollection is compared case-insensitively here, unlike the exact "True" tests
        /// elsewhere. A missing or empty ElementName yields null, which turns renumbering off in
        /// MergeNodesV2.
        /// </summary>
        private string GetCollectionElementName(XmlNode node)
        {
            string collection = GetVisibleAttribute(node, "IsCollection");
            if (collection != null)
            {
                collection = collection.ToUpper();
                if (collection == "TRUE")
                {
                    string elementName = GetVisibleAttribute(node, "ElementName");
                    if (String.IsNullOrEmpty(elementName))
                    {
                        return null;
                    }
                    return elementName;
                }
            }
            return null;
        }

        #endregion
    }
}
