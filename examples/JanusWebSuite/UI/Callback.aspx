<%@ Page Language="C#" CodeFile="Callback.aspx.cs" Inherits="JanusWebSuite.UI.CallbackPage" %>
<%@ Register Assembly="Janus.Web.UI" Namespace="Janus.Web.UI.Callback" TagPrefix="jui" %>
<!DOCTYPE html>
<html>
<head runat="server">
	<title>UICallbackManager</title>
</head>
<body>
	<form id="form1" runat="server">
		<h1>UICallbackManager</h1>
		<p><a href="Default.aspx">Janus.Web.UI samples</a></p>
		<jui:UICallbackManager ID="Callbacks" runat="server" />
		<p>
			Name: <asp:TextBox ID="Name" runat="server" />
			<asp:Button ID="Greet" runat="server" Text="Greet" />
		</p>
		<p><asp:Label ID="Greeting" runat="server" EnableViewState="false" /></p>
		<p><asp:Label ID="Requests" runat="server" EnableViewState="false" /></p>
	</form>
</body>
</html>
