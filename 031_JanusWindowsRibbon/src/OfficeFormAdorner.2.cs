using System.Windows.Forms;
using Janus.Windows.Common;
using System.ComponentModel.Design;
namespace Janus.Windows.Ribbon
{
}
