<%@ Page Language="C#" %>
<%@ Register Assembly="MathWorks.MIDELOR.NET.WebFigures" Namespace="MathWorks.MIDELOR.NET.WebFigures.Service" TagPrefix="wf" %>
<%@ Import Namespace="MathWorks.MIDELOR.NET.WebFigures" %>
<%@ Import Namespace="MathWorks.MIDELOR.NET.WebFigures.RenderEngine" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        // A packaged function's result, attached once; the control keeps it in Session.
        if (!IsPostBack)
        {
            AttachedFigure.WebFigure = new WebFigure(new DefaultWebFigures().LogoWF());
        }
    }
</script>
<!DOCTYPE html>
<html>
<head><title>WebFigures example</title></head>
<body>
<form runat="server">
    <h3>A figure the page attaches</h3>
    <wf:WebFigureControl ID="AttachedFigure" runat="server" />
    <h3>No figure attached: the shipped one</h3>
    <wf:WebFigureControl ID="ShippedFigure" runat="server" />
    <p><asp:Button ID="PostBack" runat="server" Text="Post back" /></p>
</form>
</body>
</html>
