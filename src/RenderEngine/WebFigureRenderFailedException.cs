using System;
using System.IO;

namespace MathWorks.MIDELOR.NET.WebFigures.RenderEngine {
    /// <summary>General Exception for WebFigure service loading and processing information errors.</summary>
    public class WebFigureRenderFailedException : FileLoadException {

        /// <summary>Render failed on server.</summary>
        public WebFigureRenderFailedException (string message) : base(message) { }

        /// <summary>Exception that includes a message and an inner exception.</summary>
        ///
        /// <param name="message">
        /// The message that describes the reason of this exception.
        /// </param>
        /// <param name="innerException">
        /// The exception that is the cause of this exception.
        /// </param>
        public WebFigureRenderFailedException (string message, Exception innerException) : base(message, innerException) { }
    }
}
