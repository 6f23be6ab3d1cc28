/*
 * Holds a dictionary resource as a table of name-to-string entries built from its ValdazaEntry
 * child elements. CompileI rebuilds the table from the children each time and makes it read-only
 * outside design mode. UpdateElement goes the other way, replacing the children with new entries
 * made from the table. GetEntry and IsEntryFor read only that table, which is why the expression
 * and extender code compile a dictionary before reading it. The factory exposes the design-time
 * dictionary type and grid height, and the type decides whether the dictionary counts as a theme
 * object.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Ubiquis.Kernel.Core;
using Ubiquis.Desktop.Design;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Collections;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;

namespace Valdaza.Kernel.Tags.Dictionaries
{
    /// <summary>
    /// Summary description for ValdazaDictionary.
    /// </summary>
    public sealed class ValdazaDictionary : ValdazaResource
    {
        /// <summary>
        /// Maps entry name to string value. It is replaced by a new table on each CompileI.
        /// </summary>
        private UbiHashtable _entries;

        private void _init()
        {
            _entries = new UbiHashtable();
        }

        /// <summary>
        /// True only when the key is present with a non-null value. CompileI never stores null,
        /// because it turns null values into "".
        /// </summary>
        public bool IsEntryFor(string name)
        {
            return (GetEntry(name) != null);
        }

        public object GetEntry(string name)
        {
            return (_entries[name]);
        }

        /// <summary>
        /// Writes straight to the table without touching the children; UpdateElement copies table
        /// contents back into child elements.
        /// </summary>
        public void SetEntry(string name, string val)
        {
            _entries[name] = val;
        }

        public void RemoveEntry(string name)
        {
            _entries.Remove(name);
        }

        public override void CompileI(ProgCompileContext compileContext, bool ignoreChild)
        {
            base.CompileI(compileContext, ignoreChild);
            // Starts from a fresh table, since the previous one may have been made read-only by an
            // earlier compile.
            _entries = new UbiHashtable();
            lock (_entries.SyncRoot)
            {
                _entries.Clear();
                IEnumerator entryElementEnum = GetChildrenEnumerator();
                while (entryElementEnum.MoveNext())
                {
                    // Every child is cast to ValdazaEntry, so any other kind of child throws
                    // InvalidCastException here.
                    ValdazaEntry entryElement = (ValdazaEntry)entryElementEnum.Current;
                    string entryName = entryElement.Identifier;
                    // Read with a null evaluation context. When two children share an identifier,
                    // the later child's value overwrites the earlier one.
                    string entryValue = entryElement.GetValue(null);
                    object currValue = _entries[entryName];
                    if (entryValue == null)
                    {
                        entryValue = "";
                    }
                    _entries[entryName] = entryValue;
                }
                // Outside design mode the compiled table is frozen; in design mode it stays
                // writable for SetEntry and RemoveEntry.
                if (!UbiCore.IsDesignMode)
                {
                    _entries.SetReadOnly();
                }
            }
        }

        /// <summary>
        /// Clears the children with ResetChild and adds one new ValdazaEntry per table pair, taking
        /// Name from the key and Value from the value, in the table's enumeration order.
        /// </summary>
        public void UpdateElement()
        {
            ResetChild();
            lock (_entries.SyncRoot)
            {
                IDictionaryEnumerator enumerator = _entries.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    string entryName = (string)enumerator.Key;
                    // The cast relies on values being strings, which is what CompileI and SetEntry
                    // store.
                    string entryValue = (string)enumerator.Value;

                    ValdazaEntry entryElement = new ValdazaEntry(this);
                    entryElement.Name = entryName;
                    entryElement.Value = entryValue;
                    AddChildElement(entryElement);
                }
            }
        }

        [Category("DesignTime")]
        [TypeConverter(typeof(UbiNullEnumConverter))]
        [Browsable(false)]
        [ReadOnly(true)]
        public ValdazaDictionaryTypeEnum? DictionaryType
        {
            get { return _dictionaryType; }
            set { _dictionaryType = value; }
        }
        public ValdazaDictionaryTypeEnum? GetDictionaryType()
        {
            return _dictionaryType;
        }
        private ValdazaDictionaryTypeEnum? _dictionaryType = null;

        [ReadOnly(true)]
        [Category("DesignTime")]
        [Browsable(false)]
        public object DictionaryGridHeight
        {
            get { return _dictionaryGridHeight; }
            set { _dictionaryGridHeight = value; }
        }
        /// <summary>
        /// An unset height reads as 0; otherwise the boxed value is unboxed as an integer.
        /// </summary>
        public int GetDictionaryGridHeight()
        {
            if (_dictionaryGridHeight == null)
            {
                return (0);
            }
            return (UbiInteger.Unbox(_dictionaryGridHeight));
        }
        private object _dictionaryGridHeight;

        public override string SubResourceType
        {
            get { return (ValdazaResourceStrings.DICTIONARY_RESOURCE); }
        }

        public override string ResourceType
        {
            get { return (ValdazaResourceStrings.DICTIONARY_RESOURCE); }
        }

        [ReadOnly(true)]
        [Browsable(false)]
        public override bool IsResourceEditable
        {
            get
            {
                return (true);
            }
        }

        /// <summary>
        /// Only PARAMETERS dictionaries are theme objects, and not those whose Name contains
        /// "SiteImages". For example, a PARAMETERS dictionary named "SiteImagesHome" returns false
        /// and one named "Colors" returns true. A null type returns false.
        /// </summary>
        public override bool IsThemeObject()
        {
            if (_dictionaryType == ValdazaDictionaryTypeEnum.PARAMETERS)
            {
                if (this.Name != null && this.Name.IndexOf("SiteImages") >= 0)
                    return false;
                else
                    return true;
            }
            return false;
        }

        public override bool IsProductionOverloadable()
        {
            return true;
        }

        public static Factory FACTORY = new Factory("ValdazaDictionary", "dictionary", "valdaza-dictionary", typeof(ValdazaDictionary));

        public class Factory : ValdazaResource.Factory
        {
            public readonly UbiValdazaProperty DictionaryTypeProperty;
            public readonly UbiValdazaProperty DictionaryGridHeightProperty;
            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
                // Each property pairs two names with a domain: an enum domain for the dictionary
                // type and Int32 for the grid height.
                this.DictionaryTypeProperty = new UbiValdazaProperty(this, "dictionaryType", "designTimeDictionaryType", UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaDictionaryTypeEnum), true));
                this.DictionaryGridHeightProperty = new UbiValdazaProperty(this, "dictionaryGridHeight", "designTimeDictionaryGridHeight", UbiInteger.Int32Domain);
            }

            public override UbiSerializableObject CreateObject(object parent)
            {
                return (new ValdazaDictionary(parent));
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
        public ValdazaDictionary(object parent)
            : base(FACTORY, parent)
        {
            // Creates the table at construction, so _entries is not null before the first compile.
            _init();
        }

        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
        }
        /// <summary>
        /// Returns true if changes are recorded.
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
