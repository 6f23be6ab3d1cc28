using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Xml;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Interface defining common methods for Janus Databound controls.
    /// </summary>
    public interface IJanusControl
    {
        /// <summary>
        /// Get control version.
        /// </summary>
        /// <returns>Version as string.</returns>
        string GetVersionString();
        /// <summary>
        /// Check features support.
        /// </summary>
        /// <param name="feature">ControlSupportedFeatures enum member.</param>
        /// <returns>True/False.</returns>
        bool Supports(ControlSupportedFeature feature);

        /// <summary>
        /// Gets the number of field owners in the control.
        /// </summary>
        /// <value>The field owners count.</value>
        int FieldOwnersCount { get; }

        /// <summary>
        /// Gets the field owner with specified index.
        /// </summary>
        /// <param name="index">Zero-based index.</param>
        /// <returns>The field owner.</returns>
        IJanusFieldOwner GetFieldOwner( int index );

        /// <summary>
        /// Loads the layout from Stream.
        /// </summary>
        /// <param name="stream"></param>
        void LoadLayout(Stream stream);
        /// <summary>
        /// Saves the layout to Stream.
        /// </summary>
        /// <param name="stream"></param>
        void SaveLayout(Stream stream);
        /// <summary>
        /// Save items to Stream.
        /// </summary>
        /// <param name="stream"></param>
        void SaveItems(Stream stream);
        /// <summary>
        /// Load items from Stream.
        /// </summary>
        /// <param name="stream"></param>
        void LoadItems(Stream stream);
        /// <summary>
        /// Load items from Stream.
        /// </summary>
        /// <param name="stream">Input stream.</param>
        /// <param name="overWriteFields">True if fields should be overriten.</param>
        void LoadItems(Stream stream, bool overWriteFields);

        /// <summary>
        /// Returns a list of layout names defined for the control.
        /// </summary>
        /// <returns></returns>
        IList Layouts{ get; }

        /// <summary>
        /// Returns the control's layout. You can create an <see cref="Janus.Windows.GridEX.GridEXLayout"/>, <see cref="Janus.Windows.Common.Layouts.JanusLayout"/> or other implementors of <code>IJanusLayout</code> interface.
        /// </summary>
        /// <returns></returns>
        IJanusLayout GetLayout();

        /// <summary>
        ///  Loads an layout to the control.
        /// </summary>
        /// <param name="layout"></param>
        void LoadJanusLayout(IJanusLayout layout);

        /// <summary>
        /// Format styles.
        /// </summary>
        IList FormatStyles{ get; }

        /// <summary>
        /// Returns the control.
        /// </summary>
        Control Control{ get; }

        /// <summary>
        /// Returns the default ImageList for the control.
        /// </summary>
        ImageList ImageList{ get; }
        /// <summary>
        /// Returns the LargeImageList for the control.
        /// </summary>
        ImageList LargeImageList{ get; }
        
		/// <summary>
		/// The watermark image.
		/// </summary>
		IJanusWatermarkImage WatermarkImage{ get; }
        
		/// <summary>
        /// DataMember.
        /// </summary>
        string DataMember { get; }

        /// <summary>
        /// Datasource.
        /// </summary>
        object DataSource { get; }

        /// <summary>
        /// Creates CLR objects for layout stream types "Image", "Icon" and  "Serializable". <b>This method is used by Janus Component Suite internally. You don't need to call this method in your application from your code</b>.
        /// </summary>
        /// <param name="type">The type of the object to create.</param>
        /// <returns>A newly created object of type <i>type</i>.</returns>
        object CreateObject(Type type);

        /// <summary>
        /// Deprecated. Use <code>IJanusLayout.LoadFromStream</code>.
        /// </summary>
        IJanusLayout CreateLayoutFromStream(Stream stream);

        /// <summary>
        /// Deprecated. Use <code>IJanusLayout.LoadFromXMLString</code>.
        /// </summary>
        IJanusLayout CreateLayoutFromXMLString(string xmlString);

        /// <summary>
        /// Deprecated. Use <code>IJanusLayout.LoadFromXMLReader</code>.
        /// </summary>
        IJanusLayout CreateLayoutFromXMLReader(XmlReader xmlReader);

        /// <summary>
        /// Gets the predefined format styles <see cref="Type"/>.
        /// </summary>
        /// <value>The  predefined format styles enum <see cref="Type"/>.</value>
        Type PredefinedFormatStyles { get;}

        bool CanHaveRootFieldOwner { get; }

        /// <summary>
        /// Gets or sets the root field owner.
        /// </summary>
        IJanusFieldOwner RootFieldOwner { get; set; }
    }
}
