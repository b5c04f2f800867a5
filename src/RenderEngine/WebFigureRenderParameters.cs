using System;
using System.Drawing.Imaging;


/** 

WebFigureRenderParameters provides a POJO that contains webfigure data, elevation, rotation, width, height and
crop margins.  It is used in the WebFigureRenderHttpHandler and passed to WebFigureRenderer as a vehicle
to pass webfigure data and rendering parameters to rendering engine.

@brief POJO containing View perspective and a WebFigure to be used with 
@see RenderEngine
@ingroup WebFigures

*/

namespace MathWorks.MIDELOR.NET.WebFigures.RenderEngine
{
    /// <summary>
    /// WebFigureRenderHttpHandler uses this wrapper class to contain webfigure data, elevation, rotation, width, height and
    /// crop margins.  It is passed to WebFigureRenderer as a vehicle to pass this data to the rendering engine.
    /// </summary> 
  #if SHARED //internal to this library
  [Serializable()]
  internal class WebFigureRenderParameters
  #else //external to this library
  [Serializable()]
  public class WebFigureRenderParameters
  #endif
  {
    WebFigure webFigure;
    int currentWidth;
    int currentHeight;
    int currentRotation;
    int currentElevation;
    int cropLeft;
    int cropRight;
    int cropTop;
    int cropBottom;
    ImageFormat imageFormat = ImageFormat.Png;

    #if SHARED //internal to this library
    internal WebFigureRenderParameters(WebFigure argWebFigure)
    #else //external to this library
    public WebFigureRenderParameters(WebFigure argWebFigure)
    #endif
    {
        webFigure = argWebFigure;
        currentElevation = webFigure.Elevation;
        currentRotation = webFigure.Rotation;
        currentHeight = webFigure.Height;
        currentWidth = webFigure.Width;        
    }

    /// <summary>
    /// Copies the webfigure and all rendering parameters of another instance.
    /// </summary>
    /// <param name="argParams"></param>
    #if SHARED //internal to this library
    internal WebFigureRenderParameters(WebFigureRenderParameters argParams)
    #else //external to this library
    public WebFigureRenderParameters(WebFigureRenderParameters argParams)
    #endif
    {
        webFigure = argParams.webFigure;
        this.currentWidth = argParams.Width;
        this.currentHeight = argParams.Height;
        this.currentRotation = argParams.Rotation;
        this.currentElevation = argParams.Elevation;
        this.cropLeft = argParams.CropLeft;
        this.cropRight = argParams.CropRight;
        this.cropTop = argParams.CropTop;
        this.cropBottom = argParams.CropBottom;
        this.imageFormat = argParams.ImageFormat;
    }

    /// <summary>
    /// Print parameters, one per line.
    /// </summary>
    /// <returns></returns>

    public override String ToString()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.AppendLine(webFigure.ToString());
        sb.AppendLine("Width: " + this.currentWidth);
        sb.AppendLine("Height: " + this.currentHeight);
        sb.AppendLine("Rotation: " + this.currentRotation);
        sb.AppendLine("Elevation: " + this.currentElevation);
        sb.AppendLine("CropLeft: " + this.cropLeft);
        sb.AppendLine("CropRight: " + this.cropRight);
        sb.AppendLine("CropTop: " + this.cropTop);
        sb.AppendLine("CropBottom: " + this.cropBottom);
        sb.AppendLine("ImageFormat: " + this.imageFormat);
        return sb.ToString();
    }

    public WebFigure WebFigure
    {
        get { return this.webFigure; }
        set { this.webFigure = value; }
    }

    public ImageFormat ImageFormat
    {
        get { return this.imageFormat; }
        set { this.imageFormat = value; }
    }


    public int Width
    {
      get { return currentWidth; }
      set { currentWidth = value; }
    }

    public int Height
    {
      get { return currentHeight; }
      set { currentHeight = value; }
    }

    public int Rotation
    {
      get { 
          return currentRotation; }
      set { currentRotation = value; }
    }

    public int Elevation
    {
      get { return currentElevation; }
      set { currentElevation = value; }
    }

    public int CropLeft
    {
      get { return cropLeft; }
      set { cropLeft = value; }
    }

    public int CropRight
    {
      get { return cropRight; }
      set { cropRight = value; }
    }

    public int CropTop
    {
      get { return cropTop; }
      set { cropTop = value; }
    }

    public int CropBottom
    {
      get { return cropBottom; }
      set { cropBottom = value; }
    }    
  }
}
