<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="PhotoAlbumDisplay.ascx.cs" Inherits="Bellarix.Silverlight.PhotoBrowser.DemoSite.PhotoAlbumDisplay" %>
<table>
    <tr>
        <td id="thumbnailCell" runat="server">
            <a id="imageLink" runat="server"><img id="thumbnail" runat="server" alt="" /></a>
        </td>
        <td>
            <a id="albumTitleLink" runat="server"></a>
            <div id="descriptionLine" runat="server"></div>
            <a id="albumLink" runat="server">open album</a>
        </td>
    </tr>
</table>
