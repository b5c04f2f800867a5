/*
 * Writes timestamped log entries for the WebFigure service to a text file for each application.
 * MWLogInstance carries the calling class, method and session id for each entry. The static
 * constructor reads the debug flag from web.config and the threshold level and log folder from
 * environment variables, then opens the file for appending. Every public logging method ends in
 * Log, which drops messages below the threshold and serializes writes with a lock.
 */
using System;
using System.Configuration;
using System.IO;
using System.Text;
using System.Web.Configuration;
using System.Web;

namespace MathWorks.MIDELOR.NET.WebFigures.Service {

    public class MWLogInstance {

        readonly private string callingClass;
        readonly private string callingMethod;
        readonly private string sessionId;
        
        public MWLogInstance(string argCallingClass, string argCallingMethod, string argSessionId) {
            callingClass = argCallingClass;
            callingMethod = argCallingMethod;
            sessionId = argSessionId;
        }

        public MWLogInstance(string argCallingClass, string argCallingMethod ) {
            callingClass = argCallingClass;
            callingMethod = argCallingMethod;
            sessionId = "Unknown Session Id";
        }

        public string CallingClass {
            get { 
                return callingClass;         
            }
        }

        public string CallingMethod {
            get {
                return callingMethod;
            }
        }

        public string SessionId {
            get {
                return sessionId;
            }
        }
    }

    public class WebFigureServiceLogger {

	static readonly private bool debug = false;
	static readonly private MWLoggerLevel logLevel;

	static readonly private string pathToLog;

	/// <summary>
	/// Stays null when no log location is configured; Log then builds each message but writes
	/// nothing.
	/// </summary>
	private static readonly StreamWriter logStreamWriter;

	public static bool isDebug() {
	    return debug;
	}

	static WebFigureServiceLogger() {
	    
	    MWLogInstance logInstance = new MWLogInstance("WebFigureServiceLogger", "Contstructor");

	    debug = getDebug();
	    logLevel = getLogLevel();
	    pathToLog = getPathToLog();


	    if (pathToLog != null) {
		try {
		    logStreamWriter = File.AppendText(pathToLog);
		} catch (System.ArgumentException ae) {
		    string msg = ResourceHelper.GetResource("IllegalCharacterInFilePath");
		    // A path with illegal characters is rethrown with a localized message; because this
		    // runs in a type initializer, callers see it as TypeInitializationException on first
		    // use of the logger.
		    throw new System.ArgumentException(msg, ae);
		}
	    }

	    Log(logInstance, "LogLevel set to " + logLevel.ToString(), MWLoggerLevel.information);
	    Log(logInstance, "Log Path set to " + pathToLog, MWLoggerLevel.information);
	}

	private static bool getDebug() {
	    bool result = false;
	    try {
		// Reads the compilation debug attribute of the application's web.config; any failure,
		// including having no current HTTP request, leaves debug false.
		System.Configuration.Configuration config = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
		ConfigurationSectionGroup systemWeb = config.SectionGroups["system.web"];
		CompilationSection cs = (CompilationSection)systemWeb.Sections["compilation"];
		result = cs.Debug;
	    } catch (Exception ) {
		// Could not obtain debug setting, assume it to be false.
		result = false;
	    }

	    return result;
	}

	private static MWLoggerLevel getLogLevel() {

	    string logLevel = Environment.GetEnvironmentVariable("mathworks.webfigures.logLevel");
	    MWLoggerLevel result;
	    if (logLevel != null && logLevel.Length > 0) {
		try {
		    // Matching ignores case, so SEVERE and severe both give MWLoggerLevel.severe; an
		    // unknown name falls back to warning.
		    result = (MWLoggerLevel)Enum.Parse(typeof(MWLoggerLevel), logLevel, true);
		} catch (System.ArgumentException ) {
		    result = MWLoggerLevel.warning;
		}
	    } else if (debug) {
		result = MWLoggerLevel.warning;
	    } else {
		result = MWLoggerLevel.warning;
	    }

	    return result;
	}

