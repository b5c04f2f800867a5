using System;
using MathWorks.MIDELOR.NET.Utility;

namespace MathWorks.MIDELOR.NET.WebFigures.Service {
    /// <summary>
    /// Raised when a state manager cannot be found. An optional inner exception can carry the
    /// underlying cause.
    /// </summary>
    internal class WebFigureStateManagerNotFoundException : ApplicationException {
        /// <summary>Exception that includes a message.</summary>
        public WebFigureStateManagerNotFoundException(string message) : base(message) { }

        /// <summary>Exception that includes a message and an inner exception.</summary>
        public WebFigureStateManagerNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
