using System;
using System.Globalization;
using System.Xml;
namespace Janus.Windows.Common.Layouts{
    /// <summary>
    /// This class implements the methods for creating incremental or merging to layouts/layout strings.
    /// </summary>
    public class JanusLayoutMerger
    {
        /// <summary>
        /// Merges two <see cref="JanusLayoutReferenceCollection"/> and sets the merged layout to <b>mergedLayout</b>.
        /// </summary>
        /// <param name="mergedLayout">Layout of the merged layout.</param>
        /// <param name="parentLayout">Layout of the parent layout.</param>
        /// <param name="childLayout">Layout of the child layout.</param>
        /// <remarks>
        /// Child layout references will override parent layout references.
        /// </remarks>
        public void MergeLayouts(IJanusLayout mergedLayout, IJanusLayout parentLayout, IJanusLayout childLayout)
        {
            //Merge the references with child having precedence.
            mergedLayout.LayoutString =  MergeLayoutStrings(parentLayout.LayoutString, childLayout.LayoutString);

            JanusLayoutReferenceCollection mergedRefCollection = new JanusLayoutReferenceCollection();
            foreach (JanusLayoutReference childLayoutReference in childLayout.LayoutReferences)
            {
                mergedRefCollection.Add(new JanusLayoutReference(childLayoutReference.ReferenceId, childLayoutReference.Instance));
            }

            foreach (JanusLayoutReference parentReference in parentLayout.LayoutReferences)
            {
                if (!mergedRefCollection.Contains(parentReference.ReferenceId))
                    mergedRefCollection.Add(new JanusLayoutReference(parentReference.ReferenceId, parentReference.Instance));
            }
            mergedLayout.LayoutReferences.Clear();

            foreach (JanusLayoutReference reference in mergedRefCollection)
            {
                mergedLayout.LayoutReferences.Add(reference);
            }
        }

