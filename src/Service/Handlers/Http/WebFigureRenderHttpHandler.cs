using System;
using System.Web;
using System.Web.SessionState;
using MathWorks.MIDELOR.NET.WebFigures.RenderEngine;
using MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Http.Error;
using System.Drawing.Imaging;

namespace MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Http
{
  /// <summary>
  /// Renders a webfigure to an image and writes it to the response.
  /// </summary>
  #if SHARED //internal to this library
  internal class WebFigureRenderHttpHandler : IHttpHandler, IRequiresSessionState
  #else //external to this library
  public class WebFigureRenderHttpHandler : IHttpHandler, IRequiresSessionState
  #endif
  {
    WebFigureRenderer renderer = null;

    /// <summary>
    /// Constructor
    /// </summary>
    public WebFigureRenderHttpHandler()
    {
      MWLogInstance instance = new MWLogInstance("WebFigureRenderHttpHandler", "Constructor");
      try
      {
        WebFigureServiceLogger.Info(instance, "Creating Renderer");
        renderer = new WebFigureRenderer();
      }
      catch (TypeInitializationException tie)
      {
          //Renderer can't be initialized internally.
        WebFigureServiceLogger.Throwing(instance, tie);
      }
      catch(WebFigureRenderFailedException wfe)
      {
        WebFigureServiceLogger.Throwing(instance, wfe);
      }
    }

    private bool paramPassed(String argStr)
    {
        if (argStr != null && argStr.Length > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Renders the requested webfigure and writes it to the response as an image.
    /// </summary>
    /// <param name="context"></param>
    public void ProcessRequest(HttpContext context)
    {
      MWLogInstance instance = new MWLogInstance("WebFigureRenderHttpHandler", "ProcessRequest", context.Session.SessionID);
      try
      {
        DateTime timeStart = WebFigureServiceLogger.Entering(instance);
        //WebFigureData retrieved here
        //Deserializing from FigureData done in Midelor.
        WebFigure wf = WebFigureHttpHandlerUtility.LoadWebFigure(context);
        
        if (wf == null)
        {
            throw new Exception("Webfigure CANNOT be null");
        }
        WebFigureRenderParameters parameters = new WebFigureRenderParameters(wf);

        try
        {
            if (paramPassed(context.Request.QueryString["elevation"]))
            {
                parameters.Elevation = Int32.Parse(context.Request.QueryString["elevation"]);
            }
            if (paramPassed(context.Request.QueryString["rotation"]))
            {
                parameters.Rotation = Int32.Parse(context.Request.QueryString["rotation"]);
            }
            if (paramPassed(context.Request.QueryString["height"]))
            {
                parameters.Height = Int32.Parse(context.Request.QueryString["height"]);
            }
            if (paramPassed(context.Request.QueryString["width"]))
            {
                parameters.Width = Int32.Parse(context.Request.QueryString["width"]);
            }
            if (paramPassed(context.Request.QueryString["cropLeft"]))
            {
                parameters.CropLeft = Int32.Parse(context.Request.QueryString["cropLeft"]);
            }
            if (paramPassed(context.Request.QueryString["cropRight"]))
            {
                parameters.CropRight = Int32.Parse(context.Request.QueryString["cropRight"]);
            }
            if (paramPassed(context.Request.QueryString["cropTop"]))
            {
                parameters.CropTop = Int32.Parse(context.Request.QueryString["cropTop"]);
            }
            if (paramPassed(context.Request.QueryString["cropBottom"]))
            {
                parameters.CropBottom = Int32.Parse(context.Request.QueryString["cropBottom"]);
            }
            if(paramPassed(context.Request.QueryString["imageFormat"])){
                System.Reflection.PropertyInfo formatProperty = typeof(ImageFormat).GetProperty(context.Request.QueryString["imageFormat"],
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase);
                if (formatProperty == null)
                {
                    throw new ArgumentException("Unknown image format");
                }
                parameters.ImageFormat = (ImageFormat)formatProperty.GetValue(null, null);
            }
            
            WebFigureServiceLogger.Info(instance, "Rendering with these parameters: " + parameters.ToString());
        }
        catch (ArgumentException ex)
        {
            WebFigureServiceLogger.Throwing(instance, ex);
            WebFigureErrorUtility.ErrorRedirect();
        }
        catch (FormatException ex)
        {
            WebFigureServiceLogger.Throwing(instance, ex);         
            WebFigureErrorUtility.ErrorRedirect();
        }
        catch (OverflowException ex)
        {
            WebFigureServiceLogger.Throwing(instance, ex);
            WebFigureErrorUtility.ErrorRedirect();
        }

        //Rendering
        byte[] b = null;

        try
        {
            if (renderer == null)
            {
                throw new WebFigureRenderFailedException("Renderer has not be initialized");
            }

            DateTime timeStartRenderingEncoding = WebFigureServiceLogger.Starting(instance, "Rendering And Encoding");
            //Rednering converted to a byte[]
            b = renderer.RenderToEncodedBytes(parameters);
            WebFigureServiceLogger.Finishing(instance, "Rendering And Encoding", timeStartRenderingEncoding);

            if (b == null)
            {
                throw new WebFigureRenderFailedException("Rendering returned no byte data to display");
            }
        }
        catch (WebFigureRenderFailedException ex)
        {
          WebFigureServiceLogger.Throwing(instance, ex);
          WebFigureErrorUtility.ErrorRedirect();
        }

        //Output
        ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == parameters.ImageFormat.Guid);
        context.Response.ContentType = codec == null ? "image/png" : codec.MimeType;
        context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
        context.Response.BufferOutput = false;
        context.Response.OutputStream.Write(b, 0, b.Length);
        WebFigureServiceLogger.Exiting(instance, timeStart);

      }
      catch (WebFigureNotFoundException ex)
      {
        WebFigureServiceLogger.Throwing(instance, ex);
        WebFigureErrorUtility.ErrorRedirect();
      }
      catch (WebFigureLoadException ex)
      {
        WebFigureServiceLogger.Throwing(instance, ex);
        WebFigureErrorUtility.ErrorRedirect();
      }
      catch (Exception ex)
      {
        WebFigureServiceLogger.Throwing(instance, ex);
        WebFigureErrorUtility.ErrorRedirect();
      }
    }

    /// <summary>
    /// You will need to configure this handler in the Web.config file of your 
    /// web and register it with IIS before being able to use it. For more information
    /// see the following link: http://go.microsoft.com/?linkid=8101007
    /// </summary>
    public bool IsReusable
    {
        get {
            return true; }
    }
  }
}
