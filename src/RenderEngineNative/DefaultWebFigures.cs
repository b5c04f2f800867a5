using System;
using System.Reflection;
using System.IO;
using MathWorks.MIDELOR.NET.Arrays;
using MathWorks.MIDELOR.NET.Utility;

#pragma warning disable 1591

namespace MathWorks.MIDELOR.NET.WebFigures.RenderEngineNative
{
  #if SHARED //internal to this library
  internal class DefaultWebFigures : MarshalByRefObject, IRenderEngineNative.IDefaultWebFiguresNative, IDisposable
  #else //external to this library
  public class DefaultWebFigures : MarshalByRefObject, IRenderEngineNative.IDefaultWebFiguresNative, IDisposable
  #endif
  {
    private static MWMCR mcr= null;
    private static Exception ex_= null;
    private bool disposed;

    static DefaultWebFigures()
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
    internal DefaultWebFigures()
    #else //external to this library
    public DefaultWebFigures()
    #endif
    {
      if(ex_ != null)
      {
        throw ex_;
      }
    }

    ~DefaultWebFigures()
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
    //  [WF] = LogoWF()
    // 

    /// <summary>
    /// Provides a single output, 0-input interface to the LogoWF M-function.
    /// </summary>
    /// <returns>Array containing value of variable WF.</returns>
    ///
    public object LogoWF()
    {
      return mcr.EvaluateFunction("LogoWF", new object[]{});
    }

    /// <summary>
    /// Provides the standard 0-input interface to the LogoWF M-function.
    /// </summary>
    /// <param name="numArgsOut">The desired number of function outputs (lhs arguments).</param>
    /// <returns>List of objects returned from the M-function.</returns>
    ///
    public object[] LogoWF(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "LogoWF", new object[]{});
    }

    /// <summary>
    /// Provides an interface to the LogoWF M-function in which the input and
    /// output arguments are passed as arrays of objects.
    /// </summary>
    /// <param name="numArgsOut">The desired number of function outputs.</param>
    /// <param name="argsOut">Array of function outputs (function returns & lhs arguments).</param>
    /// <param name="argsIn">Array of function inputs (rhs arguments)</param>
    /// <param name="varArgsIn">Array of additional input arguments.</param>
    ///
    [MIDELORSignature("LogoWF", 0, 1, 
    0)]
    protected void LogoWF(int numArgsOut, ref Object[] argsOut, Object[] argsIn, 
               params Object[] varArgsIn)
    {
      mcr.EvaluateFunctionForTypeSafeCall("LogoWF", numArgsOut, ref argsOut, argsIn, varArgsIn);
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
