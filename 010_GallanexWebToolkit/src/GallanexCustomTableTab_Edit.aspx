<%@ Page Language="C#" AutoEventWireup="false" Inherits="Gallanex.Web.Toolkit.GallanexCustomTableTab_Edit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Custom table record</title>
    <script type="text/javascript">
        // Posts the record to the table's tab page as "table^|^ID^;^record^|^field^;^value...", the fields being the
        // controls that carry an ACTField.
        function SaveRecord() {
            var save = document.getElementById("TableID").value + "^|^ID^;^" + document.getElementById("RecordID").value;
            var fields = document.getElementById("Fields").getElementsByTagName("*");
            for (var i = 0; i < fields.length; i++)
                if (fields[i].ACTField)
                    save += "^|^" + fields[i].ACTField + "^;^" + fields[i].value;
            var form = document.getElementById("SaveForm");
            form.action = "GallanexCustomTableTab.aspx?tbl=" + encodeURIComponent(document.getElementById("TableID").value)
                + "&type=" + encodeURIComponent("<%= HttpUtility.JavaScriptStringEncode(Request.QueryString["type"] ?? "Single") %>");
            form.__EVENTARGUMENT.value = save;
            form.submit();
        }
    </script>
</head>
<body>
    <form id="Form1" runat="server">
        <asp:Label ID="lblError" runat="server" ForeColor="Red" />
        <input type="hidden" id="RecordID" runat="server" />
        <input type="hidden" id="TableID" runat="server" />
        <div id="Fields"><asp:PlaceHolder ID="PlaceHolder1" runat="server"></asp:PlaceHolder></div>
        <input type="button" value="Save" onclick="SaveRecord()" />
    </form>
    <form id="SaveForm" method="post">
        <input type="hidden" name="__EVENTTARGET" value="SetSessionVariable" />
        <input type="hidden" name="__EVENTARGUMENT" />
    </form>
</body>
</html>
