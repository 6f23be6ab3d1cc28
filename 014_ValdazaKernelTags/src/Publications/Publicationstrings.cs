/*
 * Collects the node names, attribute names and content kind names used by the publication tags as
 * static readonly strings. Node names start with the valdaza-publication: prefix, which
 * PublicationsTagsPackage also joins with element names when it registers aliases.
 */
using System;

namespace Valdaza.Kernel.Tags.Publications
{
    /// <summary>
    /// Sealed and holding only static fields, the class acts purely as a container for names.
    /// </summary>
    public sealed class Publicationstrings
    {
        /// <summary>
        /// Joined with names such as frame or heading to form aliases such as
        /// valdaza-publication:frame.
        /// </summary>
        public static readonly String PUBLICATION_RESOURCE_PREFIX = "valdaza-publication:";
        public static readonly String RESOURCE_TYPE_PUBLICATION = "publication";
        public static readonly String GROUP_NODE = "valdaza-publication:group";
        public static readonly String PUBLICATION_NODE = "valdaza-publication:paper";
        public static readonly String HEADINGS_NODE = "valdaza-publication:headings";
        public static readonly String FRAME_NODE = "valdaza-publication:group";

        public static readonly String ATTR_ID = "id";
        public static readonly String ATTR_NAME = "name";
        public static readonly String ATTR_DESCRIPTION = "description";
        public static readonly String ATTR_MESSAGE = "message";
        public static readonly String ATTR_COMMANDGROUP = "commandgroup";


        public static readonly String ATTR_STATICLAYOUT = "staticlayout";

        public static readonly String ATTR_CONTENTTYPE = "contenttype";

        /// <summary>
        /// Position attributes come in pairs of a long and a short spelling: left and x, top and y,
        /// zindex and z.
        /// </summary>
        public static readonly String ATTR_LEFT = "left";
        public static readonly String ATTR_X = "x";
        public static readonly String ATTR_TOP = "top";
        public static readonly String ATTR_Y = "y";
        public static readonly String ATTR_ZINDEX = "zindex";
        public static readonly String ATTR_Z = "z";
        public static readonly String ATTR_WIDTH = "width";
        public static readonly String ATTR_HEIGHT = "height";
        public static readonly String ATTR_BORDERSIZE = "bordersize";
        public static readonly String ATTR_BORDERCOLOR = "bordercolor";
        public static readonly String ATTR_TITLEBAR = "titlebar";
        public static readonly String ATTR_TITLEBARCOLOR = "titlebarcolor";
        public static readonly String ATTR_BACKGROUNDCOLOR = "backgroundcolor";

        /// <summary>
        /// Holds a different string from ATTR_CONTENTTYPE, contentType rather than contenttype, so
        /// the two are not interchangeable wherever names are compared exactly.
        /// </summary>
        public static readonly String ATTR_CONTENT_TYPE = "contentType";
        public static readonly String ATTR_RESOURCE = "resource";

        /// <summary>
        /// The two content kind names, html and valdaza.
        /// </summary>
        public static readonly String CONTENT_HTML = "html";
        public static readonly String CONTENT_VALDAZA = "valdaza";

    }
}
