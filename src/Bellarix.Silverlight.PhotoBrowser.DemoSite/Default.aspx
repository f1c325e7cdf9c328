<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Bellarix.Silverlight.PhotoBrowser.DemoSite._Default" %>
<%@ Reference Control="PhotoAlbumDisplay.ascx" %>
<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
    <title>Photo albums</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Panel ID="displayAlbumsPanel" runat="server">
            <h1>Photo albums</h1>
            <table id="albumsTable" runat="server" style="width: 100%">
                <tr><td>There are no albums yet.</td></tr>
            </table>
            <asp:Panel ID="enterEditModePanel" runat="server">
                <asp:LinkButton ID="enterEditModeLinkButton" runat="server" Text="enter edit mode" CausesValidation="false" OnClick="enterEditModeLinkButton_Click" />
            </asp:Panel>
            <asp:Panel ID="exitEditModePanel" runat="server">
                <asp:LinkButton ID="createNewAlbumLinkButton" runat="server" Text="create new album" CausesValidation="false" OnClick="createNewAlbumLinkButton_Click" />
                |
                <asp:LinkButton ID="exitEditModeLinkButton" runat="server" Text="exit edit mode" CausesValidation="false" OnClick="exitEditModeLinkButton_Click" />
            </asp:Panel>
        </asp:Panel>
        <asp:Panel ID="createAlbumPanel" runat="server" Visible="false">
            <h1>New album</h1>
            Name:
            <asp:TextBox ID="albumNameTextBox" runat="server" />
            <asp:RequiredFieldValidator ID="albumNameValidator" runat="server" ControlToValidate="albumNameTextBox" ErrorMessage="The album needs a name." />
            <asp:Button ID="createAlbumButton" runat="server" Text="Create" OnClick="createAlbumButton_Click" />
            <asp:Button ID="cancelCreateAlbumButton" runat="server" Text="Cancel" CausesValidation="false" OnClick="cancelCreateAlbumButton_Click" />
        </asp:Panel>
    </form>
</body>
</html>
