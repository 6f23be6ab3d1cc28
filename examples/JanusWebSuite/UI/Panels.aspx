<%@ Page Language="C#" CodeFile="Panels.aspx.cs" Inherits="JanusWebSuite.UI.PanelsPage" %>
<%@ Register Assembly="Janus.Web.UI" Namespace="Janus.Web.UI.Dock" TagPrefix="jui" %>
<!DOCTYPE html>
<html>
<head runat="server">
	<title>UIPanelManager</title>
</head>
<body>
	<form id="form1" runat="server">
		<h1>UIPanelManager</h1>
		<p><a href="Default.aspx">Janus.Web.UI samples</a></p>
		<p>
			<asp:Button ID="ToggleDetails" runat="server" Text="Close Details" OnClick="ToggleDetails_Click" />
			<asp:Button ID="SelectFirst" runat="server" Text="Select First tab" OnClick="SelectTab_Click" CommandArgument="First" />
			<asp:Button ID="SelectSecond" runat="server" Text="Select Second tab" OnClick="SelectTab_Click" CommandArgument="Second" />
			<asp:Button ID="Refresh" runat="server" Text="Post back" />
		</p>
		<p>
			<asp:Button ID="KeepLayout" runat="server" Text="GetLayout" OnClick="KeepLayout_Click" />
			<asp:Button ID="RestoreLayout" runat="server" Text="LoadLayout" OnClick="RestoreLayout_Click" />
			<asp:Button ID="SaveFile" runat="server" Text="SaveLayoutFile" OnClick="SaveFile_Click" />
			<asp:Button ID="LoadFile" runat="server" Text="LoadLayoutFile" OnClick="LoadFile_Click" />
		</p>
		<p>Status: <asp:Label ID="Status" runat="server" EnableViewState="false" /></p>
		<jui:UIPanelManager ID="Dock" runat="server" Width="700px" Height="400px" OnSelectedPanelChanged="Dock_SelectedPanelChanged" />
		<pre><asp:Literal ID="LayoutText" runat="server" Mode="Encode" EnableViewState="false" /></pre>
	</form>
</body>
</html>
