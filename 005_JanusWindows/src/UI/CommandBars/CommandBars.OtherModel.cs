// Four explicit members of UICommandBarsLayout (CommandBars.cs) as the first commit holds them: they implement
// SetDataBinding, Clone, DataSource and DataMember of an IJanusLayout that no part defines (the Common layout
// contract has none of them), so nothing can call them. The project leaves this file out of the build.
using System;
using Janus.Windows.Common;

namespace Janus.Windows.UI.CommandBars {
    public partial class UICommandBarsLayout {
        void IJanusLayout.SetDataBinding(object datasource, string datamember) {
            throw new NotSupportedException();
        }

        IJanusLayout IJanusLayout.Clone() {
            return (IJanusLayout)this.Clone();
        }

        object IJanusLayout.DataSource {
            get {
                return null;
            }
            set {
                throw new NotSupportedException();
            }
        }

        string IJanusLayout.DataMember {
            get {
                return global::b.a("");
            }
            set {
                throw new NotSupportedException();
            }
        }
    }
}
