<%@ Page Language="C#" CodeFile="Editors.aspx.cs" Inherits="JanusWebSuite.GridEX.EditorsPage" %>
<%@ Register Assembly="Janus.Web.GridEX" Namespace="Janus.Web.GridEX.EditControls" TagPrefix="jed" %>
<%@ Register Assembly="Janus.Web.GridEX" Namespace="Janus.Web.GridEX.EditControls.CalendarCombo" TagPrefix="jcal" %>
<!DOCTYPE html>
<html>
<head runat="server">
	<title>GridEX edit controls</title>
</head>
<body>
	<form id="form1" runat="server">
		<h1>GridEX edit controls</h1>
		<p>Phone: <jed:MaskedEditBox ID="Phone" runat="server" Mask="000-0000" /></p>
		<p>Quantity: <jed:IntegerUpDown ID="Quantity" runat="server" Minimum="0" Maximum="99" Value="1" /></p>
		<p>Delivery: <jcal:CalendarCombo ID="Delivery" runat="server" DateFormat="Custom" CustomFormat="dd/MM/yyyy" /></p>
		<p>Product: <jed:ComboBox ID="Product" runat="server" /></p>
		<p>Colours: <jed:CheckedComboBox ID="Colours" runat="server" ValueMember="Code" DisplayMember="Name" /></p>
		<p>Shade: <jed:ComboBox ID="Shade" runat="server" ValueMember="Code" DisplayMember="Name" /></p>
		<p><asp:Button ID="Send" runat="server" Text="Send" /></p>
		<p><asp:Label ID="Posted" runat="server" EnableViewState="false" /></p>
	</form>
</body>
</html>
