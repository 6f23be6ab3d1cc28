<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head runat="server">
	<title>Janus Web Suite samples</title>
</head>
<body>
	<form id="form1" runat="server">
		<h1>Janus Web Suite samples</h1>
		<p>Served at <%= DateTime.Now.ToString("u") %>.</p>
		<p><a href="UI/Default.aspx">Janus.Web.UI: panels, command bars, callbacks</a></p>
		<p><a href="GridEX/Grid.aspx">Janus.Web.GridEX: a bound grid, sorted, grouped and paged</a></p>
		<p><a href="GridEX/Hierarchy.aspx">Janus.Web.GridEX: child tables and a self-referencing tree</a></p>
		<p><a href="GridEX/Rows.aspx">Janus.Web.GridEX: rows selected by a click and deleted</a></p>
		<p><a href="GridEX/Export.aspx">Janus.Web.GridEX: export to a spreadsheet</a></p>
		<p><a href="GridEX/Editors.aspx">Janus.Web.GridEX: edit controls</a></p>
	</form>
</body>
</html>
