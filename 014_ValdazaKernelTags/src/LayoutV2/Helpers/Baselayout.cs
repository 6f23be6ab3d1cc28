/*
 * Holds the compiled structure of one layout: named parameters, zones created on first reference,
 * and delimiter descriptors filed under three indexes (every element, by element type, by element
 * name or id). Builders call AddParameters, AddDelimiter and AddZoneAction, then FreezeStructure,
 * which first gives each undelimited zone a default delimiter and then marks the collections
 * read-only. LayoutManager reads the three indexes to decide which zones open and close around
 * each rendered element.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Collections;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Globalization;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Tags.Render;

namespace Valdaza.Kernel.Tags.LayoutV2.Helpers
{
    public class Baselayout
    {
        

        /// <summary>
        /// Selects which index AddDelimiter files a descriptor under: by element name or id, by
        /// element type, or the list tested against every element.
        /// </summary>
        public const int TARGET_TYPE_ELM_NAME = 0;
        public const int TARGET_TYPE_ELM_TYPE = 1;
        public const int TARGET_TYPE_ELM_ALL = 2;

        /// <summary>
        /// Values for the int returned by LayoutManager.BeginElementRendering; RET_DEFAULT is what
        /// it returns when no layout is active.
        /// </summary>
        public static readonly int RET_DEFAULT = 0;
        public static readonly int RET_STOP_RENDER = 1;


        /// <summary>
        /// Bit flags tested with &amp; in LayoutManager, so one descriptor may combine them;
        /// ELEMENT opens a zone keyed by the element's name, while REGION_START and REGION_END open
        /// and close a zone keyed by its zone name.
        /// </summary>
        public const int DELIMITER_ELEMENT = 1;
        public const int DELIMITER_REGION_START = 2;
        public const int DELIMITER_REGION_END = 4;

        private string _type = null;
        private ValdazaLayoutDescription _layoutDescription = null;
        private UbiHashtable _parameters = new UbiHashtable();
        private UbiArrayList _elementsAll = new UbiArrayList();
        private UbiHashtable _elementsById = new UbiHashtable();
        private UbiHashtable _elementsByType = new UbiHashtable();
        private UbiHashtable _zones = new UbiHashtable();       
        private bool _forceBorder = false;
        private int _borderLevel = 0;


        public Baselayout(String type)
        {
            this._type = type;
        }

        public String LayoutType
        {
            get { return this._type; }
        }

        public ValdazaLayoutDescription LayoutDesc
        {
            set { this._layoutDescription = value; }
            get { return this._layoutDescription; }
        }

        public UbiArrayList ElementsAll
        {
            get { return this._elementsAll; }
        }

        public UbiArrayList GetElementsById(string id)
        {
            return (UbiArrayList)this._elementsById[id];
        }

        public UbiArrayList GetElementsByType(string type)
        {
            return (UbiArrayList)this._elementsByType[type];
        }

        public Object GetParameters(string name)
        {
            return this._parameters[name];
        }

        /// <summary>
        /// A missing parameter gives null without calling GetStringValue; otherwise the stored
        /// object is converted in the given evaluation context.
        /// </summary>
        public string GetStringParameters(string name, ProgEvalContext ctx)
        {
            Object obj = this._parameters[name];
            if (obj == null) return null;

            return ValdazaElement.GetStringValue(obj, ctx);
        }

        /// <summary>
        /// Lookup-or-create: the first reference to a zone name allocates and stores its ZoneDesc,
        /// so later delimiters and actions for that name share one instance.
        /// </summary>
        public ZoneDesc GetZoneDesc(string zoneName)
        {
            ZoneDesc zd = (ZoneDesc)this._zones[zoneName];
            if (zd == null)
            {
                zd = AllocZoneDesc(zoneName);
                this._zones[zoneName] = zd;
            }
            return zd;
        }

        /// <summary>
        /// Gives each zone that no delimiter has marked (HasKnowDelim false) an element delimiter
        /// with tag count 1 that targets elements named like the zone. The GetZoneDesc lookup
        /// inside AddDelimiter finds the existing zone, so _zones is not changed while it is being
        /// enumerated.
        /// </summary>
        private void    _resolveUnresolvedZone()
        {
            IEnumerator iterator = this._zones.Values.GetEnumerator();
            while (iterator.MoveNext())
            {
                ZoneDesc zd = (ZoneDesc)iterator.Current;
                if (zd.HasKnowDelim == false)
                {
                    this.AddDelimiter(DELIMITER_ELEMENT, TARGET_TYPE_ELM_NAME, zd.ZoneName, 1, zd.ZoneName);
                }

            }
        }

        public void FreezeStructure()
        {
            // Runs before the read-only marking because it adds entries to _elementsById.
            _resolveUnresolvedZone();
            IEnumerator iterator;
            this._parameters.SetReadOnly();
            this._elementsAll.SetReadOnly();
            this._elementsById.SetReadOnly();
            this._elementsByType.SetReadOnly();
            this._zones.SetReadOnly();
            // The per-key lists are separate objects and are marked one by one; _elementsAll holds
            // descriptors directly and needs no inner pass.
            iterator = this._elementsById.Values.GetEnumerator();
            while (iterator.MoveNext())
            {
                ((UbiArrayList)iterator.Current).SetReadOnly();
            }

            iterator = this._elementsByType.Values.GetEnumerator();
            while (iterator.MoveNext())
            {
                ((UbiArrayList)iterator.Current).SetReadOnly();
            }
        }


        public void AddParameters(String parameterName, Object attr)
        {
            this._parameters[parameterName] = attr;
        }

        /// <summary>
        /// The descriptor is created first, which marks its zone as delimited. tagRef is required
        /// for name and type targets, and any other tagType value still creates and returns the
        /// descriptor without filing it in an index.
        /// </summary>
        public DelimiterDescriptor AddDelimiter(int delimiterType, int tagType, String tagRef, int tagCount, String zoneName)
        {
            ZoneDesc zoneDesc = this.GetZoneDesc(zoneName);
            DelimiterDescriptor desc = new DelimiterDescriptor(delimiterType, tagCount, zoneDesc);
            if (tagType == TARGET_TYPE_ELM_TYPE)
            {
                if (tagRef == null) throw new UbiException(EngineLocalizedStringsBase.ERR_MISSING_ATTRIBUTE + LayoutStrings.ATTR_TAG_REF);
                UbiArrayList elms = (UbiArrayList)this._elementsByType[tagRef];
                if (elms == null)
                {
                    elms = new UbiArrayList();
                    this._elementsByType[tagRef] = elms;
                }
                elms.Add(desc);
            }
            else if (tagType == TARGET_TYPE_ELM_NAME)
            {
                if (tagRef == null) throw new UbiException(EngineLocalizedStringsBase.ERR_MISSING_ATTRIBUTE + LayoutStrings.ATTR_TAG_REF);
                UbiArrayList elms = (UbiArrayList)this._elementsById[tagRef];
                if (elms == null)
                {
                    elms = new UbiArrayList();
                    this._elementsById[tagRef] = elms;
                }
                elms.Add(desc);
            }
            else if (tagType == TARGET_TYPE_ELM_ALL)
            {
                UbiArrayList elms = this._elementsAll;
                elms.Add(desc);
            }
            return desc;
        }

        public void AddZoneAction(String zoneName, String action)
        {
            ZoneDesc zoneDesc = this.GetZoneDesc(zoneName);
            zoneDesc.AddAction(action);
        }


        internal static ZoneDesc AllocZoneDesc(string zoneName)
        {
            return new ZoneDesc(zoneName);
        }

        public bool ForceBorder
        {
            get { return this._forceBorder; }
            set { this._forceBorder = value; }
        }

        public int BorderLevel
        {
            get { return this._borderLevel; }
            set { this._borderLevel = value; }
        }

    }

}
