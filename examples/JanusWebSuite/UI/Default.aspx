<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head runat="server">
	<title>Janus.Web.UI samples</title>
</head>
<body>
	<form id="form1" runat="server">
		<h1>Janus.Web.UI samples</h1>
		<ul>
			<li><a href="Panels.aspx">UIPanelManager</a>: docked, collapsible, tabbed and navigator panels; their state over postbacks; layouts.</li>
			<li><a href="Commands.aspx">UICommandManager</a>: a menu, a toolbar and a context menu; CommandClick; layouts.</li>
			<li><a href="Callback.aspx">UICallbackManager</a>: controls rendered again by a callback.</li>
		</ul>
		<p><a href="../Default.aspx">All samples</a></p>
	</form>
</body>
</html>
