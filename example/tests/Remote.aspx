<%@ Page Language="C#" %>
<%@ Register Assembly="MathWorks.MIDELOR.NET.WebFigures" Namespace="MathWorks.MIDELOR.NET.WebFigures.Service" TagPrefix="wf" %>
<!DOCTYPE html>
<html>
<head><title>A remote figure where no service answers</title></head>
<body>
<form runat="server">
    <wf:WebFigureControl ID="RemoteFigure" runat="server" Name="remote" Root="http://127.0.0.1:9/" Scope="cache" />
</form>
</body>
</html>
