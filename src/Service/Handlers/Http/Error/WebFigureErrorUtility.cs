using System;
using System.Text;
using System.Web;
using System.Web.UI;

namespace MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Http.Error { 
    /// <summary>
    /// Utility method used to redirect the user to a HTML page containing error
    /// information.
    /// </summary>
    public class WebFigureErrorUtility {        

	/// <summary>
	/// Redirect the user to the WebFigureErrorPage.html, with a message pertaining to
	/// the lack of WebFigures.
	/// </summary>
	public static void NoWebFigureRedirect() {
	    // The link target is a manifest resource name. ErrorRedirectUrl turns it into a web
	    // resource URL, and does so only in debug mode.
	    string errorMsg = ResourceHelper.GetResource("NoWebFigureFound");
	    string linkMsg = ResourceHelper.GetResource("NoWebFigureFoundLinkMsg");
	    string linkUrl = "MathWorks.MIDELOR.NET.WebFigures.Service.resources.html.AttachWebFigure.html";
	    ErrorRedirect(errorMsg, linkMsg, linkUrl, null);
	}

	/// <summary>
	/// Redirect the user to the WebFigureErrorPage.html, with Image serving the error icon.
	/// </summary>
	public static void ErrorRedirect() {
	    Page page = new Page();
	    // Redirects to the error image itself rather than to the error page.
	    redirect(page.ClientScript.GetWebResourceUrl(typeof(WebFigureErrorUtility), "MathWorks.MIDELOR.NET.WebFigures.Service.resources.images.midelorError.bmp"));
	}

        // Redirect the user to the WebFigureErrorPage.html, error message is displayed in GUI.
	public static void ErrorRedirect(string errorMsg, Exception ex) {
	    // Empty link text and URL mean the page gets no link.
	    redirect(ErrorRedirectUrl(errorMsg,"","",ex));
	}

	// Build the URL of the WebFigureErrorPage.html, with error message and a link that the user
	// can click for resolution of said error message.
	public static string ErrorRedirectUrl( string errorMsg, string linkMsg, string linkUrl) {
	    return ErrorRedirectUrl(errorMsg, linkMsg, linkUrl, null);
	}

	// Redirect the user to the WebFigureErrorPage.html, with error message and a link that the user
	// can click for resolution of said error message.
	public static void ErrorRedirect(string errorMsg, string linkMsg, string linkUrl) {
	    redirect(ErrorRedirectUrl(errorMsg, linkMsg, linkUrl, null));
	}

	public static void ErrorRedirect(string errorMsg, string linkMsg, string linkUrl, Exception exception) {
	    redirect(ErrorRedirectUrl(errorMsg, linkMsg, linkUrl, exception));
	}

	// If in debug mode, the error page will contain while error message of 
	// the caught exception.  Override this setting with error message and link message.
	public static string ErrorRedirectUrl(string errorMsg, string linkMsg, string linkUrl, Exception exception) {
	    MWLogInstance logInstance = new MWLogInstance("WebFigureErrorUtility", "ErrorEmbedUrl");
	    StringBuilder redirectUrl = new StringBuilder();
	    
	    // Base WebFigureErrorPage
	    Page page = new Page();
	    redirectUrl.Append(
            page.ClientScript.GetWebResourceUrl(typeof(WebFigureErrorUtility), "MathWorks.MIDELOR.NET.WebFigures.Service.resources.html.WebFigureErrorPage.html"));

	    redirectUrl.Append("?");
	    // HTML-encoded first, then URL-encoded, so the page receives HTML-safe text after URL
	    // decoding, e.g. a<b becomes a&lt;b, then a%26lt%3bb.
	    redirectUrl.Append("errorMsg=" + HttpUtility.UrlEncode(HttpUtility.HtmlEncode(errorMsg)));

	    // Link and stack trace are added only with compilation debug on. Otherwise the page gets
	    // only the message.
	    if ( WebFigureServiceLogger.isDebug() ) {
		// Both link text and URL must be non-empty for a link to be added.
		if (linkMsg != null && linkMsg.Length > 0 && linkUrl != null && linkUrl.Length > 0) {
		    redirectUrl.Append("&linkMsg=" + HttpUtility.UrlEncode(HttpUtility.HtmlEncode(linkMsg)));
		    string url = page.ClientScript.GetWebResourceUrl(typeof(WebFigureErrorUtility), linkUrl);		    
		    redirectUrl.Append("&linkUrl=" + HttpUtility.UrlEncode(HttpUtility.HtmlEncode(url)));
		}

		// Append exception if applicable.
		if (exception != null) {
		    redirectUrl.Append("&stackTrace=" + HttpUtility.UrlEncode(HttpUtility.HtmlEncode(getFullException(exception))));
		}
	    }

	    // Logged at severe in every mode. The caller's exception is the inner one, so Throwing
	    // records the whole chain.
	    WebFigureLoadException loadEx = new WebFigureLoadException(
		"Some error has occurred in WebFigureService.  The following message should have been shown to the end user: " + errorMsg, exception);
	    WebFigureServiceLogger.Throwing(logInstance, loadEx);


	    return redirectUrl.ToString();
	}


	// For debug purposes, pull the caused and inner exception and represent in string
	// format.
	private static String getFullException(Exception exception) {
	    // Recurses through inner exceptions, outermost first.
	    StringBuilder result = new StringBuilder();

	    result.AppendLine("Exception Message" + exception.Message);
	    result.AppendLine("Exception Source" + exception.Source);
	    result.AppendLine("Exception Stack Trace" + exception.StackTrace);

	    if (exception.InnerException != null) {
		result.AppendLine(getFullException(exception.InnerException));
	    }

	    return result.ToString();
	}

	// Redirect the user to the WebFigureErrorPage.html
	private static void redirect(string redirectString) {
	    HttpContext context = System.Web.HttpContext.Current;
	    try {
		// Redirect with endResponse true ends the request by throwing ThreadAbortException. It is
		// caught here only to log it, and the runtime raises it again when the catch block ends.
		context.Response.Redirect(redirectString, true);
	    } catch (System.Threading.ThreadAbortException e) {
		// Reads context.Session, so this path needs session state to be enabled.
		MWLogInstance logInstance = new MWLogInstance("WebFigureErrorUtility", "redirect", context.Session.SessionID);
		WebFigureServiceMissingInputsException fedBackEx = new WebFigureServiceMissingInputsException(
		    "Some error has occurred in WebFigureService and we needed to redirect and terminate execution thread.", e);
		WebFigureServiceLogger.Throwing(logInstance, fedBackEx);
	    }
	}
    }
}