        private bool IsNullOrEmpty(string s)
        {
            if(s == null || s.Length == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Merges two strings representing Janus Layout.
        /// </summary>
        /// <param name="parentLayoutString">Xml string representing the parent Janus layout</param>
        /// <param name="childLayoutString">Xml chils representing the child Janus layout, usually incremental.</param>
        /// <returns>An xml string representing the new merged Janus Layout</returns>
        /// <remarks>This method assumes that the child layoutString contains values that take
        /// precedence to the parent layoutString.
        /// </remarks>
        /// <exception cref="InvalidOperationException">If <paramref name="parentLayoutString"/> 
        /// and <paramref name="childLayoutString"/> do not reference layouts of the same type 
        /// throws <see cref="InvalidOperationException"/></exception>
        private string MergeLayoutStrings(string parentLayoutString, string childLayoutString)
        {
            if (IsNullOrEmpty(parentLayoutString))
                return childLayoutString;
            
            if (IsNullOrEmpty(childLayoutString))
                return parentLayoutString;

            XmlDocument parentDoc = new XmlDocument();
            parentDoc.XmlResolver = null;
            parentDoc.LoadXml(parentLayoutString);
            
            XmlDocument childDoc = new XmlDocument();
            childDoc.XmlResolver = null;
            childDoc.LoadXml(childLayoutString);

            XmlNode merged = MergeLayoutStrings(parentDoc, childDoc);
            string s = merged.OuterXml;

            return s;
        }

        /// <summary>
        /// Merges two <see cref="XmlDocument"/> and returns the merged document.
        /// </summary>
        /// <param name="parentDocument">The parent xml document</param>
        /// <param name="childDocument">The child xml document</param>
        /// <returns>An xml node representing the merged Janus Layout</returns>
        /// <remarks>This method assumes that the child layoutString contains values that take
        /// precedence to the parent layoutString.
        /// </remarks>
        /// <exception cref="InvalidOperationException">If <paramref name="parentDocument"/> 
        /// and <paramref name="childDocument"/> do not reference layouts of the same type 
        /// throws <see cref="InvalidOperationException"/></exception>
        internal XmlNode MergeLayoutStrings(XmlDocument parentDocument, XmlDocument childDocument)
        {
             if (parentDocument.DocumentElement.Name != childDocument.DocumentElement.Name)
                    throw new InvalidOperationException("Merge can not be done with different types of layouts");
                
            XmlNode merged = MergeLayoutStrings(parentDocument.DocumentElement,
                                 childDocument.DocumentElement, null, false, false);

            return merged;
        }

        /// <summary>
        /// Merges two <see cref="XmlNode"/> and returns the merged node.
        /// </summary>
        /// <param name="parentNode">The parent xml node</param>
        /// <param name="childNode">The child xml node</param>
        /// <param name="newDocument">The xml document to use when creating the new xml node (usually the owner document of the root node being created)</param>
        /// <param name="matchOnName">If <b>true</b> it tries to find matching node on the child layout 
        /// searching by name; if it is not found on child layout, just clones the parent node.</param>
        /// <param name="childAsMaster">If <b>true</b> when a matching node is found on childNode uses
        /// that node as the master and if nod found on childNode clones parent node.</param>
        private XmlNode MergeLayoutStrings(XmlNode parentNode, XmlNode childNode, XmlDocument newDocument, bool matchOnName, bool childAsMaster)
        {
            
            XmlNode merged = null;
            if (newDocument != null) 
            {
                if (childAsMaster)
                    merged = newDocument.ImportNode(childNode, false);
                else
                    merged = newDocument.ImportNode(parentNode, false);
            }
            else if (childAsMaster)
                merged = childNode.CloneNode(false);
            else
                merged = parentNode.CloneNode(false);

            //set all parent nodes that don't exist on child
            if (matchOnName == false)
            {
                foreach (XmlNode parentChild in parentNode.ChildNodes)
                {
                    String id = GetAttributeValue(parentChild, "ID");
                    XmlNode childChild = GetNodeByName(childNode, parentChild.Name, id);
                    if (childChild == null)
                        merged.AppendChild(merged.OwnerDocument.ImportNode(parentChild, true));
                }
            }

            //Finally, override all parent values that exist on child
            foreach (XmlNode childChild in childNode.ChildNodes)
            {
                String id = GetAttributeValue(childChild, "ID");
                XmlNode parentChild = GetNodeByName(parentNode, childChild.Name, id);
                if (parentChild == null)
                {
                    //new setting, doesn't exist
                    XmlNode tmpNewSetting = merged.OwnerDocument.ImportNode(childChild, true);
                    merged.AppendChild(tmpNewSetting);
                }
                else
                {
                    if (GetAttributeValue(childChild, "UseDefault") != "true")
                    {
                        //this setting is valid, merge it
                        XmlNode newSetting = MergeLayoutStrings(parentChild, childChild, merged.OwnerDocument, false, true);
                        merged.AppendChild(newSetting);
                    }
                    //else skip it (this node existed in a prior incremental layout and its been reset)


                }
            }
            return merged;
        }


        /// <summary>
        /// Returns if the string is an incremental layout or not.
        /// </summary>
        /// <param name="layoutString">Layout string to verify.</param>
        /// <returns>Whether the XML string is an incremental layout.</returns>
        public static bool IsIncrementalLayout(string layoutString)
        {
            if (layoutString.Length == 0)
                return false;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(layoutString);
            string identifiedIncremental = GetAttributeValue(xmlDoc.DocumentElement, "Incremental");
            return (identifiedIncremental == "true");
        }

        /// <summary>
        /// Creates an incremental layout from Parent and Child.
        /// </summary>
        /// <param name="newLayout">The output layout of the incremental.</param>
        /// <param name="parentLayout">The parent layout to base in.</param>
        /// <param name="childLayout">The incremental child layout.</param>
        /// <exception cref="InvalidOperationException">If <paramref name="parentLayout"/> 
        /// and <paramref name="childLayout"/> do not reference layouts of the same type 
        /// throws <see cref="InvalidOperationException"/></exception>
        public void CreateIncrementalLayout(IJanusLayout newLayout, IJanusLayout parentLayout, IJanusLayout childLayout)
        {
            newLayout.LayoutString = MakeIncrementalLayoutString(parentLayout.LayoutString, childLayout.LayoutString);

            JanusLayoutReferenceCollection mergedRefCollection = new JanusLayoutReferenceCollection();
            foreach (JanusLayoutReference reference in childLayout.LayoutReferences)
            {
                mergedRefCollection.Add(new JanusLayoutReference(reference.ReferenceId, reference.Instance));
            }

            //look for parent references with the same ID that didn't change
            //to remove those.
            foreach (JanusLayoutReference parentReference in parentLayout.LayoutReferences)
            {
                if (mergedRefCollection.Contains(parentReference.ReferenceId))
                {
                    JanusLayoutWriter janusWriter = new JanusLayoutWriter();
                    janusWriter.AddValue("LayoutReference", parentReference);
                    string parentResult = janusWriter.ToString();

                    janusWriter = new JanusLayoutWriter();
                    janusWriter.AddValue("LayoutReference", mergedRefCollection[parentReference.ReferenceId]);
                    string childResult = janusWriter.ToString();

                    if (parentResult == childResult)
                        mergedRefCollection.Remove(parentReference.ReferenceId);
                }
            }
            newLayout.LayoutReferences.Clear();
            foreach (JanusLayoutReference reference in mergedRefCollection)
            {
                newLayout.LayoutReferences.Add(reference);
            }


        }

        /// <summary>
        /// Generates an incremental layout (that is having a root node 'Incremental') from two layout strings.
        /// </summary>
        /// <returns>A new layout based on parentLayout for child layout</returns>
        private string MakeIncrementalLayoutString(string parentLayoutString, string childLayoutString)
        {
            if (parentLayoutString.Length == 0)
                return childLayoutString;

            XmlDocument parentDoc = new XmlDocument();
            parentDoc.XmlResolver = null;
            parentDoc.LoadXml(parentLayoutString);

            XmlNode incremental = null;
            if (childLayoutString.Length == 0)
                incremental = parentDoc.DocumentElement.CloneNode(false);
            else
            {
                XmlDocument childDoc = new XmlDocument();
                childDoc.XmlResolver = null;
                childDoc.LoadXml(childLayoutString);
                incremental = MakeIncrementalLayout(parentDoc, childDoc);
            }

            string s = incremental.OuterXml;

            return s;
        }

        /// <summary>
        /// Created an incremental layout (with an attribute Incremental='ture') from two layout strings.
        /// </summary>
        /// <exception cref="InvalidOperationException">If <paramref name="parentDocument"/> 
        /// and <paramref name="childDocument"/> do not reference layouts of the same type 
        /// throws <see cref="InvalidOperationException"/></exception>
        private XmlNode MakeIncrementalLayout(XmlDocument parentDocument, XmlDocument childDocument)
        {
            if (parentDocument.DocumentElement.Name != childDocument.DocumentElement.Name)
                throw new InvalidOperationException("Incremental layouts can not be done in two " +
                    "different types of layouts");

            XmlNode incremental = null;

            //if the layouts are exactly the same, just clone the current (each node will just clone itself)
            if (MatchLayouts(parentDocument.DocumentElement, childDocument.DocumentElement) == false)
                incremental = MakeIncrementalLayout(parentDocument.DocumentElement,
                                     childDocument.DocumentElement, null, false);
            else
                incremental = parentDocument.DocumentElement.CloneNode(false) as XmlNode;

            XmlAttribute incrementalAttribute = incremental.OwnerDocument.CreateAttribute("Incremental");
            incrementalAttribute.AppendChild(incremental.OwnerDocument.CreateTextNode("true"));
            incremental.Attributes.Append(incrementalAttribute);
            return incremental;
        }

        private XmlNode MakeIncrementalLayout(XmlNode parentNode, XmlNode childNode, XmlDocument newDocument, bool matchOnName)
        {
            if (MatchLayouts(parentNode, childNode) == false)
            {
                XmlNode incrementalChild = null;
                if (newDocument == null)
                    incrementalChild = childNode.CloneNode(false);
                else
                    incrementalChild = newDocument.ImportNode(childNode, false);

                //Cases: (we assume that the structure will be similar
                //1) Collections (like levels or groups): include all the Parent collection of nodes
                //  then compare the childs that don't match and include all the nodes that are not in the collection or that have changed.
                //2) Properties: Include only the nodes that have missing/incorrect values
                //3) Both: Include nodes that are missing (all the AppearancesCollection) or that have incorrect values

                bool isCollection = GetAttributeValue(parentNode, "Collection") == "true";

                if (isCollection)
                {
                    //loop in child nodes that don't match any of the parent
                    foreach (XmlNode child in childNode.ChildNodes)
                    {
                        String id = GetAttributeValue(child, "ID");
                        XmlNode parentChild = GetNodeByName(parentNode, child.Name, id);
                        if (parentChild == null)
                        {
                            XmlNode newChild = incrementalChild.OwnerDocument.ImportNode(child, true);
                            incrementalChild.AppendChild(newChild);
                        }
                        else
                        {
                            //only compare nodes that match.
                            if (parentChild.InnerXml != child.InnerXml)
                            {
                                //collections don't replicate values for duplicates since
                                //ID's are used.
                                if (id != null)
                                {
                                    XmlNode newChild = MakeIncrementalLayout(parentChild,
                                         child, incrementalChild.OwnerDocument, true);
                                    if (newChild != null)
                                        incrementalChild.AppendChild(newChild);
                                }
                                else
                                {
                                    XmlNode newChild = incrementalChild.OwnerDocument.ImportNode(child, true);
                                    incrementalChild.AppendChild(newChild);
                                }
                            }
                            else
                            {
                                if (id != null)
                                {
                                    XmlNode newChild = incrementalChild.OwnerDocument.ImportNode(child, false);
                                    incrementalChild.AppendChild(newChild);
                                }

                            }

                        }
                    }
                }
                else
                {
                    //properties are substances of an ObjectEu and thats why their ID is null. But ColumnSets that have an ID (like AppearancesCollection,
                    //FilterAppereancesCollection, etc) could have an ID. At the moment we just check the ID of the Node and provided no set it's null.
                    //If we check the 'Collection' Property of the ColumnsSet XML Node then we will know if it has an ID or a Name.

                    foreach (XmlNode parent in parentNode.ChildNodes)
                    {
                        String id = GetAttributeValue(parent, "ID");
                        XmlNode child = GetNodeByName(childNode, parent.Name, id);

                        if (child != null)
                        {
                            XmlNode newChild = MakeIncrementalLayout(parent, child, incrementalChild.OwnerDocument, false);
                            if (newChild != null)
                                incrementalChild.AppendChild(newChild);
                        }
                        else
                        {
                            if (id == null)
                            {
                                //It's a null id, so it's a property that exists in the Janusgrid master but not in this child. It's a reset
                                XmlNode newChild = incrementalChild.OwnerDocument.CreateNode(XmlNodeType.Element, parent.Name, null);
                                XmlAttribute newAttr = incrementalChild.OwnerDocument.CreateAttribute("UseDefault");
                                newAttr.AppendChild(incrementalChild.OwnerDocument.CreateTextNode("true"));
                                newChild.Attributes.Append(newAttr);
                                incrementalChild.AppendChild(newChild);
                            }
                            //otherwise just skip it since it doesn't exist in this child.
                        }
                    }

                    //now check the new's that don't exist in the parent
                    foreach (XmlNode child in childNode.ChildNodes)
                    {
                        String id = GetAttributeValue(child, "ID");
                        XmlNode parentChild = GetNodeByName(parentNode, child.Name, id);
                        if (parentChild == null)
                        {
                            XmlNode newChild = incrementalChild.OwnerDocument.ImportNode(child, true);
                            incrementalChild.AppendChild(newChild);
                        }

                    }
                }

                return incrementalChild;
            }
            return null;
        }

        private static string GetAttributeValue(XmlNode node, string name)
        {
            if (node == null)
                return null;

            if (node.Attributes == null)
                return null;

            XmlNode xmlNode = node.Attributes.GetNamedItem(name);
            if (xmlNode != null)
                return xmlNode.FirstChild.Value;
            return null;
        }

        internal static XmlNode GetNodeByName(XmlNode parentNode, string nodeName, string id)
        {
            if (parentNode == null)
                return null;

            if (id == null)
            {
                foreach (XmlNode child in parentNode.ChildNodes)
                {
                    if (String.Compare(child.Name, nodeName, true, CultureInfo.InvariantCulture) == 0)
                        return child;
                }
            }
            else
            {
                foreach (XmlNode child in parentNode.ChildNodes)
                {
                    String myID = GetAttributeValue(child, "ID");
                    if (myID != null && String.Compare(myID, id, true, CultureInfo.InvariantCulture) == 0)
                        return child;
                }
            }

            return null;
        }


        private bool MatchLayouts(XmlNode parentNode, XmlNode childNode)
        {
            bool matches = (String.CompareOrdinal(parentNode.OuterXml, childNode.OuterXml) == 0);
            return matches;
        }

    }
}
