<%@ Control Language="C#" %>
<%@ Import Namespace="Janus.Web.UI.Dock" %>
<p class="content">Content of <%= HttpUtility.HtmlEncode(((UIInnerContainer)Parent).Panel.Text) %></p>
