using System;
using System.IO;

namespace MathWorks.MIDELOR.NET.WebFigures.Service {
    /// <summary>
    /// Derives from FileLoadException, an IOException, so handlers catching either also receive
    /// invalid render parameters.
    /// </summary>
    internal class WebFigureServiceInvalidRenderParametersException : FileLoadException {
        /// <summary>The parameters given for rendering a WebFigure are invalid.</summary>
        public WebFigureServiceInvalidRenderParametersException(string message) : base(message) { }

        /// <summary>Exception that includes a message and an inner exception.</summary>
        public WebFigureServiceInvalidRenderParametersException(string message, Exception innerException) : base(message, innerException) { }
    }
}
