<%@ Page Language="C#" %>
<%@ Import Namespace="Act.Web.Framework" %>
<%@ Import Namespace="Act.Web.Framework.Core" %>
<%@ Import Namespace="Act.Web.Framework.Core.Layouts" %>
<!DOCTYPE html>
<html>
<head><title>CRM host</title></head>
<body>
    <h3>Navigation bar</h3>
    <% foreach (CustomItem item in SessionManager.Current.NavBar.GetItems(SessionManager.Current)) { %>
        <div><img src="<%: item.ImageUrl %>" alt="" /> <%: item.Caption %> <code><%: item.Url %></code></div>
    <% } %>
    <h3>Tabs</h3>
    <% foreach (LayoutType layout in Enum.GetValues(typeof(LayoutType))) foreach (CustomItem tab in SessionManager.Current.LayoutTabs.GetTabs(SessionManager.Current, layout)) { %>
        <div><%: layout %>: <a href="<%: tab.Url %>"><%: tab.Caption %></a></div>
    <% } %>
</body>
</html>
