using System;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;

using MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Http.Error;

namespace MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Http
{
	/// <summary>
	/// Encapsulates all of the logic for handling a WebFigure Interface Request.
	/// </summary>
	public class WebFigureInterfaceHttpHandler : IHttpHandler, IRequiresSessionState
	{
		#region Processes HTTP requests.

		/// <summary>
		/// Handles HTTP Requests for WebFigure Interfaces
		/// </summary>
		/// <param name="context">the HTTP context wrapper</param>
		public void ProcessRequest(HttpContext context)
		{
            // create logging instance
            MWLogInstance instance = new MWLogInstance("WebFigureInterfaceHttpHandler",
                "ProcessRequest", context.Session.SessionID);

            // log entering
            DateTime methodEntry = WebFigureServiceLogger.Entering(instance);

            // The outer finally logs the exit on every path, including the error redirects.
            try
            {
                try
                {
                    // will throw an exception if a webfigure can't be found/loaded
                    WebFigure figure = WebFigureHttpHandlerUtility.LoadWebFigure(context);
                    if (figure == null)
                    {
                        throw new Exception("Webfigure CANNOT be null");
                    }

                    // pull out the UUID for the webfigure
                    string uid = context.Request.QueryString["id"];
                    string scope = context.Request.QueryString["scope"];
                    string root = context.Request.QueryString["root"];

                    // construct url
                    StringBuilder sb = new StringBuilder();

                    // A throwaway Page is created only to reach ClientScript for building a web
                    // resource URL; it is never rendered.
                    Page tempPage = new Page();
                    sb.Append(tempPage.ClientScript.GetWebResourceUrl(GetType(), "MathWorks.MIDELOR.NET.WebFigures.Service.resources.html.WebFigureInterface.html"));

                    // Each value is URL-encoded, so a missing parameter becomes an empty value
                    // instead of breaking the query string.
                    sb.Append("?");
                    sb.Append("id=" + HttpUtility.UrlEncode(uid));
                    sb.Append("&scope=" + HttpUtility.UrlEncode(scope));
                    sb.Append("&root=" + HttpUtility.UrlEncode(root));
                    sb.Append("&backgroundcolor=" + HttpUtility.UrlEncode(figure.BackgroundColorStr));
                    sb.Append("&azimuth=" + HttpUtility.UrlEncode(figure.Rotation.ToString()));
                    sb.Append("&elevation=" + HttpUtility.UrlEncode(figure.Elevation.ToString()));

                    // redirect to embed client screen
                    string url = sb.ToString();

                    WebFigureServiceLogger.Info(instance, "Redirecting to: " + url);
                    // Passing false avoids ending the response with a ThreadAbortException, which
                    // the catch-all below would otherwise log as an error.
                    context.Response.Redirect(url, false);
                }
                catch (WebFigureNotFoundException e)
                {
                    WebFigureServiceLogger.Throwing(instance, e);
                    // A missing figure gets its own redirect, separate from the generic error page
                    // used for load failures.
                    WebFigureErrorUtility.NoWebFigureRedirect();
                }
                catch (WebFigureLoadException e)
                {
                    WebFigureServiceLogger.Throwing(instance, e);

                    // there was a problem loading a figure
                    string message = ResourceHelper.GetResource("WebFigureServiceUnrecoverableError");
                    WebFigureErrorUtility.ErrorRedirect(message, e);
                }
                catch (Exception e)
                {
                    WebFigureServiceLogger.Throwing(instance, e);
                     
                    // there was a problem loading a figure
                    string message = ResourceHelper.GetResource("WebFigureServiceUnrecoverableError");
                    WebFigureErrorUtility.ErrorRedirect(message, e);
                }
            }
            finally
            {
                WebFigureServiceLogger.Exiting(instance, methodEntry);
            }
        }

		#endregion

		#region Returns a value indicating whether another request can use the WebFigureInterfaceHttpHandler instance.

		/// <summary>
		/// Gets a value indicating whether another request can use the WebFigureInterfaceHttpHandler instance.
		/// </summary>
        /// ReSharper disable BuiltInTypeReferenceStyle
		public Boolean IsReusable
            // ReSharper restore BuiltInTypeReferenceStyle
		{
			// Reusable because it keeps no fields; all state lives in the request context.
			get { return true; }
		}

		#endregion
	}
}
