<%@ Page Language="C#" AutoEventWireup="false" Inherits="Gallanex.Web.Toolkit.GallanexCustomTableTab" %>
<%@ Register Assembly="Janus.Web.GridEX" Namespace="Janus.Web.GridEX" TagPrefix="jwg" %>
<%@ Register Assembly="Janus.Web.UI" Namespace="Janus.Web.UI.CommandBars" TagPrefix="jwc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Custom table</title>
</head>
<body>
    <form id="Form1" runat="server">
        <asp:Label ID="lblError" runat="server" ForeColor="Red" Visible="false" />
        <input type="hidden" id="TableID" runat="server" />
        <jwc:UICommandManager ID="UICommandManager1" runat="server">
            <jwc:UICommandBar runat="server" Key="Records" CommandBarType="ToolBar">
                <Command Key="New" Text="New" />
            </jwc:UICommandBar>
        </jwc:UICommandManager>
        <asp:Button ID="btnNew" runat="server" Text="New" />
        <asp:Button ID="btnEdit" runat="server" Text="Edit" />
        <asp:Button ID="btnDelete" runat="server" Text="Delete" />
        <jwg:GridEX ID="GridEX1" runat="server" Width="100%" />
    </form>
</body>
</html>
