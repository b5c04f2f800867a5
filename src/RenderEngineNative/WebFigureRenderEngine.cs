using System;
using System.Reflection;
using System.IO;
using MathWorks.MIDELOR.NET.Arrays;
using MathWorks.MIDELOR.NET.Utility;

#pragma warning disable 1591

namespace MathWorks.MIDELOR.NET.WebFigures.RenderEngineNative
{
  #if SHARED //internal to this library
  internal class WebFigureRenderEngine : MarshalByRefObject, IRenderEngineNative.IWebFigureRenderEngineNative, IDisposable
  #else //external to this library
  public class WebFigureRenderEngine : MarshalByRefObject, IRenderEngineNative.IWebFigureRenderEngineNative, IDisposable
  #endif
  {
    private static MWMCR mcr= null;
    private static Exception ex_= null;
    private bool disposed;

    static WebFigureRenderEngine()
    {
      if (MWMCR.MCRAppInitialized)
      {
        try
        {
          Assembly assembly= Assembly.GetExecutingAssembly();

          string ctfFilePath= assembly.Location;

          int lastDelimiter= ctfFilePath.LastIndexOf(Path.DirectorySeparatorChar);

          ctfFilePath= ctfFilePath.Remove(lastDelimiter, (ctfFilePath.Length - lastDelimiter));

          string ctfFileName = "RenderEngine.ctf";

          Stream embeddedCtfStream= null;
          String[] resources = assembly.GetManifestResourceNames();
          foreach (String resource in resources)
          {
              if (resource.Contains(ctfFileName))
              {
                  embeddedCtfStream = assembly.GetManifestResourceStream(resource);
                  break;
              }
          }
          mcr = new MWMCR("", ctfFilePath, embeddedCtfStream, true);
        }
        catch (Exception ex)
        {
          ex_= new Exception("MWArray assembly failed to be initialized", ex);
        }
      }
      else
      {
        ex_= new ApplicationException("MWArray assembly could not be initialized");
      }
    }

    #if SHARED //internal to this library
    internal WebFigureRenderEngine()
    #else //external to this library
    public WebFigureRenderEngine()
    #endif
    {
      if(ex_ != null)
      {
        throw ex_;
      }
    }

    ~WebFigureRenderEngine()
    {
      Dispose(false);
    }

    public void Dispose()
    {
	Dispose(true);
	GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(Boolean disposing)
    {
	if (!this.disposed)
	{
	    this.disposed = true;
	}
    }

    // 
    // The functions bound below correspond to the M function
    //
    #region Function Body
    // 
    //  function renderHelper(serialized, id, height, width, elevation, ...
    //         rotation, cropLeft, cropRight, cropTop, cropBottom,imageFormat)
    // 
    // Possible calls:
    // 
    //     renderHelper
    //     renderHelper(serialized)
    //     renderHelper(serialized, id)
    //     renderHelper(serialized, id, height)
    //     renderHelper(serialized, id, height, width)
    //     renderHelper(serialized, id, height, width, elevation)
    //     renderHelper(serialized, id, height, width, elevation, rotation)
    //     renderHelper(serialized, id, height, width, elevation, rotation,...
    //            cropLeft)
    //     renderHelper(serialized, id, height, width, elevation, rotation,...
    //            cropLeft, cropRight)
    //     renderHelper(serialized, id, height, width, elevation, rotation,...
    //            cropLeft, cropRight, cropTop)
    //     renderHelper(serialized, id, height, width, elevation, rotation,...
    //            cropLeft, cropRight, cropTop, cropBottom)
    //     renderHelper(serialized, id, height, width, elevation, rotation,...
    //            cropLeft, cropRight, cropTop, cropBottom, imageFormat)
    // 

    /// <summary>
    /// Provides a single output, 0-input interface to the renderHelper M-function.
    /// </summary>
    /// <returns>Array containing value of variable ans.</returns>
    ///
    public object renderHelper()
    {
      return mcr.EvaluateFunction("renderHelper", new object[]{});
    }

    /// <summary>
    /// Provides a single output, 1-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="serialized">Input argument #1</param>
    /// <returns>Array containing value of variable ans.</returns>
    ///
    public object renderHelper(object serialized)
    {
      return mcr.EvaluateFunction("renderHelper", new object[]{serialized});
    }

    /// <summary>
    /// Provides a single output, 2-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <returns>Array containing value of variable ans.</returns>
    ///
    public object renderHelper(object serialized, object id)
    {
      return mcr.EvaluateFunction("renderHelper", new object[]{serialized, id});
    }

    /// <summary>
    /// Provides a single output, 3-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <returns>Array containing value of variable ans.</returns>
    ///
    public object renderHelper(object serialized, object id, object height)
    {
      return mcr.EvaluateFunction("renderHelper", new object[]{serialized, id, height});
    }

    /// <summary>
    /// Provides a single output, 4-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <param name="width">Input argument #4</param>
    /// <returns>Array containing value of variable ans.</returns>
    ///
    public object renderHelper(object serialized, object id, object height, 
                  object width)
    {
      return mcr.EvaluateFunction("renderHelper", new object[]{serialized, id, height, width});
    }

    /// <summary>
    /// Provides a single output, 5-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <param name="width">Input argument #4</param>
    /// <param name="elevation">Input argument #5</param>
    /// <returns>Array containing value of variable ans.</returns>
    ///
    public object renderHelper(object serialized, object id, object height, 
                  object width, object elevation)
    {
      return mcr.EvaluateFunction("renderHelper", new object[]{serialized, id, height, width, elevation});
    }

    /// <summary>
    /// Provides a single output, 6-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <param name="width">Input argument #4</param>
    /// <param name="elevation">Input argument #5</param>
    /// <param name="rotation">Input argument #6</param>
    /// <returns>Array containing value of variable ans.</returns>
    ///
    public object renderHelper(object serialized, object id, object height, 
                  object width, object elevation, object rotation)
    {
      return mcr.EvaluateFunction("renderHelper", new object[]{serialized, id, height, width, elevation, 
                                            rotation});
    }

    /// <summary>
    /// Provides a single output, 7-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <param name="width">Input argument #4</param>
    /// <param name="elevation">Input argument #5</param>
    /// <param name="rotation">Input argument #6</param>
    /// <param name="cropLeft">Input argument #7</param>
    /// <returns>Array containing value of variable ans.</returns>
    ///
    public object renderHelper(object serialized, object id, object height, 
                  object width, object elevation, object rotation, object cropLeft)
    {
      return mcr.EvaluateFunction("renderHelper", new object[]{serialized, id, height, width, elevation, 
                                            rotation, cropLeft});
    }

    /// <summary>
    /// Provides a single output, 8-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <param name="width">Input argument #4</param>
    /// <param name="elevation">Input argument #5</param>
    /// <param name="rotation">Input argument #6</param>
    /// <param name="cropLeft">Input argument #7</param>
    /// <param name="cropRight">Input argument #8</param>
    /// <returns>Array containing value of variable ans.</returns>
    ///
    public object renderHelper(object serialized, object id, object height, 
                  object width, object elevation, object rotation, object cropLeft, 
                  object cropRight)
    {
      return mcr.EvaluateFunction("renderHelper", new object[]{serialized, id, height, width, elevation, 
                                            rotation, cropLeft, cropRight});
    }

    /// <summary>
    /// Provides a single output, 9-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <param name="width">Input argument #4</param>
    /// <param name="elevation">Input argument #5</param>
    /// <param name="rotation">Input argument #6</param>
    /// <param name="cropLeft">Input argument #7</param>
    /// <param name="cropRight">Input argument #8</param>
    /// <param name="cropTop">Input argument #9</param>
    /// <returns>Array containing value of variable ans.</returns>
    ///
    public object renderHelper(object serialized, object id, object height, 
                  object width, object elevation, object rotation, object cropLeft, 
                  object cropRight, object cropTop)
    {
      return mcr.EvaluateFunction("renderHelper", new object[]{serialized, id, height, width, elevation, 
                                            rotation, cropLeft, cropRight, cropTop});
    }

    /// <summary>
    /// Provides a single output, 10-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <param name="width">Input argument #4</param>
    /// <param name="elevation">Input argument #5</param>
    /// <param name="rotation">Input argument #6</param>
    /// <param name="cropLeft">Input argument #7</param>
    /// <param name="cropRight">Input argument #8</param>
    /// <param name="cropTop">Input argument #9</param>
    /// <param name="cropBottom">Input argument #10</param>
    /// <returns>Array containing value of variable ans.</returns>
    ///
    public object renderHelper(object serialized, object id, object height, 
                  object width, object elevation, object rotation, object cropLeft, 
                  object cropRight, object cropTop, object cropBottom)
    {
      return mcr.EvaluateFunction("renderHelper", new object[]{serialized, id, height, width, elevation, 
                                            rotation, cropLeft, cropRight, cropTop, 
                                            cropBottom});
    }

    /// <summary>
    /// Provides a single output, 11-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <param name="width">Input argument #4</param>
    /// <param name="elevation">Input argument #5</param>
    /// <param name="rotation">Input argument #6</param>
    /// <param name="cropLeft">Input argument #7</param>
    /// <param name="cropRight">Input argument #8</param>
    /// <param name="cropTop">Input argument #9</param>
    /// <param name="cropBottom">Input argument #10</param>
    /// <param name="imageFormat">Input argument #11</param>
    /// <returns>Array containing value of variable ans.</returns>
    ///
    public object renderHelper(object serialized, object id, object height, 
                  object width, object elevation, object rotation, object cropLeft, 
                  object cropRight, object cropTop, object cropBottom, 
                  object imageFormat)
    {
      return mcr.EvaluateFunction("renderHelper", new object[]{serialized, id, height, width, elevation, 
                                            rotation, cropLeft, cropRight, cropTop, 
                                            cropBottom, imageFormat});
    }

    /// <summary>
    /// Provides the standard 0-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="numArgsOut">The desired number of function outputs (lhs arguments).</param>
    /// <returns>List of objects returned from the M-function.</returns>
    ///
    public object[] renderHelper(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "renderHelper", new object[]{});
    }

    /// <summary>
    /// Provides the standard 1-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="numArgsOut">The desired number of function outputs (lhs arguments).</param>
    /// <param name="serialized">Input argument #1</param>
    /// <returns>List of objects returned from the M-function.</returns>
    ///
    public object[] renderHelper(int numArgsOut, object serialized)
    {
      return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized);
    }

