<%@ Application Language="C#" Inherits="GallanexHost.Global" %>
