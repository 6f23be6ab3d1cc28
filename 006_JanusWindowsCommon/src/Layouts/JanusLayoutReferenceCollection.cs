using System;
using System.Collections;
using System.Globalization;
namespace Janus.Windows.Common.Layouts{
    /// <summary>
    /// Represents a set of <see cref="JanusLayoutReference"/> objects.
    /// </summary>
    public class JanusLayoutReferenceCollection : CollectionBase, IJanusXmlLayoutsSupport
    {

        string IJanusXmlLayoutsSupport.Identifier { get { return null; } }

        bool IJanusXmlLayoutsSupport.IsCollection { get { return true; } }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            int index = 0;
            PropertyValue prop = reader["Reference" + index];
            while (prop != null)
            {
                JanusLayoutReference reference = new JanusLayoutReference();
                prop.DeserializeObject(reference);
                InnerList.Add(reference);
                index++;
                prop = reader["Reference" + index];
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            int index = 0;
            foreach (JanusLayoutReference reference in this)
            {
                writer.AddValue("Reference" + index, reference);
                index++;
            }
        }

        /// <summary>
        /// Adds a new reference to an instance. An unique reference Id will be generated.
        /// </summary>
        /// <param name="instance">The value referenced</param>
        /// <returns>The <see cref="JanusLayoutReference"/> added.</returns>
        public JanusLayoutReference Add(object instance)
        {
            return Add(GenerateReferenceId(), instance);
        }

        /// <summary>
        /// Adds a new reference to an instance
        /// </summary>
        /// <param name="referenceId">The reference id</param>
        /// <param name="instance">The value referenced</param>
        /// <returns>The <see cref="JanusLayoutReference"/> added.</returns>
        public JanusLayoutReference Add(String referenceId, object instance)
        {
            JanusLayoutReference r = new JanusLayoutReference(referenceId, instance);
            Add(r);
            return r;
        }

        /// <summary>
        /// Adds a new reference to the collection
        /// </summary>
        /// <param name="reference">The reference to add</param>
        public void Add(JanusLayoutReference reference)
        {
            InnerList.Add(reference);
        }

        /// <summary>
        /// Adds a new set of references
        /// </summary>
        /// <param name="references">The references to add</param>
        public void AddRange(JanusLayoutReference[] references)
        {
            foreach (JanusLayoutReference r in references)
                InnerList.Add(r);
        }

        /// <summary>
        /// Access a reference by index
        /// </summary>
        public JanusLayoutReference this[int index]
        {
            get { return (JanusLayoutReference)InnerList[index]; }
        }

        /// <summary>
        /// Access a reference by its Id
        /// </summary>
        public JanusLayoutReference this[string referenceId]
        {
            get
            {
                foreach (JanusLayoutReference reference in this)
                    if (String.Compare(reference.ReferenceId, referenceId,
                        true, CultureInfo.InvariantCulture) == 0)
                        return reference;
                return null;
            }
        }

        /// <summary>
        /// Returns if the collection contains a set of references.
        /// </summary>
        /// <param name="referenceId">The reference id</param>
        /// <returns>Whether the reference is contained in the collection.</returns>
        public bool Contains(string referenceId)
        {
            return this[referenceId] != null;
        }

        /// <summary>
        /// Returns if the collection contains a set of references.
        /// </summary>
        /// <param name="reference">The reference to look for.</param>
        /// <returns>Whether the reference is contained in the collection.</returns>
        public bool Contains(JanusLayoutReference reference)
        {
            return List.Contains(reference);
        }

        /// <summary>
        /// Identifies the index of a specific reference
        /// </summary>
        public int IndexOf(JanusLayoutReference reference)
        {
            return List.IndexOf(reference);
        }

        string GenerateReferenceId()
        {
            int i = 1;
            string refName = "#reference" + i + "#";
            while (Contains(refName))
            {
                i++;
                refName = "#reference" + i + "#";
            }
            return refName;
        }

        /// <summary>
        /// Removes a reference by its Id. No exception will be thrown if the specified reference id doesn't exist.
        /// </summary>
        /// <param name="referenceId">The reference id to remove.</param>
        public void Remove(string referenceId)
        {
            JanusLayoutReference reference = this[referenceId];
            if (reference != null)
                List.Remove(reference);
        }

        /// <summary>
        /// Copies the collection to an array
        /// </summary>
        /// <param name="array">The array to copy the collection to.</param>
        /// <param name="index">The start index.</param>
        public void CopyTo(JanusLayoutReference[] array, int index)
        {
            ((ICollection)List).CopyTo(array, index);
        }
        public void Remove(JanusLayoutReference reference)
        {
            if (List.Contains(reference))
                List.Remove(reference);
        }


    }
}