    /// <summary>
    /// Provides the standard 2-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="numArgsOut">The desired number of function outputs (lhs arguments).</param>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <returns>List of objects returned from the M-function.</returns>
    ///
    public object[] renderHelper(int numArgsOut, object serialized, object id)
    {
      return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, id);
    }

    /// <summary>
    /// Provides the standard 3-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="numArgsOut">The desired number of function outputs (lhs arguments).</param>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <returns>List of objects returned from the M-function.</returns>
    ///
    public object[] renderHelper(int numArgsOut, object serialized, object id, 
                  object height)
    {
      return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, id, height);
    }

    /// <summary>
    /// Provides the standard 4-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="numArgsOut">The desired number of function outputs (lhs arguments).</param>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <param name="width">Input argument #4</param>
    /// <returns>List of objects returned from the M-function.</returns>
    ///
    public object[] renderHelper(int numArgsOut, object serialized, object id, 
                  object height, object width)
    {
      return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, id, height, 
                                  width);
    }

    /// <summary>
    /// Provides the standard 5-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="numArgsOut">The desired number of function outputs (lhs arguments).</param>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <param name="width">Input argument #4</param>
    /// <param name="elevation">Input argument #5</param>
    /// <returns>List of objects returned from the M-function.</returns>
    ///
    public object[] renderHelper(int numArgsOut, object serialized, object id, 
                  object height, object width, object elevation)
    {
      return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, id, height, 
                                  width, elevation);
    }

    /// <summary>
    /// Provides the standard 6-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="numArgsOut">The desired number of function outputs (lhs arguments).</param>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <param name="width">Input argument #4</param>
    /// <param name="elevation">Input argument #5</param>
    /// <param name="rotation">Input argument #6</param>
    /// <returns>List of objects returned from the M-function.</returns>
    ///
    public object[] renderHelper(int numArgsOut, object serialized, object id, 
                  object height, object width, object elevation, object rotation)
    {
      return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, id, height, 
                                  width, elevation, rotation);
    }

    /// <summary>
    /// Provides the standard 7-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="numArgsOut">The desired number of function outputs (lhs arguments).</param>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <param name="width">Input argument #4</param>
    /// <param name="elevation">Input argument #5</param>
    /// <param name="rotation">Input argument #6</param>
    /// <param name="cropLeft">Input argument #7</param>
    /// <returns>List of objects returned from the M-function.</returns>
    ///
    public object[] renderHelper(int numArgsOut, object serialized, object id, 
                  object height, object width, object elevation, object rotation, 
                  object cropLeft)
    {
      return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, id, height, 
                                  width, elevation, rotation, cropLeft);
    }

    /// <summary>
    /// Provides the standard 8-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="numArgsOut">The desired number of function outputs (lhs arguments).</param>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <param name="width">Input argument #4</param>
    /// <param name="elevation">Input argument #5</param>
    /// <param name="rotation">Input argument #6</param>
    /// <param name="cropLeft">Input argument #7</param>
    /// <param name="cropRight">Input argument #8</param>
    /// <returns>List of objects returned from the M-function.</returns>
    ///
    public object[] renderHelper(int numArgsOut, object serialized, object id, 
                  object height, object width, object elevation, object rotation, 
                  object cropLeft, object cropRight)
    {
      return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, id, height, 
                                  width, elevation, rotation, cropLeft, cropRight);
    }

    /// <summary>
    /// Provides the standard 9-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="numArgsOut">The desired number of function outputs (lhs arguments).</param>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <param name="width">Input argument #4</param>
    /// <param name="elevation">Input argument #5</param>
    /// <param name="rotation">Input argument #6</param>
    /// <param name="cropLeft">Input argument #7</param>
    /// <param name="cropRight">Input argument #8</param>
    /// <param name="cropTop">Input argument #9</param>
    /// <returns>List of objects returned from the M-function.</returns>
    ///
    public object[] renderHelper(int numArgsOut, object serialized, object id, 
                  object height, object width, object elevation, object rotation, 
                  object cropLeft, object cropRight, object cropTop)
    {
      return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, id, height, 
                                  width, elevation, rotation, cropLeft, cropRight, 
                                  cropTop);
    }

    /// <summary>
    /// Provides the standard 10-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="numArgsOut">The desired number of function outputs (lhs arguments).</param>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <param name="width">Input argument #4</param>
    /// <param name="elevation">Input argument #5</param>
    /// <param name="rotation">Input argument #6</param>
    /// <param name="cropLeft">Input argument #7</param>
    /// <param name="cropRight">Input argument #8</param>
    /// <param name="cropTop">Input argument #9</param>
    /// <param name="cropBottom">Input argument #10</param>
    /// <returns>List of objects returned from the M-function.</returns>
    ///
    public object[] renderHelper(int numArgsOut, object serialized, object id, 
                  object height, object width, object elevation, object rotation, 
                  object cropLeft, object cropRight, object cropTop, object cropBottom)
    {
      return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, id, height, 
                                  width, elevation, rotation, cropLeft, cropRight, 
                                  cropTop, cropBottom);
    }

    /// <summary>
    /// Provides the standard 11-input interface to the renderHelper M-function.
    /// </summary>
    /// <param name="numArgsOut">The desired number of function outputs (lhs arguments).</param>
    /// <param name="serialized">Input argument #1</param>
    /// <param name="id">Input argument #2</param>
    /// <param name="height">Input argument #3</param>
    /// <param name="width">Input argument #4</param>
    /// <param name="elevation">Input argument #5</param>
    /// <param name="rotation">Input argument #6</param>
    /// <param name="cropLeft">Input argument #7</param>
    /// <param name="cropRight">Input argument #8</param>
    /// <param name="cropTop">Input argument #9</param>
    /// <param name="cropBottom">Input argument #10</param>
    /// <param name="imageFormat">Input argument #11</param>
    /// <returns>List of objects returned from the M-function.</returns>
    ///
    public object[] renderHelper(int numArgsOut, object serialized, object id, 
                  object height, object width, object elevation, object rotation, 
                  object cropLeft, object cropRight, object cropTop, object cropBottom, 
                  object imageFormat)
    {
      return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, id, height, 
                                  width, elevation, rotation, cropLeft, cropRight, 
                                  cropTop, cropBottom, imageFormat);
    }

    /// <summary>
    /// Provides an interface to the renderHelper M-function in which the input and
    /// output arguments are passed as arrays of objects.
    /// </summary>
    /// <param name="numArgsOut">The desired number of function outputs.</param>
    /// <param name="argsOut">Array of function outputs (function returns & lhs arguments).</param>
    /// <param name="argsIn">Array of function inputs (rhs arguments)</param>
    /// <param name="varArgsIn">Array of additional input arguments.</param>
    ///
    [MIDELORSignature("renderHelper", 11, 1, 
    0)]
    protected void renderHelper(int numArgsOut, ref Object[] argsOut, Object[] argsIn, 
               params Object[] varArgsIn)
    {
      mcr.EvaluateFunctionForTypeSafeCall("renderHelper", numArgsOut, ref argsOut, argsIn, varArgsIn);
    }

    #endregion

    /// <summary>
    /// Blocks until the figure windows opened by the MIDELOR Runtime have been closed.
    /// </summary>
    public void WaitForFiguresToDie()
    {
        mcr.WaitForFiguresToDie();

    }
  }
}
