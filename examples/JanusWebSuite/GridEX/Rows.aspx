<%@ Page Language="C#" CodeFile="Rows.aspx.cs" Inherits="JanusWebSuite.GridEX.RowsPage" ValidateRequest="false" %>
<%@ Register Assembly="Janus.Web.GridEX" Namespace="Janus.Web.GridEX" TagPrefix="jgx" %>
<!DOCTYPE html>
<html>
<head runat="server">
	<title>GridEX rows</title>
</head>
<body>
	<form id="form1" runat="server">
		<h1>GridEX rows</h1>
		<jgx:GridEX ID="Grid" runat="server" AllowDelete="True" AllowEdit="True" AllowAddNew="True" OnSelectionChanged="Grid_SelectionChanged" OnRecordsDeleted="Grid_RecordsDeleted" />
		<p><asp:Literal ID="Selected" runat="server" EnableViewState="false" /></p>
		<p><asp:Button ID="DeleteSelected" runat="server" Text="Delete the selected row" OnClick="DeleteSelected_Click" /></p>
		<p><asp:Literal ID="Deleted" runat="server" EnableViewState="false" /></p>
	</form>
</body>
</html>