	private static string getPathToLog() {

	    string path = Environment.GetEnvironmentVariable("mathworks.webfigures.logLocation");
	    if (path == null || path.Length == 0) {
		return null;
	    }

	    // Remove surrounding quotes, just in case they are there
	    if (path.StartsWith("\"") && path.EndsWith("\"")) {
		path = path.Substring(1, path.Length - 2);        
	    }

	    // Add slash if user does not provide one
	    if (path.Length > 2 && !path.Substring(path.Length - 1).Equals("\\")) {
		path = path + "\\";        
	    }

            // Since we share a single MIDELOR (or application) path, simple name makes sense.
	    string applicationName = HttpContext.Current.Request.ApplicationPath.Replace("/", "");        

	    // Slashes are stripped from the application's virtual path, so /MyApp with C:\logs\ gives
	    // C:\logs\MyAppWFSLog.txt, and a root application gives just WFSLog.txt.
	    path = path + applicationName + "WFSLog.txt";
    
	    return path;    
	}

	/// <summary>
	/// Logs at severe level, then recurses into the inner exception chain, so each nested exception
	/// gets its own entry.
	/// </summary>
	public static void Throwing(MWLogInstance logInstance, Exception exception) {

	    StringBuilder exceptionMsg = new StringBuilder();
	    exceptionMsg.AppendLine("An Exception has occurred!  ");
	    exceptionMsg.AppendLine("Exception Source is: " + exception.Source);
	    exceptionMsg.AppendLine("Exception Message is: " + exception.Message);
	    exceptionMsg.AppendLine("Stack Trace is: " + exception.StackTrace);

	    Log(logInstance, exceptionMsg.ToString(), MWLoggerLevel.severe);            
	    if (exception.InnerException != null ) {
		Throwing(logInstance, exception.InnerException);    
	    }
	}

	public static void Warn(MWLogInstance logInstance, string message) {
	    Log(logInstance, message, MWLoggerLevel.warning);
	}

	public static void Info(MWLogInstance logInstance, string message) {
	    Log(logInstance, message, MWLoggerLevel.information);
	}

	/// <summary>
	/// The time returned here should be passed back to Exiting, which logs the elapsed span; both
	/// log at finer, so they appear only when the threshold is finer or lower.
	/// </summary>
	public static DateTime Entering(MWLogInstance logInstance) {
	    Log(logInstance, "Entering Method", MWLoggerLevel.finer);
	    return DateTime.Now;
	}

	public static void Exiting(MWLogInstance logInstance, DateTime startTime) {
	    DateTime endTime = DateTime.Now;
	    TimeSpan ts = endTime.Subtract(startTime);
	    Log(logInstance, "Exiting Method, it took " + ts.ToString() + " to complete. ", MWLoggerLevel.finer);
	}

	public static DateTime Starting(MWLogInstance logInstance, string activity) {
	    Log(logInstance, "Starting " + activity, MWLoggerLevel.finer);
	    return DateTime.Now;
	}

	public static void Finishing(MWLogInstance logInstance, string activity, DateTime startTime) {
	    DateTime endTime = DateTime.Now;
	    TimeSpan ts = endTime.Subtract(startTime);
	    Log(logInstance, "Finishing " + activity + ", it took " + ts.ToString() + " to complete. ", MWLoggerLevel.finer);
	}

	public static void Log(MWLogInstance logInstance, string message, MWLoggerLevel level) {

	    // Levels are compared by their enum values, and a message is dropped when its level is
	    // below the configured threshold.
	    if ( level < logLevel ) {
		return;
	    }

	    string logMessage = (DateTime.Now).ToString() + " *** Level: " + level.ToString() + "  " + logInstance.CallingClass
			+ "." + logInstance.CallingMethod + " for session: " + logInstance.SessionId + " \n message is: "
			+ message + "\n";

	    try {
		if (logStreamWriter != null) {
		    // Locking on the shared writer stops entries from concurrent requests from
		    // interleaving, and Flush after each write pushes the entry to the file at once.
		    lock (logStreamWriter) {                       
			logStreamWriter.Write(logMessage);
			logStreamWriter.Flush();
		    }
		}
	    } catch (Exception ex) {
		throw ex;
	    }
	}

	/// <summary>
	/// Closes the shared writer, if a log file was opened.
	/// </summary>
	public static void dispose() {
	    if (logStreamWriter != null) {
		logStreamWriter.Close();
	    }
	}
    }
}
