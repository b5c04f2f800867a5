using System;

namespace MathWorks.MIDELOR.NET.WebFigures.Service {    
    /// <summary>
    /// Exception thrown due to the inability to find MathWorks named WebFigure in additional to the
    /// exception dealing with json loading and processing.
    /// </summary>
    public class WebFigureNotFoundException : WebFigureLoadException {
        /// <summary>Exception that includes a message.</summary>
        public WebFigureNotFoundException(string message) : base(message) { }

        /// <summary>Exception that includes a message and an inner exception.</summary>
        public WebFigureNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
