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
		<p><a href="Default.aspx">Janus.Web.UI samples</a></p>
		<jui:UICommandManager ID="Bars" runat="server" Width="600px" OnCommandClick="Bars_CommandClick" />
		<p>
			<asp:Button ID="ToggleToolbar" runat="server" Text="Hide toolbar" OnClick="ToggleToolbar_Click" />
			<asp:Button ID="Refresh" runat="server" Text="Post back" />
		</p>
		<p>
			<asp:Button ID="KeepLayout" runat="server" Text="GetLayout" OnClick="KeepLayout_Click" />
			<asp:Button ID="RestoreLayout" runat="server" Text="LoadLayout" OnClick="RestoreLayout_Click" />
			<asp:Button ID="SaveFile" runat="server" Text="SaveLayoutFile" OnClick="SaveFile_Click" />
			<asp:Button ID="LoadFile" runat="server" Text="LoadLayoutFile" OnClick="LoadFile_Click" />
		</p>
		<p>Status: <asp:Label ID="Status" runat="server" EnableViewState="false" /></p>
		<pre><asp:Literal ID="LayoutText" runat="server" Mode="Encode" EnableViewState="false" /></pre>
	</form>
</body>
</html>
