/*
 * Merges and diffs XML layout strings held by IJanusLayout objects. MergeLayouts overlays a child
 * layout on a parent. CreateIncrementalLayout reduces a child to what differs from its parent and
 * marks the result's root so later merges take the version-2 path. Both entry points parse the
 * strings with resolvers off and walk the two element trees in step, pairing children by their Key
 * attribute or, lacking one, by element name. The result is built from shallow copies plus deep
 * imports, and attribute markers steer it: DeleteIfExistsInParent drops a paired node,
 * DeleteIfExistsInParentChildStopEnumeration marks a keyed collection, and UniqueKeyPrefix
 * renumbers its items. Layout references travel alongside: a merge prefers the child's entries,
 * and an incremental layout keeps only the child's new or changed ones.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Janus.Windows.Common.Layouts
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls; every method works only on
    /// its arguments.
    /// </summary>
    public class JanusLayoutMerger
    {
        public JanusLayoutMerger()
        {
        }

        /// <summary>
        /// The parent string goes in as the first argument and the child as the second, and the
        /// merge favours the second. Every input is read before mergedLayout's reference list is
        /// cleared, so mergedLayout may be the same object as either input.
        /// </summary>
        public void MergeLayouts(IJanusLayout mergedLayout, IJanusLayout parentLayout, IJanusLayout childLayout)
        {
            mergedLayout.LayoutString = MergeLayouts(parentLayout.LayoutString, childLayout.LayoutString);

            JanusLayoutReferenceCollection references = new JanusLayoutReferenceCollection();
            // Child references go in first, so where both layouts hold the same ReferenceId the
            // child's Instance is kept; each entry is a new JanusLayoutReference carrying the same
            // id and Instance.
            foreach (JanusLayoutReference reference in childLayout.LayoutReferences)
            {
                references.Add(new JanusLayoutReference(reference.ReferenceId, reference.Instance));
            }

            // Parent references are added only for ids the child lacks. Example: child {A}, parent
            // {A, B} gives {A from the child, B}.
            foreach (JanusLayoutReference reference in parentLayout.LayoutReferences)
            {
                if (!references.Contains(reference.ReferenceId))
                {
                    references.Add(new JanusLayoutReference(reference.ReferenceId, reference.Instance));
                }
            }

            // Cleared only now, after both source lists were read, so passing an input as
            // mergedLayout still works.
            mergedLayout.LayoutReferences.Clear();
            foreach (JanusLayoutReference reference in references)
            {
                mergedLayout.LayoutReferences.Add(reference);
            }
        }

        /// <summary>
        /// True for null and for a zero-length string; whitespace counts as content.
        /// </summary>
        private bool IsEmpty(string value)
        {
            if (value == null || value.Length == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// layoutString1 is the parent and layoutString2 the child. An empty side returns the other
        /// string unchanged, so two empty inputs return the child's value, which may be null.
        /// </summary>
        private string MergeLayouts(string layoutString1, string layoutString2)
        {
            if (IsEmpty(layoutString1))
            {
                return layoutString2;
            }
            else if (IsEmpty(layoutString2))
            {
                return layoutString1;
            }

            XmlDocument doc1 = new XmlDocument();
            // A null resolver keeps LoadXml from fetching external DTDs or entities named in the
            // layout text.
            doc1.XmlResolver = null;
            doc1.LoadXml(layoutString1);

            XmlDocument doc2 = new XmlDocument();
            doc2.XmlResolver = null;
            doc2.LoadXml(layoutString2);

            XmlNode node = MergeLayouts(doc1, doc2);

            // The merged root is never appended to a document, and its OuterXml serializes it with
            // all merged descendants and no XML declaration.
            string xml = node.OuterXml;

            return xml;
        }

        /// <summary>
        /// Picks the algorithm from the child document: a root with
        /// DeleteIfExistsInParentChildStopEnumeration exactly "True", as CreateIncrementalLayout
        /// writes, selects MergeXmlNodesEx, and anything else uses MergeXmlNodes. Root names are
        /// compared case-sensitively, and a mismatch throws before any merging.
        /// </summary>
        internal XmlNode MergeLayouts(XmlDocument layout1, XmlDocument layout2)
        {
            if (layout1.DocumentElement.Name != layout2.DocumentElement.Name)
            {
                throw new InvalidOperationException("The two layouts you are trying to merge do have different root nodes." +
                                                    "The layouts can't be merged.");
            }

            XmlNode mergedNode = null;
            if (GetLayoutVersion(layout2) == 2)
            {
                // With ownerDoc null the top call clones the parent root, so the result keeps the
                // parent root's attributes and belongs to the parent document.
                mergedNode = MergeXmlNodesEx(layout1.DocumentElement, layout2.DocumentElement, null, false, false);
            }
            else
            {
                mergedNode = MergeXmlNodes(layout1.DocumentElement, layout2.DocumentElement, null, false, false);
            }
            return mergedNode;
        }

        /// <summary>
        /// Makes a shallow copy of one node (attributes, no children), then appends the node1
        /// children with no partner in node2, then node2's children in their own order. Unpaired
        /// ones are copied deep, and paired ones are merged recursively with node2's attributes.
        /// </summary>
        private XmlNode MergeXmlNodes(XmlNode node1, XmlNode node2, XmlDocument ownerDoc, bool checkValueOnly, bool preferSecondNodeValues)
        {
            XmlNode mergedNode = null;

            // Inside recursion ownerDoc is the result's document, so the copy is imported into it;
            // at the top level a clone already belongs to the right document.
            if (ownerDoc != null)
            {
                if (preferSecondNodeValues)
                {
                    mergedNode = ownerDoc.ImportNode(node2, false);
                }
                else
                {
                    mergedNode = ownerDoc.ImportNode(node1, false);
                }
            }
            else if (preferSecondNodeValues)
            {
                mergedNode = node2.CloneNode(false);
            }
            else
            {
                mergedNode = node1.CloneNode(false);
            }

            if (!checkValueOnly)
            {
                foreach (XmlNode node in node1.ChildNodes)
                {
                    // Text and other nodes without attributes yield a null key, so pairing falls
                    // back to the node name, such as #text.
                    string key = GetValue(node, "Key");
                    XmlNode imatchingChild = GetChildNode(node2, node.Name, key);
                    if (imatchingChild == null)
                    {
                        // Parent-only children are kept whole, ahead of anything taken from node2.
                        mergedNode.AppendChild(mergedNode.OwnerDocument.ImportNode(node, true));
                    }
                }
            }

            foreach (XmlNode node in node2.ChildNodes)
            {
                string key = GetValue(node, "Key");

                XmlNode matchingChild = GetChildNode(node1, node.Name, key);
                // An unpaired node2 child is copied whole. A paired one is merged unless it
                // carries DeleteIfExistsInParent exactly "True"; then nothing is appended, and
                // since the first loop skipped its partner, the node drops out of the result.
                if (matchingChild == null)
                {
                    XmlNode newNode = mergedNode.OwnerDocument.ImportNode(node, true);
                    mergedNode.AppendChild(newNode);
                }
                else if (GetValue(node, "DeleteIfExistsInParent") != "True")
                {
                    // preferSecondNodeValues true makes the merged child take node2's attributes,
                    // while node1-only grandchildren still survive.
                    XmlNode childNode = MergeXmlNodes(matchingChild, node, mergedNode.OwnerDocument, false, true);
                    mergedNode.AppendChild(childNode);
                }
            }

            return mergedNode;
        }

        /// <summary>
        /// True only when the root element has DeleteIfExistsInParent exactly "True", the marker
        /// the XmlDocument overload of CreateIncrementalLayout puts on its result. An empty string
        /// gives false; a null string throws on Length, and malformed XML throws from LoadXml.
        /// </summary>
        public static bool IsIncrementalLayout(string layoutString)
        {
            if (layoutString.Length == 0)
            {
                return false;
            }

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(layoutString);

            string deleteNodeAttribute = GetValue(doc.DocumentElement, "DeleteIfExistsInParent");

            return deleteNodeAttribute == "True";
        }

        /// <summary>
        /// Version 2 needs the root's DeleteIfExistsInParentChildStopEnumeration to be exactly
        /// "True"; any other value, a missing attribute or a null document gives 1, so "ANY", which
        /// GetKeyPrefix accepts on inner nodes, means version 1 here.
        /// </summary>
        private static int GetLayoutVersion(XmlDocument doc)
        {
            if (doc == null)
            {
                return 1;
            }

            string layoutVersion = GetValue(doc.DocumentElement, "DeleteIfExistsInParentChildStopEnumeration");
            if (layoutVersion == "True")
            {
                return 2;
            }
            return 1;
        }

        /// <summary>
        /// Writes into newLayout the child's difference from the parent. Only child references that
        /// are new or differ from the parent's entry with the same id are kept, and parent-only
        /// references are not carried over.
        /// </summary>
        public void CreateIncrementalLayout(IJanusLayout newLayout, IJanusLayout parentLayout, IJanusLayout childLayout)
        {
            newLayout.LayoutString = CreateIncrementalLayout(parentLayout.LayoutString, childLayout.LayoutString);

            JanusLayoutReferenceCollection references = new JanusLayoutReferenceCollection();
            foreach (JanusLayoutReference reference in childLayout.LayoutReferences)
            {
                references.Add(new JanusLayoutReference(reference.ReferenceId, reference.Instance));
            }

            foreach (JanusLayoutReference reference in parentLayout.LayoutReferences)
            {
                if (references.Contains(reference.ReferenceId))
                {
                    // Two references count as equal when JanusLayoutWriter serializes them to the
                    // same string under the same value name. Equal ones are dropped, since
                    // MergeLayouts adds back any parent id the child lacks.
                    JanusLayoutWriter writer = new JanusLayoutWriter();
                    writer.AddValue("LayoutReference", reference);
                    string referenceXml = writer.ToString();

                    writer = new JanusLayoutWriter();
                    writer.AddValue("LayoutReference", references[reference.ReferenceId]);
                    string newReferenceXml = writer.ToString();

                    // Example: parent {A, B} and child {A unchanged, B changed, C} leave {B, C}.
                    if (referenceXml == newReferenceXml)
                    {
                        references.Remove(reference.ReferenceId);
                    }
                }
            }

            // Filled only after the parent and child lists were fully read, as in MergeLayouts.
            newLayout.LayoutReferences.Clear();
            foreach (JanusLayoutReference reference in references)
            {
                newLayout.LayoutReferences.Add(reference);
            }
        }

        /// <summary>
        /// layoutString1 is the parent. With no parent, the whole child is the difference and is
        /// returned as is; a null argument throws on Length.
        /// </summary>
        private string CreateIncrementalLayout(string layoutString1, string layoutString2)
        {
            if (layoutString1.Length == 0)
            {
                return layoutString2;
            }

            XmlDocument doc1 = new XmlDocument();
            doc1.XmlResolver = null;
            doc1.LoadXml(layoutString1);

            XmlNode node = null;

            // An empty child yields only the parent's root with its attributes and no children,
            // and without the incremental markers the XmlDocument overload adds.
            if (layoutString2.Length == 0)
            {
                node = doc1.DocumentElement.CloneNode(false);
            }
            else
            {
                XmlDocument doc2 = new XmlDocument();
                doc2.XmlResolver = null;
                doc2.LoadXml(layoutString2);

                node = CreateIncrementalLayout(doc1, doc2);
            }

            string xml = node.OuterXml;

            return xml;
        }

        /// <summary>
        /// Diffs the roots, then stamps the result's root with DeleteIfExistsInParent="True" and
        /// DeleteIfExistsInParentChildStopEnumeration="True", which make IsIncrementalLayout true
        /// and GetLayoutVersion return 2. Identical roots give just a shallow copy of the parent
        /// root.
        /// </summary>
        private XmlNode CreateIncrementalLayout(XmlDocument layout1, XmlDocument layout2)
        {
            if (layout1.DocumentElement.Name != layout2.DocumentElement.Name)
            {
                throw new InvalidOperationException("The two layouts you are trying to merge do have different root nodes. " +
                                                    "The layouts can't be merged.");
            }

            XmlNode mergedNode = null;
            // DiffXmlNodesEx returns null only for roots that serialize identically, which this
            // test has just ruled out, so mergedNode is never null below.
            if (!MatchNodes(layout1.DocumentElement, layout2.DocumentElement))
            {
                mergedNode = DiffXmlNodesEx(layout1.DocumentElement, layout2.DocumentElement, null, false);
            }
            else
            {
                mergedNode = layout1.DocumentElement.CloneNode(false);
            }
            // XmlAttributeCollection.Append replaces an attribute of the same name, so a root that
            // already carried these markers ends with one copy of each.
            XmlAttribute deleteAttribute = mergedNode.OwnerDocument.CreateAttribute("DeleteIfExistsInParent");
            deleteAttribute.AppendChild(mergedNode.OwnerDocument.CreateTextNode("True"));
            mergedNode.Attributes.Append(deleteAttribute);

            XmlAttribute deleteChildAttribute =
                mergedNode.OwnerDocument.CreateAttribute("DeleteIfExistsInParentChildStopEnumeration");
            deleteChildAttribute.AppendChild(mergedNode.OwnerDocument.CreateTextNode("True"));
            mergedNode.Attributes.Append(deleteChildAttribute);

            return mergedNode;
        }

        private XmlNode DiffXmlNodes(XmlNode node1, XmlNode node2, XmlDocument ownerDoc, bool preferSecondNodeValues)
        {
            if (!MatchNodes(node1, node2))
            {
                XmlNode node = null;
                if (ownerDoc == null)
                {
                    node = node2.CloneNode(false);
                }
                else
                {
                    node = ownerDoc.ImportNode(node2, false);
                }

                if (GetValue(node1, "DeleteIfExistsInParentChildStopEnumeration") == "True")
                {
                    foreach (XmlNode node3 in node2.ChildNodes)
                    {
                        string key = GetValue(node3, "Key");
                        XmlNode matchingNode1 = GetChildNode(node1, node3.Name, key);
                        if (matchingNode1 == null)
                        {
                            XmlNode node4 = node.OwnerDocument.ImportNode(node3, true);
                            node.AppendChild(node4);
                        }
                        else if (matchingNode1.InnerXml != node3.InnerXml)
                        {
                            if (key != null)
                            {
                                XmlNode node5 = DiffXmlNodes(matchingNode1, node3, node.OwnerDocument, true);
                                if (node5 != null)
                                {
                                    node.AppendChild(node5);
                                }
                            }
                            else
                            {
                                XmlNode node6 = node.OwnerDocument.ImportNode(node3, false);
                                node.AppendChild(node6);
                            }
                        }
                        else if (key != null)
                        {
                            XmlNode node7 = node.OwnerDocument.ImportNode(node3, false);
                            node.AppendChild(node7);
                        }
                    }
                }
                else
                {
                    foreach (XmlNode node8 in node1.ChildNodes)
                    {
                        string key = GetValue(node8, "Key");

                        XmlNode matchingNode2 = GetChildNode(node2, node8.Name, key);

                        if (matchingNode2 != null)
                        {
                            XmlNode node9 = DiffXmlNodes(node8, matchingNode2, node.OwnerDocument, false);
                            if (node9 != null)
                            {
                                node.AppendChild(node9);
                            }
                        }
                        else if (key == null)
                        {
                            XmlNode node11 = node.OwnerDocument.CreateNode(XmlNodeType.Element, node8.Name, null);
                            XmlAttribute logicalDeleteAttribute = node.OwnerDocument.CreateAttribute("DeleteIfExistsInParent");
                            logicalDeleteAttribute.AppendChild(node.OwnerDocument.CreateTextNode("True"));
                            node11.Attributes.Append(logicalDeleteAttribute);
                            node.AppendChild(node11);
                        }
                    }

                    foreach (XmlNode node8 in node2.ChildNodes)
                    {
                        string key = GetValue(node8, "Key");
                        XmlNode childNode = GetChildNode(node1, node8.Name, key);
                        if (childNode == null)
                        {
                            XmlNode node12 = node.OwnerDocument.ImportNode(node8, true);
                            node.AppendChild(node12);
                        }
                    }
                }

                return node;
            }
            return null;
        }

        /// <summary>
        /// Tests presence only, whatever the value; DiffXmlNodesEx adds this attribute with no
        /// value to new collection items, and presence alone lets MergeXmlNodesEx keep them.
        /// </summary>
        private static bool HasLogicalDeleteAttribute(XmlNode node)
        {
            if (node == null || node.Attributes == null)
            {
                return false;
            }

            XmlNode deleteAttribute = node.Attributes.GetNamedItem("DeleteIfExistsInParent");
            if (deleteAttribute != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the attribute's text through its first child, or null when the node is null, has
        /// no attribute collection (text nodes, for example) or lacks the attribute. Attribute
        /// names must match exactly.
        /// </summary>
        private static string GetValue(XmlNode node, string attribute)
        {
            if (node == null || node.Attributes == null)
            {
                return null;
            }

            XmlNode keyAttribute = node.Attributes.GetNamedItem(attribute);
            if (keyAttribute != null)
            {
                return keyAttribute.FirstChild.Value;
            }

            return null;
        }

        /// <summary>
        /// Finds the first child that pairs with a node: by Key attribute when key is given,
        /// ignoring element names entirely, otherwise by element name, both compared
        /// case-insensitively under the invariant culture. Only the first hit counts, so several
        /// unkeyed children with the same name all pair with the first one.
        /// </summary>
        internal static XmlNode GetChildNode(XmlNode node, string name, string key)
        {
            if (node == null)
            {
                return null;
            }

            if (key == null)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (string.Compare(childNode.Name, name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        return childNode;
                    }
                }
            }
            else
            {
                // A child without a Key attribute never matches a keyed lookup.
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    string matchingKey = GetValue(childNode, "Key");
                    if (matchingKey != null && string.Compare(matchingKey, key, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        return childNode;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Nodes match only when their whole serialized XML, attributes and descendants included,
        /// is identical by ordinal comparison, so a different attribute order or whitespace counts
        /// as a change.
        /// </summary>
        private bool MatchNodes(XmlNode n1, XmlNode n2)
        {
            bool matches = string.Equals(n1.OuterXml, n2.OuterXml, StringComparison.Ordinal);
            return matches;
        }

        /// <summary>
        /// Returns null for identical nodes, otherwise a shallow copy of node2 (the child, so its
        /// attributes win) holding only what changed. A parent node marked
        /// DeleteIfExistsInParentChildStopEnumeration="True" is treated as a keyed collection whose
        /// full membership is recorded; any other is diffed element by element with deletion
        /// markers.
        /// </summary>
        private XmlNode DiffXmlNodesEx(XmlNode node1, XmlNode node2, XmlDocument ownerDoc, bool preferSecondNodeValues)
        {
            if (!MatchNodes(node1, node2))
            {
                XmlNode node = null;
                if (ownerDoc == null)
                {
                    node = node2.CloneNode(false);
                }
                else
                {
                    node = ownerDoc.ImportNode(node2, false);
                }

                // Collection branch: the output lists the child's items in child order, followed
                // by placeholders for removed keys.
                if (GetValue(node1, "DeleteIfExistsInParentChildStopEnumeration") == "True")
                {
                    foreach (XmlNode childNode in node2.ChildNodes)
                    {
                        string key = GetValue(childNode, "Key");
                        XmlNode matchingNode = GetChildNode(node1, childNode.Name, key);
                        // A child item absent from the parent is copied whole and tagged with an
                        // empty DeleteIfExistsInParent attribute, which is what makes the merge
                        // keep it.
                        if (matchingNode == null)
                        {
                            XmlNode newNode = node.OwnerDocument.ImportNode(childNode, true);
                            XmlAttribute addedAttribute = node.OwnerDocument.CreateAttribute("DeleteIfExistsInParent");
                            newNode.Attributes.Append(addedAttribute);
                            node.AppendChild(newNode);
                        }
                        else if (matchingNode.InnerXml != childNode.InnerXml)
                        {
                            // InnerXml leaves out the item's own attributes, so only content is
                            // compared. A changed keyed item is diffed recursively, and a changed
                            // unkeyed one is copied whole.
                            if (key != null)
                            {
                                XmlNode diffNode = DiffXmlNodesEx(matchingNode, childNode, node.OwnerDocument, true);
                                if (diffNode != null)
                                {
                                    node.AppendChild(diffNode);
                                }
                            }
                            else
                            {
                                XmlNode changedNode = node.OwnerDocument.ImportNode(childNode, true);
                                node.AppendChild(changedNode);
                            }
                        }
                        else if (key != null)
                        {
                            // Unchanged keyed items are still emitted in full so the child's
                            // complete item list and order reach the merge; unchanged unkeyed
                            // items are left out.
                            XmlNode keptNode = node.OwnerDocument.ImportNode(childNode, true);
                            node.AppendChild(keptNode);
                        }
                    }

                    // Parent items whose Key is gone from the child become placeholders
                    // DeletedNode0, DeletedNode1, … that carry DeleteIfExistsInParent="True" and
                    // the Key. Pairing still goes by Key while the numbered names stay distinct.
                    // Example: parent keys A, B, C and child keys A, C give one placeholder,
                    // DeletedNode0 with Key="B".
                    int deletedIndex = 0;
                    foreach (XmlNode childNode in node1.ChildNodes)
                    {
                        string key = GetValue(childNode, "Key");
                        XmlNode matchingNode = GetChildNode(node2, childNode.Name, key);
                        if (matchingNode == null && key != null)
                        {
                            XmlNode deletedNode = node.OwnerDocument.CreateNode(XmlNodeType.Element, "DeletedNode" + deletedIndex, null);
                            XmlAttribute attribute = node.OwnerDocument.CreateAttribute("DeleteIfExistsInParent");
                            attribute.AppendChild(node.OwnerDocument.CreateTextNode("True"));
                            deletedNode.Attributes.Append(attribute);
                            attribute = node.OwnerDocument.CreateAttribute("Key");
                            attribute.AppendChild(node.OwnerDocument.CreateTextNode(key));
                            deletedNode.Attributes.Append(attribute);
                            node.AppendChild(deletedNode);
                            deletedIndex++;
                        }
                    }
                }
                else
                {
                    // Element-wise branch: children present on both sides are diffed recursively
                    // and kept only if they differ. Keyed parent children that vanished get no
                    // marker here.
                    foreach (XmlNode childNode in node1.ChildNodes)
                    {
                        string key = GetValue(childNode, "Key");
                        XmlNode matchingNode = GetChildNode(node2, childNode.Name, key);
                        if (matchingNode != null)
                        {
                            XmlNode diffNode = DiffXmlNodesEx(childNode, matchingNode, node.OwnerDocument, false);
                            if (diffNode != null)
                            {
                                node.AppendChild(diffNode);
                            }
                        }
                        else if (childNode.NodeType != XmlNodeType.Text && key == null)
                        {
                            // An unkeyed, non-text parent child missing from the child becomes an
                            // empty element of the same name marked DeleteIfExistsInParent="True",
                            // which the merge reads as a deletion.
                            XmlNode deletedNode = node.OwnerDocument.CreateNode(XmlNodeType.Element, childNode.Name, null);
                            XmlAttribute logicalDeleteAttribute = node.OwnerDocument.CreateAttribute("DeleteIfExistsInParent");
                            logicalDeleteAttribute.AppendChild(node.OwnerDocument.CreateTextNode("True"));
                            deletedNode.Attributes.Append(logicalDeleteAttribute);
                            node.AppendChild(deletedNode);
                        }
                    }

                    // Children that exist only in the child layout are copied whole at the end.
                    foreach (XmlNode childNode in node2.ChildNodes)
                    {
                        string key = GetValue(childNode, "Key");
                        XmlNode matchingNode = GetChildNode(node1, childNode.Name, key);
                        if (matchingNode == null)
                        {
                            XmlNode newNode = node.OwnerDocument.ImportNode(childNode, true);
                            node.AppendChild(newNode);
                        }
                    }
                }

                return node;
            }
            return null;
        }

        /// <summary>
        /// Version-2 merge of node2 (child or incremental layout) onto node1 (parent). Normal mode
        /// keeps parent-only children, merges paired ones and adds child-only ones. checkValueOnly
        /// selects collection mode, used for a parent node marked
        /// DeleteIfExistsInParentChildStopEnumeration="True", where the child's item list and order
        /// lead. The copy of the node itself comes from node2 when preferSecondNodeValues is true.
        /// </summary>
        private XmlNode MergeXmlNodesEx(XmlNode node1, XmlNode node2, XmlDocument ownerDoc, bool checkValueOnly, bool preferSecondNodeValues)
        {
            XmlNode mergedNode = null;

            if (ownerDoc != null)
            {
                if (preferSecondNodeValues)
                {
                    mergedNode = ownerDoc.ImportNode(node2, false);
                }
                else
                {
                    mergedNode = ownerDoc.ImportNode(node1, false);
                }
            }
            else if (preferSecondNodeValues)
            {
                mergedNode = node2.CloneNode(false);
            }
            else
            {
                mergedNode = node1.CloneNode(false);
            }

            if (!checkValueOnly)
            {
                // First pass, in parent order: unpaired parent children are copied whole, and
                // paired ones are merged unless the partner is marked
                // DeleteIfExistsInParent="True", in which case the node is dropped.
                foreach (XmlNode node in node1.ChildNodes)
                {
                    string key = GetValue(node, "Key");
                    XmlNode matchingChild = GetChildNode(node2, node.Name, key);
                    if (matchingChild == null)
                    {
                        mergedNode.AppendChild(mergedNode.OwnerDocument.ImportNode(node, true));
                    }
                    else if (GetValue(matchingChild, "DeleteIfExistsInParent") != "True")
                    {
                        XmlNode childNode = null;
                        // A parent child flagged as a collection is merged in collection mode with
                        // the child's attributes; other non-text nodes are merged normally with
                        // the parent's attributes, and a text node is replaced by the child's
                        // text.
                        if (GetValue(node, "DeleteIfExistsInParentChildStopEnumeration") == "True")
                        {
                            childNode = MergeXmlNodesEx(node, matchingChild, mergedNode.OwnerDocument, true, true);
                        }
                        else if (node.NodeType != XmlNodeType.Text)
                        {
                            childNode = MergeXmlNodesEx(node, matchingChild, mergedNode.OwnerDocument, false, false);
                        }
                        else
                        {
                            childNode = mergedNode.OwnerDocument.ImportNode(matchingChild, true);
                        }
                        if (childNode != null)
                        {
                            mergedNode.AppendChild(childNode);
                        }
                    }
                }

                // Second pass over node2's non-text children: unpaired ones are appended, and
                // paired ones are merged again, this time taking node2's attributes.
                foreach (XmlNode node in node2.ChildNodes)
                {
                    if (node.NodeType != XmlNodeType.Text)
                    {
                        string key = GetValue(node, "Key");

                        XmlNode matchingChild = GetChildNode(node1, node.Name, key);
                        if (matchingChild == null)
                        {
                            XmlNode newNode = mergedNode.OwnerDocument.ImportNode(node, true);
                            mergedNode.AppendChild(newNode);
                        }
                        else if (GetValue(node, "DeleteIfExistsInParent") != "True")
                        {
                            XmlNode childNode = MergeXmlNodesEx(matchingChild, node, mergedNode.OwnerDocument, false, true);
                            // The new merge replaces the first child of mergedNode with the same
                            // Key or name, usually the one the first pass appended, so it keeps
                            // the parent's position; if none is found it is appended. Example:
                            // parent A, B and child B', C give A, merged B, C.
                            XmlNode existingNode = GetChildNode(mergedNode, node.Name, key);
                            if (existingNode == null)
                            {
                                mergedNode.AppendChild(childNode);
                            }
                            else
                            {
                                mergedNode.ReplaceChild(childNode, existingNode);
                            }
                        }
                    }
                }
            }
            else
            {
                // keyPrefix is non-null only when node2's
                // DeleteIfExistsInParentChildStopEnumeration equals "ANY" in any case and its
                // UniqueKeyPrefix is non-empty; item elements are then renamed prefix0, prefix1, …
                // in output order.
                string keyPrefix = GetKeyPrefix(node2);
                bool keyPrefixFound = keyPrefix != null;

                // keyIndex is shared by both loops below, so numbering runs on from child items
                // into parent-only items. Example: prefix Col, child items ColX (paired) and ColY
                // (new, tagged), and a parent-only Col7 give Col0, Col1, Col2.
                int keyIndex = 0;

                foreach (XmlNode node in node2.ChildNodes)
                {
                    if (node.NodeType != XmlNodeType.Text)
                    {
                        string key = GetValue(node, "Key");
                        XmlNode matchingChild = GetChildNode(node1, node.Name, key);
                        if (matchingChild == null)
                        {
                            // An unpaired child item survives only if it carries
                            // DeleteIfExistsInParent in any form, as DiffXmlNodesEx puts on items
                            // it found new; other unpaired child items are dropped.
                            if (HasLogicalDeleteAttribute(node))
                            {
                                XmlNode childNode = null;
                                if (keyPrefixFound)
                                {
                                    // Only names starting with the prefix, compared
                                    // case-insensitively, are renamed and use up an index; other
                                    // names are copied as they are.
                                    if (!node.Name.ToUpper().StartsWith(keyPrefix.ToUpper()))
                                    {
                                        childNode = mergedNode.OwnerDocument.ImportNode(node, true);
                                    }
                                    else
                                    {
                                        childNode = CreateNodeCopy(mergedNode.OwnerDocument, node, keyPrefix + keyIndex);
                                        keyIndex++;
                                    }
                                }
                                else
                                {
                                    childNode = mergedNode.OwnerDocument.ImportNode(node, true);
                                }

                                mergedNode.AppendChild(childNode);
                            }
                        }
                        else if (GetValue(node, "DeleteIfExistsInParent") != "True")
                        {
                            // A paired item not flagged for deletion is merged with the child's
                            // attributes and, with a prefix, renamed whatever its name. A flagged
                            // one, such as a DeletedNode placeholder, is dropped together with its
                            // parent partner.
                            XmlNode childNode = MergeXmlNodesEx(matchingChild, node, mergedNode.OwnerDocument, false, true);
                            if (keyPrefixFound)
                            {
                                mergedNode.AppendChild(CreateNodeCopy(mergedNode.OwnerDocument, childNode, keyPrefix + keyIndex));
                                keyIndex++;
                            }
                            else
                            {
                                mergedNode.AppendChild(childNode);
                            }
                        }
                    }
                }

                // Parent-only elements follow the child's items at the end; parent items paired
                // with anything in node2 were already merged or deleted above.
                foreach (XmlNode node in node1.ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        string key = GetValue(node, "Key");
                        XmlNode matchingChild = GetChildNode(node2, node.Name, key);
                        if (matchingChild == null)
                        {
                            if (keyPrefixFound)
                            {
                                XmlNode newNode = null;
                                if (!node.Name.ToUpper().StartsWith(keyPrefix.ToUpper()))
                                {
                                    newNode = mergedNode.OwnerDocument.ImportNode(node, true);
                                }
                                else
                                {
                                    newNode = CreateNodeCopy(mergedNode.OwnerDocument, node, keyPrefix + keyIndex);
                                    keyIndex++;
                                }
                                mergedNode.AppendChild(newNode);
                            }
                            else
                            {
                                mergedNode.AppendChild(mergedNode.OwnerDocument.ImportNode(node, true));
                            }
                        }
                    }
                }
            }

            return mergedNode;
        }

        /// <summary>
        /// Rebuilds an element under a new name in doc: each attribute is imported, and the
        /// children are recreated by assigning the source's InnerXml, which doc parses again.
        /// </summary>
        private static XmlNode CreateNodeCopy(XmlDocument doc, XmlNode node, string newNodeName)
        {
            XmlNode newNode = doc.CreateElement(newNodeName);

            if (node.Attributes != null)
            {
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    XmlAttribute newAttribute = (XmlAttribute)doc.ImportNode(attribute, true);

                    newNode.Attributes.Append(newAttribute);
                }
            }
            newNode.InnerXml = node.InnerXml;

            return newNode;
        }

        /// <summary>
        /// Returns UniqueKeyPrefix only for a node whose DeleteIfExistsInParentChildStopEnumeration
        /// equals "ANY" ignoring case; "True", other values, or a missing or empty prefix all give
        /// null.
        /// </summary>
        private string GetKeyPrefix(XmlNode node)
        {
            string isKeyCollection = GetValue(node, "DeleteIfExistsInParentChildStopEnumeration");
            if (isKeyCollection != null)
            {
                isKeyCollection = isKeyCollection.ToUpper();
                if (isKeyCollection == "ANY")
                {
                    string prefix = GetValue(node, "UniqueKeyPrefix");
                    if (string.IsNullOrEmpty(prefix))
                    {
                        return null;
                    }
                    else
                    {
                        return prefix;
                    }
                }
            }
            return null;
        }
    }
}
