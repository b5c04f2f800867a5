using System.Web.UI;

// The embedded files that the service hands out through WebResource.axd.
[assembly: WebResource("MathWorks.MIDELOR.NET.WebFigures.Service.resources.html.WebFigureInterface.html", "text/html")]
[assembly: WebResource("MathWorks.MIDELOR.NET.WebFigures.Service.resources.html.WebFigureErrorPage.html", "text/html")]
[assembly: WebResource("MathWorks.MIDELOR.NET.WebFigures.Service.resources.html.AttachWebFigure.html", "text/html")]
[assembly: WebResource("MathWorks.MIDELOR.NET.WebFigures.Service.resources.html.SetupWebFigureService.html", "text/html")]
[assembly: WebResource("MathWorks.MIDELOR.NET.WebFigures.Service.resources.images.midelor.bmp", "image/bmp")]
[assembly: WebResource("MathWorks.MIDELOR.NET.WebFigures.Service.resources.images.midelorError.bmp", "image/bmp")]
