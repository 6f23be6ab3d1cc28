<%@ Page Language="C#" CodeFile="Hierarchy.aspx.cs" Inherits="JanusWebSuite.GridEX.HierarchyPage" %>
<%@ Register Assembly="Janus.Web.GridEX" Namespace="Janus.Web.GridEX" TagPrefix="jgx" %>
<!DOCTYPE html>
<html>
<head runat="server">
	<title>GridEX hierarchy</title>
</head>
<body>
	<form id="form1" runat="server">
		<h1>GridEX hierarchy</h1>
		<h2>Categories and their products</h2>
		<jgx:GridEX ID="Categories" runat="server" Hierarchical="true" OnLoadingRow="Categories_LoadingRow" />
		<p>Categories read: <asp:Literal ID="Loaded" runat="server" EnableViewState="false" /></p>
		<p><asp:Literal ID="CheckedCategories" runat="server" EnableViewState="false" /></p>
		<h2>Staff under their managers</h2>
		<jgx:GridEX ID="Staff" runat="server" Hierarchical="true" OnFormattingRow="Staff_FormattingRow" OnColumnButtonClick="Staff_ColumnButtonClick" />
		<p><asp:Literal ID="Greeted" runat="server" EnableViewState="false" /></p>
		<h2>Categories in column sets</h2>
		<jgx:GridEX ID="Sets" runat="server" Hierarchical="true" />
	</form>
</body>
</html>
