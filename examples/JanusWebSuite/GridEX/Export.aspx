<%@ Page Language="C#" CodeFile="Export.aspx.cs" Inherits="JanusWebSuite.GridEX.ExportPage" %>
<%@ Register Assembly="Janus.Web.GridEX" Namespace="Janus.Web.GridEX" TagPrefix="jgx" %>
<!DOCTYPE html>
<html>
<head runat="server">
	<title>GridEX export</title>
</head>
<body>
	<form id="form1" runat="server">
		<h1>GridEX export</h1>
		<jgx:GridEX ID="Grid" runat="server" />
		<p>
			Check the rows with the IDs: <asp:TextBox ID="CheckedIDs" runat="server" />
			Select the row with the ID: <asp:TextBox ID="SelectedID" runat="server" />
		</p>
		<p>
			Rows: <asp:DropDownList ID="Mode" runat="server">
				<asp:ListItem Value="AllRows">All rows</asp:ListItem>
				<asp:ListItem Value="SelectedRows">Selected rows</asp:ListItem>
				<asp:ListItem Value="CheckedRows">Checked rows</asp:ListItem>
			</asp:DropDownList>
			<asp:CheckBox ID="FormatStyles" runat="server" Text="With the format styles" />
			<asp:Button ID="Export" runat="server" Text="Export to a spreadsheet" OnClick="Export_Click" />
			<asp:Button ID="Copy" runat="server" Text="Copy as text" OnClick="Copy_Click" />
		</p>
		<pre><asp:Literal ID="ClipText" runat="server" EnableViewState="false" Mode="Encode" /></pre>
	</form>
</body>
</html>
