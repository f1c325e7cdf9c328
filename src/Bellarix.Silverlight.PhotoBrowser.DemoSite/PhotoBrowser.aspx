<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PhotoBrowser.aspx.cs" Inherits="Bellarix.Silverlight.PhotoBrowser.DemoSite.PhotoBrowser" %>
<%@ Register Assembly="System.Web.Silverlight" Namespace="System.Web.UI.SilverlightControls" TagPrefix="asp" %>
<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml" style="height: 100%">
<head id="Head1" runat="server">
    <title>Photo browser</title>
    <script type="text/javascript">
        function GetServiceUrl() { return "<%= GetServiceUrl() %>"; }
        function GetAlbumId() { return "<%= AlbumID %>"; }
    </script>
</head>
<body style="height: 100%; margin: 0">
    <form id="form1" runat="server" style="height: 100%">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Silverlight ID="Xaml1" runat="server" Source="~/ClientBin/Bellarix.Silverlight.PhotoBrowser.xap" Width="100%" Height="100%" />
    </form>
</body>
</html>
