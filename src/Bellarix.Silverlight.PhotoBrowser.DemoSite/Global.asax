<%@ Application Codebehind="Global.asax.cs" Inherits="Bellarix.Silverlight.PhotoBrowser.DemoSite.Global" Language="C#" %>
