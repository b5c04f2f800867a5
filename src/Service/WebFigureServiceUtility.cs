using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.Configuration;
using MathWorks.MIDELOR.NET.WebFigures.RenderEngine;
using MathWorks.MIDELOR.NET.Utility;

namespace MathWorks.MIDELOR.NET.WebFigures.Service
{
    /// <summary>
    /// This class is strictly a static class of methods that will allow for a simple interface into
    /// using the web figure servie.
    /// </summary>
    [Serializable()]
    public class WebFigureServiceUtility
    {
        /// <summary>
        /// This function will determine the WebFigureAttachType that was passed into the attachType variable.  This is needed to allow
        /// for a more simple interface into the WebFigure Service and this is allowing those less defined valued in the WebFigureAttachType
        /// allowing other code to simple pass in the string of the type they want and have
        /// </summary>
        /// <param name="attachType">The string name of the type of WebFigureAttachType</param>
        /// <returns>A resolved WebFigureAttachType based off of the string provided</returns>
        public static WebFigureAttachType resolveAttachType(String attachType)
        {
            // Setup logging and tracing
            MWLogInstance logInstance = new MWLogInstance("WebFigureServiceUtility", "resolveAttachType");
            try
            {
                // Enum.Parse is told to ignore case, so "Session", "SESSION" and "session" all
                // resolve to WebFigureAttachType.session.
                return (WebFigureAttachType)Enum.Parse(typeof(WebFigureAttachType), attachType, true);
            }
            catch (ArgumentException)
            {
                // Log Error
                WebFigureServiceLogger.Warn(logInstance, "String passed in is not one of the recognized WebFigureAttachType's so we will return unknown");
                // Any string that names no member falls back to unknown, which makes GetWebFigure
                // search every store instead of failing. A null string raises
                // ArgumentNullException, which this catch does not take.
                return WebFigureAttachType.unknown;
            }
        }

        /// <summary>
        /// This function will attempt to retrieve the WebFigure from the correct subsystem.  In addition it will return the default WebFigure
        /// when one is not found with the types of "id" being the string "DEFAULT_FIGURE" set as a private instance member of this class which
        /// has the value of "MathWorks.MIDELOR.NET.WebFigures.RenderEngine.DefaultWebFigures.LogoWF".  This will find the WebFigure no matter
        /// how it was stored or rather stored in any of the possible subsystems.
        /// </summary>
        /// <param name="argID">The name of the WebFigures to retrieve.</param>
        /// <returns>A deserialized WebFigures represented as a .NET class.</returns>
        public static WebFigure GetWebFigure(String argID)
        {
            // Passing unknown means the caller need not know where the figure was stored; the
            // search order is Session, then Application, then Cache.
            return GetWebFigure(argID, WebFigureAttachType.unknown);
        }

