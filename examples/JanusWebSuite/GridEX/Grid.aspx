<%@ Page Language="C#" CodeFile="Grid.aspx.cs" Inherits="JanusWebSuite.GridEX.GridPage" ValidateRequest="false" %>
<%@ Register Assembly="Janus.Web.GridEX" Namespace="Janus.Web.GridEX" TagPrefix="jgx" %>
<!DOCTYPE html>
<html>
<head runat="server">
	<title>GridEX</title>
</head>
<body>
	<form id="form1" runat="server">
		<h1>GridEX</h1>
		<jgx:GridEX ID="Grid" runat="server" />
		<p>
			Sort: <asp:DropDownList ID="Sort" runat="server">
				<asp:ListItem Value="">None</asp:ListItem>
				<asp:ListItem Value="Name">By name</asp:ListItem>
				<asp:ListItem Value="PriceDescending">By price, highest first</asp:ListItem>
			</asp:DropDownList>
			<asp:CheckBox ID="GroupByCategory" runat="server" Text="Group by category" />
			Only the category: <asp:TextBox ID="Category" runat="server" />
			<asp:CheckBox ID="ShowFilterRow" runat="server" Text="Show the filter row" />
			Rows in a page: <asp:TextBox ID="PageSize" runat="server" />
			Page: <asp:TextBox ID="PageNumber" runat="server" />
			<asp:Button ID="Apply" runat="server" Text="Apply" OnClick="Apply_Click" />
		</p>
		<p>Total price: <asp:Literal ID="Total" runat="server" EnableViewState="false" /></p>
		<p>
			<asp:Button ID="SaveLayout" runat="server" Text="Save the layout" OnClick="SaveLayout_Click" />
			<asp:Button ID="LoadLayout" runat="server" Text="Load the layout" OnClick="LoadLayout_Click" />
			<asp:TextBox ID="LayoutXml" runat="server" TextMode="MultiLine" />
		</p>
	</form>
</body>
</html>
