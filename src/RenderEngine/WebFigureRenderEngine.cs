using System;
using System.Reflection;
using MathWorks.MIDELOR.NET.Arrays;
using MathWorks.MIDELOR.NET.Utility;

namespace MathWorks.MIDELOR.NET.WebFigures.RenderEngine
{
  /// <summary>
  /// Wraps the packaged renderHelper function. It derives from MarshalByRefObject so callers in
  /// another AppDomain get a reference to it rather than a copy. Every instance uses the one static
  /// runtime.
  /// </summary>
  public class WebFigureRenderEngine : System.MarshalByRefObject, 
    MathWorks.MIDELOR.NET.WebFigures.IRenderEngine.IWebFigureRenderEngine, System.IDisposable
  {
    /// <summary>
    /// Shared by all instances and never released here. It stays null only when ex_ is set.
    /// </summary>
    private static MWMCR mcr = null;
    /// <summary>
    /// Holds the load failure, if any, for the instance constructor to rethrow. It is written only
    /// by the static constructor.
    /// </summary>
    private static System.Exception ex_ = null;
    /// <summary>
    /// Guards Dispose(bool) so the body runs only once, whether Dispose or the finalizer gets there
    /// first.
    /// </summary>
    private bool disposed = false;

    /// <summary>
    /// Runs once per AppDomain, before the first instance or static use. Every failure is kept in
    /// ex_ rather than thrown, so the type stays loadable and each constructor call reports the
    /// cause itself.
    /// </summary>
    static WebFigureRenderEngine()
    {
      // If the runtime application is not initialized, no load is tried at all, and every later
      // construction fails with the ApplicationException below.
      if (MWMCR.MCRAppInitialized)
      {
        try
        {
          Assembly assembly= Assembly.GetExecutingAssembly();
          
          string ctfFilePath= assembly.Location;
          
          // Finds the last directory separator of the platform so the file name can be cut off
          // the assembly path.
          int lastDelimiter= ctfFilePath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
          
          // Keeps only the directory, with no trailing separator, e.g.
          // "C:\app\bin\RenderEngine.dll" becomes "C:\app\bin".
          ctfFilePath= ctfFilePath.Remove(lastDelimiter, (ctfFilePath.Length - lastDelimiter));
          
          string ctfFileName = "RenderEngine.ctf";

          System.IO.Stream embeddedCtfStream = null;
            
          String[] resourceStrings = assembly.GetManifestResourceNames();
              
          // Uses Contains rather than equality so a resource name with a prefix still matches. The
          // break keeps only the first match in the order GetManifestResourceNames returns.
          foreach (String resourceString in resourceStrings)
          {
            if (resourceString.Contains(ctfFileName))
            {
              embeddedCtfStream = assembly.GetManifestResourceStream(resourceString);
              break;
            }
          }
          // If no resource matched, embeddedCtfStream is still null and is passed on as null. The
          // runtime is built once and stored statically, so all instances share it.
          mcr = new MWMCR("", ctfFilePath, embeddedCtfStream, true);
        }
        catch(Exception ex)
        {
          // Keeps the real cause as InnerException so it is not lost when instance constructors
          // rethrow.
          ex_ = new System.Exception("MWArray assembly failed to be initialized", ex);
        }
      }
      else
      {
        ex_ = new System.ApplicationException("MWArray assembly could not be initialized");
      }
    }
    
    /// <summary>
    /// Rethrows the error saved by the static constructor. So any instance that is actually built
    /// has a non-null mcr, and the renderHelper methods need no null check.
    /// </summary>
    public WebFigureRenderEngine()
    {
      if(ex_ != null)
      {
        // The same exception object is thrown on every attempt, so its stack trace is reset each
        // time; the original cause stays in InnerException.
        throw ex_;
      }
    }
    

    /// <summary>
    /// Finalizer path: disposing is false, so only unmanaged state may be touched here.
    /// </summary>
    ~WebFigureRenderEngine()
    {
      Dispose(false);
    }


    public void Dispose()
    {
      Dispose(true);
      // Dispose(true) has already run, so the finalizer is skipped.
      System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only flips the flag. The shared runtime in mcr is not released, because other instances may
    /// still be using it.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        this.disposed = true;
      }
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function.
    /// </summary> 
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray renderHelper()
    {
									  // An empty array selects the call with no inputs, so
									  // renderHelper gets zero arguments and returns its first
									  // output.
									  return mcr.EvaluateFunction("renderHelper", new MWArray[]{});
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function.
    /// </summary> 
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray renderHelper(MWArray serialized)
    {
									  // Arguments are positional: serialized, id, height, width,
									  // elevation, rotation, cropLeft, cropRight, cropTop,
									  // cropBottom, imageFormat. Each longer overload adds one
									  // more at the end. To pass a later one, every earlier one
									  // must be given too, and any omitted trailing ones are
									  // simply not sent.
									  return mcr.EvaluateFunction("renderHelper", serialized);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function.
    /// </summary> 
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray renderHelper(MWArray serialized, MWArray id)
    {
									  return mcr.EvaluateFunction("renderHelper", serialized, id);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function.
    /// </summary> 
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray renderHelper(MWArray serialized, MWArray id, MWArray height)
    {
									  return mcr.EvaluateFunction("renderHelper", serialized, id, 
                                     height);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function.
    /// </summary> 
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray renderHelper(MWArray serialized, MWArray id, MWArray height, 
                                MWArray width)
    {
									  return mcr.EvaluateFunction("renderHelper", serialized, id, height, 
                                     width);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function.
    /// </summary> 
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray renderHelper(MWArray serialized, MWArray id, MWArray height, 
                                MWArray width, MWArray elevation)
    {
									  return mcr.EvaluateFunction("renderHelper", serialized, id, height, 
                                     width, elevation);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function.
    /// </summary> 
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray renderHelper(MWArray serialized, MWArray id, MWArray height, 
                                MWArray width, MWArray elevation, MWArray rotation)
    {
									  return mcr.EvaluateFunction("renderHelper", serialized, id, height, 
                                     width, elevation, rotation);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function.
    /// </summary> 
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray renderHelper(MWArray serialized, MWArray id, MWArray height, 
                                MWArray width, MWArray elevation, MWArray rotation, 
                                MWArray cropLeft)
    {
									  return mcr.EvaluateFunction("renderHelper", serialized, id, height, 
                                     width, elevation, rotation, cropLeft);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function.
    /// </summary> 
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray renderHelper(MWArray serialized, MWArray id, MWArray height, 
                                MWArray width, MWArray elevation, MWArray rotation, 
                                MWArray cropLeft, MWArray cropRight)
    {
									  return mcr.EvaluateFunction("renderHelper", serialized, id, height, 
                                     width, elevation, rotation, cropLeft, 
                                     cropRight);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function.
    /// </summary> 
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray renderHelper(MWArray serialized, MWArray id, MWArray height, 
                                MWArray width, MWArray elevation, MWArray rotation, 
                                MWArray cropLeft, MWArray cropRight, 
                                MWArray cropTop)
    {
									  return mcr.EvaluateFunction("renderHelper", serialized, id, height, 
                                     width, elevation, rotation, cropLeft, 
                                     cropRight, cropTop);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function.
    /// </summary> 
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray renderHelper(MWArray serialized, MWArray id, MWArray height, 
                                MWArray width, MWArray elevation, MWArray rotation, 
                                MWArray cropLeft, MWArray cropRight, 
                                MWArray cropTop, MWArray cropBottom)
    {
									  return mcr.EvaluateFunction("renderHelper", serialized, id, height, 
                                     width, elevation, rotation, cropLeft, 
                                     cropRight, cropTop, cropBottom);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function.
    /// </summary> 
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray renderHelper(MWArray serialized, MWArray id, MWArray height, 
                                MWArray width, MWArray elevation, MWArray rotation, 
                                MWArray cropLeft, MWArray cropRight, 
                                MWArray cropTop, MWArray cropBottom, 
                                MWArray imageFormat)
    {
									  // The eleven-input form is the longest. No overload passes
									  // more inputs unless the argsIn array form is used.
									  return mcr.EvaluateFunction("renderHelper", serialized, id, height, 
                                     width, elevation, rotation, cropLeft, 
                                     cropRight, cropTop, cropBottom, 
                                     imageFormat);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function.
    /// </summary> 
    /// <param name="numArgsOut"> The desired number of arguments to
    /// be returned by the function</param>
    /// <returns>An array of length "numArgsOut" containing the
    /// output arguments.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray[] renderHelper(int numArgsOut)
    {
									  // Returns an array of numArgsOut outputs instead of only the
									  // first. With zero inputs, the empty array again means no
									  // arguments are sent.
									  return mcr.EvaluateFunction(numArgsOut, "renderHelper", new MWArray[]{});
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function. 
    /// </summary> 
    /// <param name="numArgsOut"> The desired number of arguments to
    /// be returned by the function</param>
    /// <returns>An array of length "numArgsOut" containing the
    /// output arguments.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray[] renderHelper(int numArgsOut, MWArray serialized)
    {
									  // Same positional order as the single-output overloads.
									  // numArgsOut only sets how many outputs are asked for, not
									  // how many inputs are sent.
									  return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function. 
    /// </summary> 
    /// <param name="numArgsOut"> The desired number of arguments to
    /// be returned by the function</param>
    /// <returns>An array of length "numArgsOut" containing the
    /// output arguments.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray[] renderHelper(int numArgsOut, MWArray serialized, 
                                  MWArray id)
    {
									  return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, 
                                     id);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function. 
    /// </summary> 
    /// <param name="numArgsOut"> The desired number of arguments to
    /// be returned by the function</param>
    /// <returns>An array of length "numArgsOut" containing the
    /// output arguments.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray[] renderHelper(int numArgsOut, MWArray serialized, 
                                  MWArray id, MWArray height)
    {
									  return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, 
                                     id, height);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function. 
    /// </summary> 
    /// <param name="numArgsOut"> The desired number of arguments to
    /// be returned by the function</param>
    /// <returns>An array of length "numArgsOut" containing the
    /// output arguments.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray[] renderHelper(int numArgsOut, MWArray serialized, 
                                  MWArray id, MWArray height, MWArray width)
    {
									  return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, 
                                     id, height, width);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function. 
    /// </summary> 
    /// <param name="numArgsOut"> The desired number of arguments to
    /// be returned by the function</param>
    /// <returns>An array of length "numArgsOut" containing the
    /// output arguments.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray[] renderHelper(int numArgsOut, MWArray serialized, 
                                  MWArray id, MWArray height, MWArray width, 
                                  MWArray elevation)
    {
									  return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, 
                                     id, height, width, elevation);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function. 
    /// </summary> 
    /// <param name="numArgsOut"> The desired number of arguments to
    /// be returned by the function</param>
    /// <returns>An array of length "numArgsOut" containing the
    /// output arguments.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray[] renderHelper(int numArgsOut, MWArray serialized, 
                                  MWArray id, MWArray height, MWArray width, 
                                  MWArray elevation, MWArray rotation)
    {
									  return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, 
                                     id, height, width, elevation, rotation);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function. 
    /// </summary> 
    /// <param name="numArgsOut"> The desired number of arguments to
    /// be returned by the function</param>
    /// <returns>An array of length "numArgsOut" containing the
    /// output arguments.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray[] renderHelper(int numArgsOut, MWArray serialized, 
                                  MWArray id, MWArray height, MWArray width, 
                                  MWArray elevation, MWArray rotation, 
                                  MWArray cropLeft)
    {
									  return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, 
                                     id, height, width, elevation, rotation, 
                                     cropLeft);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function. 
    /// </summary> 
    /// <param name="numArgsOut"> The desired number of arguments to
    /// be returned by the function</param>
    /// <returns>An array of length "numArgsOut" containing the
    /// output arguments.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray[] renderHelper(int numArgsOut, MWArray serialized, 
                                  MWArray id, MWArray height, MWArray width, 
                                  MWArray elevation, MWArray rotation, 
                                  MWArray cropLeft, MWArray cropRight)
    {
									  return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, 
                                     id, height, width, elevation, rotation, 
                                     cropLeft, cropRight);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function. 
    /// </summary> 
    /// <param name="numArgsOut"> The desired number of arguments to
    /// be returned by the function</param>
    /// <returns>An array of length "numArgsOut" containing the
    /// output arguments.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray[] renderHelper(int numArgsOut, MWArray serialized, 
                                  MWArray id, MWArray height, MWArray width, 
                                  MWArray elevation, MWArray rotation, 
                                  MWArray cropLeft, MWArray cropRight, 
                                  MWArray cropTop)
    {
									  return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, 
                                     id, height, width, elevation, rotation, 
                                     cropLeft, cropRight, cropTop);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function. 
    /// </summary> 
    /// <param name="numArgsOut"> The desired number of arguments to
    /// be returned by the function</param>
    /// <returns>An array of length "numArgsOut" containing the
    /// output arguments.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray[] renderHelper(int numArgsOut, MWArray serialized, 
                                  MWArray id, MWArray height, MWArray width, 
                                  MWArray elevation, MWArray rotation, 
                                  MWArray cropLeft, MWArray cropRight, 
                                  MWArray cropTop, MWArray cropBottom)
    {
									  return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, 
                                     id, height, width, elevation, rotation, 
                                     cropLeft, cropRight, cropTop, 
                                     cropBottom);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function. 
    /// </summary> 
    /// <param name="numArgsOut"> The desired number of arguments to
    /// be returned by the function</param>
    /// <returns>An array of length "numArgsOut" containing the
    /// output arguments.</returns>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public MWArray[] renderHelper(int numArgsOut, MWArray serialized, 
                                  MWArray id, MWArray height, MWArray width, 
                                  MWArray elevation, MWArray rotation, 
                                  MWArray cropLeft, MWArray cropRight, 
                                  MWArray cropTop, MWArray cropBottom, 
                                  MWArray imageFormat)
    {
									  return mcr.EvaluateFunction(numArgsOut, "renderHelper", serialized, 
                                     id, height, width, elevation, rotation, 
                                     cropLeft, cropRight, cropTop, 
                                     cropBottom, imageFormat);
    }

    /// <summary> 
    /// Provides an interface for the renderHelper
    /// MIDELOR function. 
    /// </summary> 
    /// <param name="numArgsOut"> The desired number of arguments to
    /// be returned by the function</param>
    /// <param name="argsOut"> Array of MWArray output arguments</param>
    /// <param name="argsIn"> Array of MWArray input arguments</param>
    ///
    /// <remarks>
    /// 
    /// <para>
    /// M-Documentation:
    /// </para>
    /// <para>
    /// function renderHelper(X)
    /// </para>
    /// </remarks>
    ///
    public void renderHelper(int numArgsOut, ref MWArray[] argsOut, 
                             MWArray[] argsIn)
    {
        // In this library form the function name comes before numArgsOut, the reverse of the other
        // overloads. The outputs are written into argsOut rather than returned, and argsIn is
        // passed through as it is, so any number and order of inputs can be sent.
        mcr.EvaluateFunction("renderHelper", numArgsOut, ref argsOut, argsIn);
    }

    /// <summary> 
    /// Wait until all figures are closed before continuing.
    /// </summary>
    /// <remarks>
    /// If any of the created figures are not closed by the time
    /// WaitForFiguresToDie is called, it will block execution until all of
    /// the figures are closed. 
    /// </remarks>       
    public void WaitForFiguresToDie()
    {
        // Blocks the calling thread. It is called on the shared static runtime, not on anything
        // owned by this instance.
        mcr.WaitForFiguresToDie();
    }
  }
}
