/*
 * Looks up the WebFigure named by a request's id and scope query parameters through
 * WebFigureServiceUtility, and logs entry and exit under the request's session id.
 */
using System;
using System.Web;
using MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Http.Error;
using MathWorks.MIDELOR.NET.Utility;

namespace MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Http {
    public class WebFigureHttpHandlerUtility {

	public static WebFigure LoadWebFigure(HttpContext context) {
	    
	    MWLogInstance logInstance = new MWLogInstance("WebFigureHttpHandlerUtility", "LoadWebFigure", context.Session.SessionID);
	    WebFigure webFigure = null;
	    
	    try {
		DateTime startTime = WebFigureServiceLogger.Entering(logInstance);

		string name = HttpUtility.UrlDecode(context.Request.QueryString["id"]);

		// Scope could be empty
		string scope = context.Request.QueryString["scope"];

		// An absent or empty id throws Assert.FailedException here; the catch below does not
		// handle that type, so it reaches the caller unwrapped.
		Assert.Test(name != null && name.Length > 0, "WebFigureService requires an id to retrieve a web figure");

		WebFigureAttachType attachType = WebFigureServiceUtility.resolveAttachType(scope);
		webFigure = WebFigureServiceUtility.GetWebFigure(name, attachType);

		if (webFigure == null) {
		    // A lookup that yields null becomes WebFigureNotFoundException, which also passes the
		    // catch below untouched.
		    throw new WebFigureNotFoundException("No WebFigure can be found with the id of: " + name + " and the scope of: " + scope);
		}

		WebFigureServiceLogger.Exiting(logInstance, startTime);
	    } catch (WebFigureServiceMissingInputsException ex) {
		WebFigureServiceLogger.Throwing(logInstance, ex);
		string str = ResourceHelper.GetResource("WebFigureParametersInvalid");
		throw new WebFigureLoadException(str, ex);
	    }

	    return webFigure;
	}
    }
}
