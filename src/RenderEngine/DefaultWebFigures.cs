using System;

namespace MathWorks.MIDELOR.NET.WebFigures.RenderEngine
{
#pragma warning disable 0436
  #region DefaultWebFigures
  /// <summary>
  /// The DefaultWebFigures class provides a CLS compliant interface to the M-functions
  /// contained in the files:
  /// <newpara></newpara>
  /// M-files.zip
  /// </summary>
  public class DefaultWebFigures : MarshalByRefObject, MathWorks.MIDELOR.NET.WebFigures.IRenderEngine.IDefaultWebFigures , IDisposable
  {
    #region Constructors

    /// <summary>
    /// The static constructor instantiates and initializes the MIDELOR Runtime instance.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.String.#ToUpperInvariant()")]
    
    static DefaultWebFigures()
    {
        // Runtime setup runs once per application domain. Failures are stored in ex_ instead of
        // thrown, so they surface from each instance constructor rather than as a
        // TypeInitializationException.
        if (MathWorks.MIDELOR.NET.Utility.MWMCR.MCRAppInitialized)
        {
            try
            {
                System.Reflection.Assembly assembly= System.Reflection.Assembly.GetExecutingAssembly();

                string ctfFilePath= assembly.Location;

                // Cuts the file name off to leave the directory, e.g. C:\bin\RenderEngine.dll
                // gives C:\bin (at the platform's directory separator).
                int lastDelimiter = ctfFilePath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);

                ctfFilePath = ctfFilePath.Remove(lastDelimiter, (ctfFilePath.Length - lastDelimiter));

                string ctfFileName = "RenderEngine.ctf";
                System.IO.Stream embeddedCtfStream = null;
                String[] resourceStrings = assembly.GetManifestResourceNames();
                  
                // Manifest names carry a namespace prefix, so the match is by substring. The first
                // match wins, and the stream stays null when none matches.
                foreach (String name in resourceStrings) 
                {
                    if (name.Contains(ctfFileName))
                    {
                        embeddedCtfStream = assembly.GetManifestResourceStream(name);
                        break;
                    }
                }
                mcr = new MathWorks.MIDELOR.NET.Utility.MWMCR("",
                                                             ctfFilePath, embeddedCtfStream, true);
            }
            catch(System.Exception ex)
            {
                ex_ = new System.Exception("MWArray assembly failed to be initialized", ex);
            }
        }
        else
        {
            // Without an initialized runtime application, every construction throws this
            // exception.
            ex_ = new System.ApplicationException("MWArray assembly could not be initialized");
        }
    }


    /// <summary>
    /// Constructs a new instance of the DefaultWebFigures class.
    /// </summary>
        public DefaultWebFigures()
        {
            // Rethrows the stored initialisation failure. The same exception object is thrown on
            // every attempt.
            if(ex_!= null)
                throw ex_;
        }

    /// <summary>
    /// Finalizes an instance of the DefaultWebFigures class. Allows an <see cref="T:System.Object" /> 
    /// to attempt to free resources and perform other cleanup operations before the 
    /// <see cref="T:System.Object" /> is reclaimed by garbage collection.
    /// </summary>
    ~DefaultWebFigures()
    {
        // Finalizer path, so disposing is false.
        Dispose(false);
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Provides a strongly-typed implementation of <see cref="T:System.IDisposable" /> so callers can explicitly 
    /// free resources.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        // After an explicit Dispose the finalizer is skipped.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases managed resources. 
    /// </summary>
    /// <param name="disposing">
    /// true</b> 
    /// if called via <see cref="o:DefaultWebFigures.Dispose()" />; 
    /// otherwise, <b>false</b>.
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
        // Only marks this instance disposed. mcr is static and shared by all instances, so it is
        // not released here.
        if (!disposed)
        {
            disposed = true;
        }
    }

    /// <summary>
    /// Calls the LogoWF M-function with no input arguments and returns its first output.
    /// </summary>
    /// <returns>The first output argument of LogoWF.</returns>
    public MathWorks.MIDELOR.NET.Arrays.MWArray LogoWF()
    {
        // mcr is null when initialisation failed, but in that case no instance exists, because the
        // constructor has already thrown.
        return mcr.EvaluateFunction("LogoWF", new MathWorks.MIDELOR.NET.Arrays.MWArray[]{});
    }

    /// <summary>
    /// Calls the LogoWF M-function with no input arguments.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <returns>The requested output arguments of LogoWF.</returns>
    public MathWorks.MIDELOR.NET.Arrays.MWArray[] LogoWF(int numArgsOut)
    {
        return mcr.EvaluateFunction(numArgsOut, "LogoWF", new MathWorks.MIDELOR.NET.Arrays.MWArray[]{});
    }

    /// <summary>
    /// Calls the LogoWF M-function with the given input arguments.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <param name="argsOut">Receives the output arguments.</param>
    /// <param name="argsIn">The input arguments.</param>
    public void LogoWF(int numArgsOut, ref MathWorks.MIDELOR.NET.Arrays.MWArray[] argsOut, MathWorks.MIDELOR.NET.Arrays.MWArray[] argsIn)
    {
        mcr.EvaluateFunction("LogoWF", numArgsOut, ref argsOut, argsIn);
    }

    /// <summary>
    /// Blocks until all figures created by this component have been closed.
    /// </summary>
    public void WaitForFiguresToDie()
    {
        mcr.WaitForFiguresToDie();
    }
    #endregion Methods

    #region Class Members
    /// <summary>
    /// Shared by every instance and assigned only by the static constructor.
    /// </summary>
    private static MathWorks.MIDELOR.NET.Utility.MWMCR mcr= null;
    private static System.Exception ex_= null;
    private bool disposed= false;
    #endregion Class Members
  }
  #endregion DefaultWebFigures
#pragma warning restore 0436
}
