// Stand-in for System.Web.UI.SilverlightControls.Silverlight, the ASP.NET server control that
// hosts the Silverlight plug-in (its assembly can't be had here). It only renders the plug-in's
// <object> tag with the XAP source and the size that the markup gives it.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace System.Web.UI.SilverlightControls
{
    public class Silverlight : WebControl
    {
        public Silverlight() : base(HtmlTextWriterTag.Object)
        {
        }

        public string Source { get; set; }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute("data", "data:application/x-silverlight-2,");
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "application/x-silverlight-2");
            if (!Width.IsEmpty) writer.AddAttribute(HtmlTextWriterAttribute.Width, Width.ToString());
            if (!Height.IsEmpty) writer.AddAttribute(HtmlTextWriterAttribute.Height, Height.ToString());
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.WriteBeginTag("param");
            writer.WriteAttribute("name", "source");
            writer.WriteAttribute("value", ResolveUrl(Source ?? string.Empty), true);
            writer.Write(HtmlTextWriter.SelfClosingTagEnd);
        }
    }
}
