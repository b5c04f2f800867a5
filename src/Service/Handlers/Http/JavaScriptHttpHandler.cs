using System;
using System.IO;
using System.Web;
using System.Web.SessionState;

namespace MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Http {    
    /// <summary>
    /// Http Handler used to serve JavaScriptData Files
    /// </summary>
    public class JavaScriptHttpHandler : IHttpHandler, IRequiresSessionState {

	/// <summary>
	/// The minifier keeps its state in fields. The handler is reusable, so this one instance serves
	/// successive requests, and concurrent ones minify one at a time.
	/// </summary>
	private JavaScriptSupport.JavaScriptMinifier jsmin = new JavaScriptSupport.JavaScriptMinifier();

	#region IHttpHandler Members

	/*
	 * The JavaScriptFiles should be assigned to the virtual path of resources/javascript.
	 *
	 * So if a javascript file was located in resources/javascript/a.txt, there would be
	 * a wildcard mapping registered to the JavaScriptHttpHandler on resources/javascript/
	 * as the virtual path root.
	 */
	public void ProcessRequest(HttpContext context) {
	    MWLogInstance logInstance = new MWLogInstance("JavaScriptHttpHandler", "ProcessRequest", context.Session.SessionID);

	    try {
		DateTime startTime = WebFigureServiceLogger.Entering(logInstance);

		context.Response.Clear();
		string path = context.Request.QueryString["path"];
		if ( path != null && path.Length > 0 ) { 
		    // Maps the path to a manifest name, e.g. /lib/a.js gives
		    // MathWorks.MIDELOR.NET.WebFigures.Service.resources.javascript.lib.a.js.
		    string jsFile = "MathWorks.MIDELOR.NET.WebFigures.Service.resources.javascript" + path.Replace("/", ".");
		    WebFigureServiceLogger.Info(logInstance, "Sending JavaScript file: " + jsFile);        

		    Stream jsFileStream = ResourceHelper.GetResourceStream(jsFile);

		    using (StreamReader sr = new StreamReader(jsFileStream)) {

			string disableMinify = Environment.GetEnvironmentVariable("mathworks.webfigures.disableJSMin");
			// Convert.ToBoolean accepts only true or false in any case. Other values throw
			// FormatException, which the catch below logs.
			bool disable = disableMinify == null ? false : Convert.ToBoolean(disableMinify);
			if (!disable) {
			    WebFigureServiceLogger.Info(logInstance, "Minify Enabled");            
			    // Minify closes both the reader and the writer, and closing flushes the output.
			    lock (jsmin) {
				jsmin.Minify(sr, new StreamWriter(context.Response.OutputStream));    
			    }
			} else {
			    WebFigureServiceLogger.Info(logInstance, "Minify Disabled");            
			    context.Response.Write(sr.ReadToEnd());
			}
		    }
		    
		    context.Response.Cache.SetCacheability(HttpCacheability.Public);
		    context.Response.BufferOutput = false;

		    context.Response.ContentType = "text/javascript";
		}
	    
		WebFigureServiceLogger.Exiting(logInstance, startTime);
	    } catch (Exception ex) {
		// Errors are only logged, and the response keeps whatever was written so far.
		WebFigureServiceLogger.Throwing(logInstance, ex);
	    }
	}

	public bool IsReusable {
	    get { return true; }
	}

	#endregion
    }
}
