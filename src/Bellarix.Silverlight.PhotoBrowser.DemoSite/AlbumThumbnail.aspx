<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AlbumThumbnail.aspx.cs" Inherits="Bellarix.Silverlight.PhotoBrowser.DemoSite.AlbumThumbnail" %>