        /// <summary>
        /// Returns null when the id is found in no store, except for the default figure id when
        /// session state exists, which is built and stored on a miss. An explicit store that lacks
        /// the id also yields null and does not fall back to the others.
        /// </summary>
        public static WebFigure GetWebFigure(String argID, WebFigureAttachType attachType)
        {
            HttpContext oCurrentContext = HttpContext.Current;
            // If we don't have a now then throw an exception.

            WebFigure wfOut = null;

            // The lookup works only inside a live ASP.NET request; called from a background thread
            // or outside a request, HttpContext.Current is null.
            if (oCurrentContext == null)
            {
                throw new WebFigureStateManagerNotFoundException("HttpContext must not be null to use WebFiguresService.");
            }

            switch (attachType)
            {
                case WebFigureAttachType.session:
                    // With an explicit attach type the named store must exist; Assert.Test guards
                    // the indexer below from a null store.
                    Assert.Test((oCurrentContext.Session != null),
                        "Session State management must be available when manually indicating to use Session to WebFiguresService.");
                    if (oCurrentContext.Session[argID] != null)
                    {
                        wfOut = (WebFigure)oCurrentContext.Session[argID];
                    }
                    break;

                case WebFigureAttachType.application:
                    Assert.Test((oCurrentContext.Application != null),
                        "Application State management must be available when manually indicating to use Application to WebFiguresService.");
                    if (oCurrentContext.Application[argID] != null)
                    {
                        wfOut = (WebFigure)oCurrentContext.Application[argID];
                    }
                    break;

                case WebFigureAttachType.cache:
                    Assert.Test((oCurrentContext.Cache != null),
                        "Cache State management must be available when manually indicating to use Cache to WebFiguresService.");
                    if (oCurrentContext.Cache[argID] != null)
                    {
                        wfOut = (WebFigure)oCurrentContext.Cache[argID];
                    }
                    break;

                case WebFigureAttachType.unknown:
                    // The default logo id is looked up only in session state, never in Application
                    // or Cache. If session state is off, this branch leaves wfOut null.
                    if (argID.Equals(DEFAULT_FIGURE))
                    {
                        if (oCurrentContext.Session != null)
                        {
                            if (oCurrentContext.Session[argID] != null)
                            {
                                wfOut = (WebFigure)oCurrentContext.Session[argID];
                            }
                            else
                            {
                                // If we couldn't find the object in session state we need to load the DefaultWebFigure
                                // from the main engine
                                try
                                {
                                    // DefaultWebFigures is disposed right after LogoWF returns, so
                                    // the logo figure is built from the returned data and the
                                    // engine instance is not kept.
                                    using (DefaultWebFigures dwf = new DefaultWebFigures())
                                    {
                                        wfOut = new WebFigure(dwf.LogoWF());
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any failure from the render engine is wrapped so callers see
                                    // one exception type for a failed default load, with the cause
                                    // kept as the inner exception.
                                    throw new WebFigureLoadException("Unable to load the Default WebFigure.", ex);
                                }

                                // Storing the logo in session means the render engine is built
                                // once per session; later requests take the branch above.
                                oCurrentContext.Session[argID] = wfOut;
                            }
                        }
                    }
                    else // Find it in one of the three subsystems starting with the order Session, Application, Cache
                    {
                        // Each store is checked for null before indexing because session state may
                        // be off for the page, even though Application and Cache are normally
                        // present.
                        if (oCurrentContext.Session != null && oCurrentContext.Session[argID] != null)
                        {
                            wfOut = (WebFigure)oCurrentContext.Session[argID];
                        }
                        else if (oCurrentContext.Application != null && oCurrentContext.Application[argID] != null)
                        {
                            wfOut = (WebFigure)oCurrentContext.Application[argID];
                        }
                        else if (oCurrentContext.Cache != null && oCurrentContext.Cache[argID] != null)
                        {
                            wfOut = (WebFigure)oCurrentContext.Cache[argID];
                        }
                    }
                    break;
            }

            return wfOut;
        }

        /// <summary>
        /// This function will make sure that a default useable version of the WebFigure Service will be used for the page.
        /// </summary>
        /// <returns>
        /// This method will attempt to create an &lt;iframe&gt; HTML tag for placing into a web page. This method
        /// will return the text that should be placed inorder to properly point to the correct url for retrieving a WebFigures
        /// whether it was explicitly rendered on a graph or not.
        /// This method attempts to determine whether the WebFigure is being rendered for a Session, Application, or cache
        /// and how it should set up the &lt;iframe&gt;.
        /// If it doesn't find it AND if it is scoped as Session, the value returned will be for the default figure 
        /// that is shipped with the WebFiguresService
        /// </returns>
        public static String GetHTMLEmbedString(Unit height, Unit width)
        {
            // The default id with unknown scope makes the frame show the shipped logo figure when
            // nothing else was stored.
            return GetHTMLEmbedString(DEFAULT_FIGURE, "", WebFigureAttachType.unknown, height, width);
        }

        /// <summary>
        /// This function will make sure that a default useable version of the WebFigure Service will be used for the page.
        /// If it cannot determine where the WebFigure was stored at it will return the HTML String used for the default WebFigure.
        /// </summary>
        /// <returns>
        /// This method will attempt to create an &lt;iframe&gt; HTML tag for placing into a web page. This method
        /// will return the text that should be placed inorder to properly point to the correct url for retrieving a WebFigures
        /// whether it was explicitly rendered on a graph or not.
        /// This method attempts to determine whether the WebFigure is being rendered for a Session, Application, or cache
        /// and how it should set up the &lt;iframe&gt;.
        /// If it doesn't find it AND if it is scoped as Session, the value returned will be for the default figure 
        /// that is shipped with the WebFiguresService
        /// </returns>

        public static String GetHTMLEmbedString()
        {
            // An empty root asks GetHTMLEmbedString to derive the service root from the current
            // request URL; 420 by 560 is the default frame size.
            return GetHTMLEmbedString(DEFAULT_FIGURE, "", WebFigureAttachType.unknown, 420, 560);
        }


        /// <summary>
        /// This method will attempt to create an &lt;iframe&gt; HTML tag for placing into a web page. This method
        /// will return the text that should be placed inorder to properly point to the correct url for retrieving a WebFigures
        /// whether it was explicitly rendered on a graph or not.
        /// This method attempts to determine whether the WebFigure is being rendered for a Session, Application, or cache
        /// and how it should set up the &lt;iframe&gt;.
        /// If it doesn't find it AND if it is scoped as Session, the value returned will be for the default figure 
        /// that is shipped with the WebFiguresService
        /// </summary>
        /// <param name="argID">The name of the WebFigure to retrieve.</param>
        /// <returns>
        /// This method will attempt to create an &lt;iframe&gt; HTML tag for placing into a web page. This method
        /// will return the text that should be placed inorder to properly point to the correct url for retrieving a WebFigures
        /// whether it was explicitly rendered on a graph or not.
        /// This method attempts to determine whether the WebFigure is being rendered for a Session, Application, or cache
        /// and how it should set up the &lt;iframe&gt;.
        /// If it doesn't find it AND if it is scoped as Session, the value returned will be for the default figure 
        /// that is shipped with the WebFiguresService
        /// </returns>
        public static String GetHTMLEmbedString(String argID)
        {
            return GetHTMLEmbedString(argID, "", WebFigureAttachType.unknown, 420, 560);
        }

        /// <summary>
        /// This method will attempt to create an &lt;iframe&gt; HTML tag for placing into a web page. This method
        /// will return the text that should be placed inorder to properly point to the correct url for retrieving a WebFigures
        /// whether it was explicitly rendered on a graph or not.
        /// This method attempts to determine whether the WebFigure is being rendered for a Session, Application, or cache
        /// and how it should set up the &lt;iframe&gt;.
        /// If it doesn't find it AND if it is scoped as Session, the value returned will be for the default figure 
        /// that is shipped with the WebFiguresService
        /// </summary>
        /// <param name="argID">The name of the WebFigure to retrieve.</param>
        /// <returns>
        /// This method will attempt to create an &lt;iframe&gt; HTML tag for placing into a web page. This method
        /// will return the text that should be placed inorder to properly point to the correct url for retrieving a WebFigures
        /// whether it was explicitly rendered on a graph or not.
        /// This method attempts to determine whether the WebFigure is being rendered for a Session, Application, or cache
        /// and how it should set up the &lt;iframe&gt;.
        /// If it doesn't find it AND if it is scoped as Session, the value returned will be for the default figure 
        /// that is shipped with the WebFiguresService
        /// </returns>
        public static String GetHTMLEmbedString(String argID, WebFigureAttachType attachType)
        {
            return GetHTMLEmbedString(argID, "", attachType, 420, 560);
        }

        /// <summary>
        /// This method will attempt to create an &lt;iframe&gt; HTML tag for placing into a web page. This method
        /// will return the text that should be placed inorder to properly point to the correct url for retrieving a WebFigures
        /// whether it was explicitly rendered on a graph or not.
        /// This method attempts to determine whether the WebFigure is being rendered for a Session, Application, or cache
        /// and how it should set up the &lt;iframe&gt;.
        /// If it doesn't find it AND if it is scoped as Session, the value returned will be for the default figure 
        /// that is shipped with the WebFiguresService
        /// </summary>
        /// <param name="argID">The name of the WebFigure to retrieve.</param>
        /// <param name="height">The height of the &lt;iframe&gt;.</param>
        /// <param name="width">The width of the &lt;iframe&gt;.</param>
        /// <returns>
        /// This method will attempt to create an &lt;iframe&gt; HTML tag for placing into a web page. This method
        /// will return the text that should be placed inorder to properly pfoint to the correct url for retrieving a WebFigures
        /// whether it was explicitly rendered on a graph or not.
        /// This method attempts to determine whether the WebFigure is being rendered for a Session, Application, or cache
        /// and how it should set up the &lt;iframe&gt;.
        /// If it doesn't find it AND if it is scoped as Session, the value returned will be for the default figure 
        /// that is shipped with the WebFiguresService
        /// </returns>
        public static String GetHTMLEmbedString(String argID, Unit height, Unit width)
        {
            return GetHTMLEmbedString(argID, "", WebFigureAttachType.unknown, height, width);
        }

        /// <summary>
        /// This method will attempt to create an &lt;iframe&gt; HTML tag for placing into a web page. This method
        /// will return the text that should be placed inorder to properly point to the correct url for retrieving a WebFigures
        /// whether it was explicitly rendered on a graph or not.
        /// This method attempts to determine whether the WebFigure is being rendered for a Session, Application, or cache
        /// and how it should set up the &lt;iframe&gt;.
        /// If it doesn't find it AND if it is scoped as Session, the value returned will be for the default figure 
        /// that is shipped with the WebFiguresService
        /// </summary>
        /// <returns>
        /// This method will attempt to create an &lt;iframe&gt; HTML tag for placing into a web page. This method
        /// will return the text that should be placed inorder to properly point to the correct url for retrieving a WebFigures
        /// whether it was explicitly rendered on a graph or not.
        /// This method attempts to determine whether the WebFigure is being rendered for a Session, Application, or cache
        /// and how it should set up the &lt;iframe&gt;.
        /// </returns>
        public static String GetHTMLEmbedString(String argID, WebFigureAttachType attachType, Unit height, Unit width)
        {
            return GetHTMLEmbedString(argID, "", attachType, height, width);
        }
        
        /// <summary>
        /// Generates the HTML embed string to embed a WebFigure from another ULR.
        /// </summary>
        /// <param name="argID">The WebFigure ID.</param>
        /// <param name="argRoot">
        /// The WebFigure Service URL root.  Will add a trailing slash
        /// if one is not found.  Pass empty string to try auto detect
        /// the root url based on HttpContext.</param>
        /// <param name="attachType">The attach type for the WebFigure.</param>
        /// <param name="height">The height parameter for the WebFigure.</param>
        /// <param name="width">The width parameter for the WebFigure.</param>
        /// <returns>The Web ready embbed string.</returns>
        public static String GetHTMLEmbedString(String argID, 
            String argRoot,
            WebFigureAttachType attachType,
            Unit height, 
            Unit width)
        {
            // make sure argRoot ends with a trailing slash if needed
            if (argRoot != null &&
                argRoot.Length > 0 &&
                !argRoot.EndsWith("/"))
            {
                argRoot += "/";
            }

            // Generate the URL that we will use to embed in the iframe tag
            String url;

            // Make sure we have a working WFS at the given APP_ROOT
            if (validateWFSUrl(argRoot))
            {
                // Working WFS at the given root append
                // the url with the right url parameters
                url = 
                    argRoot + 
                    "__WebFigures.ashx?function=interface&id=" + 
                    HttpUtility.UrlEncode(argID) +
                    "&scope=" + HttpUtility.UrlEncode(attachType.ToString()) +
                    "&root=" + HttpUtility.UrlEncode(argRoot);
            }
            else
            {
                // WFS is broken, send the user to the 
                // WebFigure Service not found page
                String headerMsg = ResourceHelper.GetResource("WFSNotFunctioning");
                // On failure the frame points at an error page built from these resource messages
                // and the setup page resource name, not at the handler.
                String linkMsg = ResourceHelper.GetResource("WFSNotFunctioningLinkMsg");
                String attemptedUrl =
                    "MathWorks.MIDELOR.NET.WebFigures.Service.resources.html.SetupWebFigureService.html";

                // Generate the error url
                url = Service.Handlers.Http.Error.WebFigureErrorUtility.ErrorRedirectUrl(
                    headerMsg,
                    linkMsg, 
                    attemptedUrl);
            }

            // The src value is written without quotes, so the url must hold no spaces or quotes;
            // the id, scope and root are URL encoded for this reason. Unit.ToString gives forms
            // such as "420px".
            return
            "<iframe\tscrolling='no' frameborder='0' src =" +
                url +
                " width=\"" + width + "\"" +
                "height=\"" + height + "\"" +
            ">" +
            "</iframe>";
        }

        private static String ApplicationRoot
        {
            get
            {
                // Calculate the application root
                String appUrl = HttpContext.Current.Request.Url.OriginalString;

                // LastIndexOf returns -1 when there is no slash, so lastSlash is 0 and the empty
                // string is returned.
                int lastSlash = appUrl.LastIndexOf("/") + 1;
                if (lastSlash <= 0)
                {
                    return "";
                }
                else
                {
                    return appUrl.Remove(lastSlash);
                }

            }
        }

        /// <summary>
        /// This makes a live HTTP request to the handler each time an embed string is built, so
        /// page rendering waits on that round trip. It asks for function=resource with no path,
        /// which the handler answers with nothing to do.
        /// </summary>
        private static bool validateWFSUrl(String argRoot)
        {
            // Set up the application url from the application root
            string appUrl = 
                (argRoot != null && argRoot.Length > 0) ?
                     argRoot : ApplicationRoot;

            // Validate the url
            return validateUrl(appUrl + "__WebFigures.ashx?function=resource");
        }

        private static bool validateUrl(String url)
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                // Default credentials let the probe pass Windows authentication on the same
                // server.
                req.Credentials = CredentialCache.DefaultCredentials;
                HttpWebResponse res = (HttpWebResponse)req.GetResponse();

                // Only 200 counts as working. Error statuses such as 404 or 500 make GetResponse
                // throw a WebException, which is caught below.
                if (HttpStatusCode.OK == res.StatusCode)
                {
                    res.Close();
                    return true;
                }

                res.Close();
                return false;
            }
            catch (WebException)
            {
                // Any network or HTTP failure is reported as a missing service instead of being
                // passed on, so the page shows the setup error frame. Exceptions other than
                // WebException, such as a malformed url, still propagate.
                return false;
            }
            
        }
        

        #region Static Members

        /// <summary>
        /// This id is also the session key for the default logo figure; GetWebFigure compares
        /// against it with ordinal equality.
        /// </summary>
        private static String DEFAULT_FIGURE = "MathWorks.MIDELOR.NET.WebFigures.RenderEngine.DefaultWebFigures.LogoWF";


        #endregion

    }
}
