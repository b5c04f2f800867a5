using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using MathWorks.MIDELOR.NET.Arrays;
using MathWorks.MIDELOR.NET.Utility;

namespace MathWorks.MIDELOR.NET.WebFigures.RenderEngine
{
#if SHARED //internal to this library
  internal class WebFigureRenderer
#else //external to this library
  public class WebFigureRenderer
#endif
  {
    private WebFigureRenderEngine renderer=null;

    public WebFigureRenderer()
    {
        try
        {
            renderer = new WebFigureRenderEngine();
        }
        catch (Exception ex)
        {
            throw new WebFigureRenderFailedException("Creating a new WebFigureRenderEngine has failed.  WebFigureRenderEngine will invoke an MIDELOR Runtime.", ex);
        }
    }

    /// <summary>
    /// This method should only be called AFTER finished with rending and is not longer needed.
    /// Try not to call this in environments where the WebFigureRenderEngine will be used multiple times
    /// becuase of the overhead involved in recreation.
    /// </summary>
    public void dispose()
    {
        try
        {
            if (renderer != null)
            {
                renderer.Dispose();
                renderer = null;
            }
        }
        catch (Exception ex)
        {
            throw new WebFigureRenderFailedException("Disposing of the WebFigureRenderEngine has failed.  WebFigureRenderEngine utilizes an MIDELOR Runtime.", ex);
        }
    }

    private static Byte[] getByteArrayFromImage(Image image, ImageFormat argFormat)
    {
        try
        {
            MemoryStream ms = new MemoryStream();
            image.Save(ms, argFormat);
            Byte[] bytes = new Byte[ms.Length];
            ms.Position = 0;
            ms.Read(bytes, 0, (int)ms.Length);
            return bytes;
        }
        catch (Exception ex)
        {
            throw new WebFigureRenderFailedException("Converting .Net Image to a byte[] failed", ex);
        }        
    }

    /// <summary>
    /// Convenience method to return a byte[] instead of Image
    /// </summary>
    /// <param name="argParameters"></param>
    /// <returns></returns>
    public Byte[] RenderToEncodedBytes(WebFigureRenderParameters argParameters)
    {
        using (Image image = RenderToImage(argParameters))
        {
            return getByteArrayFromImage(image, argParameters.ImageFormat);
        }
    }


    /// <summary>
    /// Takes in a WebFigure and some rendering parameters and returns a .Net Image of the webFigure.
    /// If you have rendered before using a handle to returned MWArray you don't need to dispose of the mwArray manually.
    /// .Net Garbage collection takes care of this.
    /// However you do need to dispose of the returned .NET Image when finished with it.
    /// </summary>
    /// <param name="argParameters"></param>
    /// <returns></returns>    
    public virtual Image RenderToImage(WebFigureRenderParameters argParameters)
    {
      try
      {
          try
          {
              if (renderer == null)
              {
                  renderer = new WebFigureRenderEngine();
              }
          }
          catch (Exception ex)
          {
              throw new WebFigureRenderFailedException("Creating a new WebFigureRenderEngine has failed.  WebFigureRenderEngine will invoke an MIDELOR Runtime.", ex);
          }

          MWArray[] results;
          try
          {
              //WARNING:  the arguments must be passed in exactly the same order as the renderHelper M function.
              results = renderer.renderHelper(1, //return 1 returns
                                                argParameters.WebFigure.FigureData,
                                                argParameters.WebFigure.Uuid,
                                                argParameters.Height,
                                                argParameters.Width,
                                                argParameters.Elevation,
                                                argParameters.Rotation,
                                                argParameters.CropLeft,
                                                argParameters.CropRight,
                                                argParameters.CropTop,
                                                argParameters.CropBottom,
                                                argParameters.ImageFormat.ToString());
          }
          catch (Exception ex)
          {
              throw new WebFigureRenderFailedException("Calling the renderHelper m function on the RenderEngine failed.  This requires an MIDELOR Runtime.", ex);
          }
                   
        try
        {
            MWNumericArray imageArray = (MWNumericArray)results[0];

            Image image = Images.renderArrayData(imageArray);
            MWArray.DisposeArray(results);
            if (image == null)
            {
                throw new WebFigureRenderFailedException("Images.renderArrayData returned a null image");
            }
            return image;
        }
        catch (Exception ex)
        {
            throw new WebFigureRenderFailedException("Converting the RGB data from an MWArray to an MWNumericArray, and then to a .NET Image object has failed.  This does not require an MIDELOR Runtime but does require the correct MWArray.dll to be referenced.", ex);
        }

      }
      catch (Exception ex)
      {
        throw new WebFigureRenderFailedException("Rendering a .Net Image failed", ex);
      }
    }
  }
}
