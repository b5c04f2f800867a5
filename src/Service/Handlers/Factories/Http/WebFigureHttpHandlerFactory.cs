using System;
using System.Web;

using MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Http;


namespace MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Factories.Http
{
    // this class is responsible for associating HTTP Requests with the correct handler
    public class WebFigureHttpHandlerFactory : IHttpHandlerFactory, System.Web.SessionState.IRequiresSessionState
    {
        private static WebFigureRenderHttpHandler renderHandler;

        /// <summary>
        /// One render handler is built once and shared by all requests; if construction fails the
        /// error is only logged and the field stays null.
        /// </summary>
        static WebFigureHttpHandlerFactory()
        {
            MWLogInstance instance = new MWLogInstance("WebFigureHttpHandlerFactory", "Static Contstructor");

            try
            {
                renderHandler = new WebFigureRenderHttpHandler();
            }
            catch (Exception e)
            {
                WebFigureServiceLogger.Throwing(instance, e);
            }
        }

        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            IHttpHandler handler;

            // pull out the appropriate query string value
            string function = context.Request.QueryString["function"];

            // if we have nothing to process, then just fallback to the default file system handling
            if (function == null || function.Length < 1)
            {
                return null;
            }
            else if (function.Equals("render", StringComparison.OrdinalIgnoreCase))
            {
                // The render handler is the shared static instance, so it must tolerate concurrent
                // requests; the other handlers are created fresh per request.
                handler = renderHandler;
            }
            else if (function.Equals("properties", StringComparison.OrdinalIgnoreCase))
            {
                // Function names are matched case-insensitively; any unknown name yields a null
                // handler.
                handler = new WebFigurePropertiesHttpHandler();
            }
            else if (function.Equals("interface", StringComparison.OrdinalIgnoreCase))
            {
                handler = new WebFigureInterfaceHttpHandler();
            }
            else if (function.Equals("javascript", StringComparison.OrdinalIgnoreCase))
            {
                handler = new JavaScriptHttpHandler();
            }
            else if (function.Equals("resource", StringComparison.OrdinalIgnoreCase))
            {
                handler = new ResourceHttpHandler();
            }
            else
            {
                // if we don't recognize the function request, then don't serve this request
                handler = null;
            }

            return handler;
        }

        #region Releases a handler when an HTTP handler factory object has finished using it.

        /// <summary>
        /// Releases a handler when an HTTP handler factory object has finished using it
        /// </summary>
        /// <param name="handler">the handler to release</param>
        public virtual void ReleaseHandler(IHttpHandler handler)
        {
        }

        #endregion

        #region Returns the reusable state of the WebFigureHttpHandlerFactory object

        /// <summary>
        /// Returns the reusable state of the WebFigureHttpHandlerFactory
        /// object, which designates whether
        /// the handler factory class can be used across HTTP requests
        /// </summary>
        /// <value>true</value>
        /// ReSharper disable BuiltInTypeReferenceStyle
        public Boolean IsReusable
            // ReSharper restore BuiltInTypeReferenceStyle
        {
            // Reporting reusable is consistent with the factory holding no per-request state.
            get { return true; }
        }

        #endregion
    }
}
