using System;
using System.IO;
using System.Web;
using System.Web.SessionState;

namespace MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Http { 
    /// <summary>
    /// Http Handler for serving Image files embedded within this .NET assembly.
    /// </summary>
    public class ResourceHttpHandler : IHttpHandler, IRequiresSessionState {

	#region IHttpHandler Members

	/*
	 * The Image Files should be assigned to the virtual path of resources/images.
	 *
	 * So if an image file was located in resources/image/a.png, there would be
	 * a wildcard mapping registered to the ResourceHttpHandler on resources/image/
	 * as the virtual path root.
	 */
	public void ProcessRequest(HttpContext context) {

	    MWLogInstance logInstance = new MWLogInstance("ResourceHttpHandler", "ProcessRequest", context.Session.SessionID);

	    try {
		
		DateTime startTime = WebFigureServiceLogger.Entering(logInstance);

		string path = context.Request.QueryString["path"];
		if ( path != null && path.Length > 0 ) { 
		    // Shares the resources.javascript prefix with the script handler, e.g. /images/a.png
		    // gives MathWorks.MIDELOR.NET.WebFigures.Service.resources.javascript.images.a.png.
		    string imageFile = "MathWorks.MIDELOR.NET.WebFigures.Service.resources.javascript" + path.Replace("/", ".");
		    WebFigureServiceLogger.Info(logInstance, "Hosting resource: " + imageFile);

		    // An unknown name yields a null stream, so ReadFully throws and the catch below only
		    // logs it.
		    using (Stream imageFileStream = ResourceHelper.GetResourceStream(imageFile)) {
			context.Response.Clear();
			context.Response.BinaryWrite(ReadFully(imageFileStream));
		    }
		    context.Response.Cache.SetCacheability(HttpCacheability.Public);
		    context.Response.BufferOutput = false;

		    // Handle css files specially
		    string extension = path.Substring(path.LastIndexOf(".") + 1);
		    if (extension == "css") {
			context.Response.ContentType = "text/css";
		    }
		}

		WebFigureServiceLogger.Exiting(logInstance, startTime);
	    } catch (Exception ex) {
		WebFigureServiceLogger.Throwing(logInstance, ex);
	    }        
	}

	/// <summary>
	/// Reads to the end of the stream, doubling the buffer whenever it fills. E.g. 40000 bytes fill
	/// 32768, the buffer grows to 65536, and the result is trimmed to 40000.
	/// </summary>
	private byte[] ReadFully(Stream stream) {
	    int initialLength = 32768;
	    byte[] buffer = new byte[initialLength];
	    int read = 0;

	    int chunk;
	    while ((chunk = stream.Read(buffer, read, buffer.Length - read)) > 0) {
		read += chunk;

		// If we've reached the end of our buffer, check to see if there's
		// any more information
		if (read == buffer.Length) {
		    // Probing one byte lets a stream of exactly the buffer size return the buffer without
		    // a copy.
		    int nextByte = stream.ReadByte();

		    // End of stream? If so, we're done
		    if (nextByte == -1) {
			return buffer;        
		    }

		    // Nope. Resize the buffer, put in the byte we've just
		    // read, and continue
		    byte[] newBuffer = new byte[buffer.Length * 2];
		    Array.Copy(buffer, newBuffer, buffer.Length);
		    // The probed byte goes at index read, right after the old contents.
		    newBuffer[read] = (byte)nextByte;
		    buffer = newBuffer;
		    read++;
		}
	    }
	    // Buffer is now too big. Shrink it.
	    byte[] ret = new byte[read];
	    Array.Copy(buffer, ret, read);
	    return ret;
	}


	/// <summary>
	/// The handler holds no per-request fields, so one instance can serve every request.
	/// </summary>
	public bool IsReusable {
	    get { return true; }
	}

	#endregion
    }
}
