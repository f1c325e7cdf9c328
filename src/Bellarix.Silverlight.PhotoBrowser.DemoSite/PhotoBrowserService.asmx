<%@ WebService Language="C#" CodeBehind="PhotoBrowserService.asmx.cs" Class="Bellarix.Silverlight.PhotoBrowser.DemoSite.PhotoBrowserService" %>
