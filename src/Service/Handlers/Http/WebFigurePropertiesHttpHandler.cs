using System;
using System.Web;
using System.Web.SessionState;

using MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Http.Writers;

namespace MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Http
{
    /// <summary>
    /// Encapsulates all of the logic for handling a WebFigure Properties Request.
    /// </summary>
    public class WebFigurePropertiesHttpHandler : IHttpHandler, IRequiresSessionState
    {
        #region Processes HTTP requests.

        /// <summary>
        /// Handles HTTP Requests for WebFigure Properties
        /// </summary>
        /// <param name="context">the HTTP context wrapper</param>
        public void ProcessRequest(HttpContext context)
        {
            // create logging instance
            MWLogInstance instance = new MWLogInstance("WebFigurePropertiesHttpHandler",
                                                       "ProcessRequest",
                                                       context.Session.SessionID);

            // The JSON string starts empty, so even an unexpected failure in the writer still
            // leaves something to write out.
            WebFigurePropertiesJSONWriter propertiesWriter = null;
            string propertiesJSON = "";

            // log entering
            DateTime methodEntry = WebFigureServiceLogger.Entering(instance);

            try
            {
                // will throw an exception if a webfigure can't be found/loaded
                WebFigure figure = WebFigureHttpHandlerUtility.LoadWebFigure(context);
                if (figure == null)
                {
                    throw new Exception("Webfigure CANNOT be null");
                }

                // setup writer and write properties
                propertiesWriter = new WebFigurePropertiesJSONWriter(figure.Rotation,
                                                                     figure.Elevation,
                                                                     figure.Width,
                                                                     figure.Height,
                                                                     figure.BackgroundColorStr);

                propertiesJSON = propertiesWriter.Write();
            }
            catch (WebFigureNotFoundException e)
            {
                WebFigureServiceLogger.Throwing(instance, e);

                // no figure with that UUID
                propertiesWriter = new WebFigurePropertiesJSONWriter(0, 0, 0, 0, "#FFFFFF");
                propertiesJSON = propertiesWriter.Write();
            }
            catch (WebFigureLoadException e)
            {
                WebFigureServiceLogger.Throwing(instance, e);

                // there was a problem loading a figure
                propertiesWriter = new WebFigurePropertiesJSONWriter(0, 0, 0, 0, "#FFFFFF");
                propertiesJSON = propertiesWriter.Write();
            }
            catch (Exception e)
            {
                WebFigureServiceLogger.Throwing(instance, e);

                // there was a problem loading a figure
                propertiesWriter = new WebFigurePropertiesJSONWriter(0, 0, 0, 0, "#FFFFFF");
                propertiesJSON = propertiesWriter.Write();
            }
            finally
            {
                WebFigureServiceLogger.Info(instance, "Writing this JSON String: " + propertiesJSON);

                // The JSON is written from finally, so a response goes out on success and on every
                // handled failure.
                context.Response.Write(propertiesJSON);
                WebFigureServiceLogger.Exiting(instance, methodEntry);
            }
        }
        #endregion

        #region Returns a value indicating whether another request can use the WebFigurePropertiesHttpHandler instance.

        /// <summary>
        /// Gets a value indicating whether another request can use the WebFigurePropertiesHttpHandler instance.
        /// </summary>
        /// ReSharper disable BuiltInTypeReferenceStyle
        public Boolean IsReusable
            // ReSharper restore BuiltInTypeReferenceStyle
        {
            get { return true; }
        }

        #endregion
    }
}
