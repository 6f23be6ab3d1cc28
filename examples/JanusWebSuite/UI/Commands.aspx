<%@ Page Language="C#" CodeFile="Commands.aspx.cs" Inherits="JanusWebSuite.UI.CommandsPage" %>
<%@ Register Assembly="Janus.Web.UI" Namespace="Janus.Web.UI.CommandBars" TagPrefix="jui" %>
<!DOCTYPE html>
<html>
<head runat="server">
	<title>UICommandManager</title>
</head>
<body>
	<form id="form1" runat="server">
		<h1>UICommandManager</h1>
		<jui:UICommandManager ID="Bars" runat="server" Width="600px" />
		<p><asp:Label ID="Status" runat="server" EnableViewState="false" /></p>
	</form>
</body>
</html>
