using System;

namespace Janus.Windows.ButtonBar
{
    public class ButtonBarGroupConverter : System.ComponentModel.TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert the object to the specified type, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
        /// <param name="destinationType">A <see cref="T:System.Type"></see> that represents the type you want to convert to.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context,
            Type destinationType)
        {
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"></see>. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The <see cref="T:System.Object"></see> to convert.</param>
        /// <param name="destinationType">The <see cref="T:System.Type"></see> to convert the value parameter to.</param>
        /// <returns>
        /// An <see cref="T:System.Object"></see> that represents the converted value.
        /// </returns>
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,
            object value,
            Type destinationType)
        {
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                System.Reflection.ConstructorInfo ci = typeof(ButtonBarGroup).GetConstructor(new Type[0]);
                System.ComponentModel.Design.Serialization.InstanceDescriptor id = new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, new object[0], false);
                return id;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Collection of ButtonBarGroup.
    /// </summary>
    public partial class ButtonBarGroupCollection : System.Collections.CollectionBase, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport
    {
        ButtonBar buttonBar;
        #region IJanusXmlLayoutsSupport Members

        string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader info)
        {
            this.Clear();
            int index = 0;
            Janus.Windows.Common.Layouts.PropertyValue pair = info["Group" + index.ToString()];
            while (pair != null)
            {
                ButtonBarGroup gp = new ButtonBarGroup();
                this.InnerList.Add(gp);
                gp.Collection = this;
                gp.collectionIndex = index;
                index++;
                pair.DeserializeObject(gp);
                pair = info["Group" + index.ToString()];
                if (gp.Selected)
                    buttonBar.selectedGroup = gp;
            }
        }

        void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter info)
        {
            int index = 0;
            foreach (ButtonBarGroup gp in this)
            {
                info.AddValue("Group" + index.ToString(), gp);
                index++;
            }
        }

        string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return "Group";
            }
        }
        #endregion

        internal bool addRemoveContainer = true;

        internal ButtonBarGroupCollection(ButtonBar buttonBar)
        {
            if (buttonBar == null)
                throw new System.ArgumentNullException();
            this.buttonBar = buttonBar;
        }
        /// <summary>
        /// Indica si el grupo esta incluido en la coleccion.
        /// </summary>
        /// <param name="group">Grupo</param>
        public bool Contains(ButtonBarGroup group)
        {
            return this.InnerList.Contains(group);
        }

        internal ButtonBar getBar()
        {
            return buttonBar;
        }

        internal void setBar(ButtonBar newBar)
        {
            this.buttonBar = newBar;
            if (this.buttonBar != null)
            {
                this.onCollectionChanged();
                if (this.Count > 0)
                    this.buttonBar.SelectedGroup = this[0];
                else
                    this.buttonBar.SelectedGroup = null;
            }
        }

        /// <summary>
        /// Inserta un grupo en la posicion indicada
        /// </summary>
        /// <param name="index">Posicion en la cual se debe insertar el grupo</param>
        /// <param name="group">Grupo que se desea insertar</param>
        public void Insert(int index, ButtonBarGroup group)
        {
            if (group.Collection != null)
                throw new System.InvalidOperationException();

            for (int i = index; i < this.Count; i++)
                this[i].collectionIndex++;

            group.collectionIndex = index;
            this.InnerList.Insert(index, group);
            group.Collection = this;
            this.onCollectionChanged();
        }

        internal void onAddContainerGroup(ButtonBarGroup grp)
        {
            if (this.buttonBar != null)
                this.buttonBar.onGroupAddedToContainer(grp);
        }

        internal void onCollectionChanged()
        {
            if (this.buttonBar != null)
                this.buttonBar.BarLayout(true);
        }

        internal void onAdd()
        {
            if (this.buttonBar != null)
                this.buttonBar.onGroupAdded();
        }

        internal void onRemove()
        {
            if (this.buttonBar != null)
                this.buttonBar.onGroupRemoved();
        }

        public void AddRange(ButtonBarGroup[] groups)
        {
            for (int i = 0; i < groups.Length; i++)
            {
                ButtonBarGroup gp = groups[i];
                gp.collectionIndex = this.Count;
                gp.Collection = this;
                this.InnerList.Add(gp);
            }
            if (this.buttonBar.SelectedGroup == null && this.Count > 0)
                this.buttonBar.SelectedGroup = this[0];
            this.onCollectionChanged();
        }
        /// <summary>
        /// Agrega un grupo al control.
        /// </summary>
        /// <param name="group">Grupo</param>
        public void Add(ButtonBarGroup group)
        {
            if (group.Collection != null)
                throw new System.InvalidOperationException();

            group.collectionIndex = this.Count;
            group.Collection = this;
            this.InnerList.Add(group);
            if (this.buttonBar.SelectedGroup == null)
                this.buttonBar.SelectedGroup = group;
            this.onCollectionChanged();
        }
        /// <summary>
        /// Agrega un grupo al control.
        /// </summary>
        /// <param name="text">Texto del grupo</param>
        public void Add(string text)
        {
            ButtonBarGroup gp = new ButtonBarGroup(text);
            this.Add(gp);
        }
        /// <summary>
        /// Elimina el grupo de la lista.
        /// </summary>
        /// <param name="group">Grupo a eliminar</param>
        /// <remarks>
        /// Sólo se eliminra el grupo actual si esta incluido en la lista.
        /// </remarks>
        public void Remove(ButtonBarGroup group)
        {
            if (this.InnerList.Contains(group))
            {
                for (int i = group.collectionIndex + 1; i < this.Count; i++)
                    this[i].collectionIndex--;
                this.InnerList.Remove(group);
                if (this.addRemoveContainer)
                    group.Container = false;
                group.Collection = null;
                if (group.Selected && this.RaiseSelectedIndexChanged)
                    if (this.Count == 0)
                        this.buttonBar.SelectedGroup = null;
                    else
                        this.buttonBar.SelectedGroup = (ButtonBarGroup)InnerList[0];

                this.onCollectionChanged();
            }
        }
        /// <summary>
        /// Obtiene el grupo dada la posicion en la coleccion.
        /// </summary>
        /// <remarks>
        /// Este indexer no busca por valores, busca el grupo segun la posicion en que se encuentra en la colección.
        /// </remarks>
        public ButtonBarGroup this[int index]
        {
            get
            {
                return (ButtonBarGroup)InnerList[index];
            }
        }
        /// <summary>
        /// Obtiene el grupo dada su llave.
        /// </summary>
        public ButtonBarGroup this[string key]
        {
            get
            {
                foreach (ButtonBarGroup gp in this)
                {
                    if (string.Compare(gp.Key, key, true) == 0)
                        return gp;
                }
                throw new System.ArgumentOutOfRangeException();
            }
        }

        internal void moveGroup(int newIndex, ButtonBarGroup group)
        {
            if (!this.InnerList.Contains(group))
                throw new System.InvalidOperationException();

            int oldIndex = group.collectionIndex;
            ButtonBarGroup exchangeGroup = (ButtonBarGroup)InnerList[newIndex];
            this.InnerList.RemoveAt(newIndex);
            this.InnerList.Insert(newIndex, group);
            group.collectionIndex = newIndex;
            this.InnerList.RemoveAt(oldIndex);
            this.InnerList.Insert(oldIndex, exchangeGroup);
            exchangeGroup.collectionIndex = oldIndex;
            this.onCollectionChanged();
        }
        protected override void OnClear()
        {
            foreach (ButtonBarGroup gp in this)
            {
                if (this.addRemoveContainer)
                    gp.Container = false;
                gp.Collection = null;
            }
        }

        internal void refreshCollection()
        {
            this.addRemoveContainer = false;
            this.List.Clear();
            this.addRemoveContainer = true;
        }

        protected override void OnClearComplete()
        {
            this.buttonBar.SelectedGroup = null;
            this.onCollectionChanged();
        }
    }
}
