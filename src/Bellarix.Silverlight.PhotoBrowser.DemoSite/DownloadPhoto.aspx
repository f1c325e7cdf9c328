<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DownloadPhoto.aspx.cs" Inherits="Bellarix.Silverlight.PhotoBrowser.DemoSite.DownloadPhoto" %>
