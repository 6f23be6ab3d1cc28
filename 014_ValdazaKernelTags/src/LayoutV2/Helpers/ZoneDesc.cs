/*
 * Describes a named zone of a layout: actions recorded as flags, a position given either as six
 * coordinate strings or as one position string, string parameters, and whether any delimiter
 * refers to the zone. DelimiterDescriptor sets HasKnowDelim when it is created for the zone.
 * Baselayout reads that flag when freezing, to give undelimited zones a default delimiter.
 */
using System;

using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Collections;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Globalization;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;

namespace Valdaza.Kernel.Tags.LayoutV2.Helpers
{
    public class ZoneDesc
    {
        private String _zoneName;
        private UbiHashtable _parameters;
        private UbiHashtable _action;
        private String _x;
        private String _y;
        private String _z;
        private String _w;
        private String _h;
        private String _mode;
        private String _pos;
        private bool _hasKnowDelim = false;

        /// <summary>
        /// Adding the same action again only overwrites the same flag.
        /// </summary>
        public void AddAction(String actionName)
        {
            this._action[actionName] = UbiBoolean.True;
        }

        /// <summary>
        /// The two AddPosition forms write separate fields, so calling one leaves what the other
        /// stored untouched.
        /// </summary>
        public void AddPosition(String x, String y, String z, String w, String h, String mode)
        {
            this._x = x;
            this._y = y;
            this._z = z;
            this._h = h;
            this._w = w;
            this._mode = mode;
        }

        public void AddPosition(String pos)
        {
            this._pos = pos;
        }

        public string X { get { return this._x; } }
        public string Y { get { return this._y; } }
        public string Z { get { return this._z; } }
        public string W { get { return this._w; } }
        public string H { get { return this._h; } }
        public string Mode { get { return this._mode; } }
        public string Pos { get { return this._pos; } }

        /// <summary>
        /// Returns UbiBoolean.True for an added action; other names get whatever the table yields
        /// for a missing key.
        /// </summary>
        public Object GetZoneAction(String actionName)
        {
            return this._action[actionName];
        }

        public ZoneDesc(String zoneName)
        {
            this._zoneName = zoneName;
            this._parameters = new UbiHashtable();
            this._action = new UbiHashtable();
        }

        public String ZoneName
        {
            get { return this._zoneName; }
        }

        /// <summary>
        /// Parameter reads and writes lock the table's SyncRoot, while actions and positions are
        /// set without a lock.
        /// </summary>
        public void AddParameter(String paramName, String paramValue)
        {
            lock (this._parameters.SyncRoot)
            {
                this._parameters[paramName] = paramValue;
            }
        }
        public String GetParameters(String paramName)
        {
            String result;
            lock (this._parameters.SyncRoot)
            {
                result = (String)this._parameters[paramName];
            }
            return result;
        }

        public bool HasKnowDelim { get { return this._hasKnowDelim; } set { this._hasKnowDelim = value; } }
    }
}
