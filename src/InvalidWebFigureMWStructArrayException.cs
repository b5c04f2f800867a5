using System;

namespace MathWorks.MIDELOR.NET.WebFigures {
    /// <summary>The given struct array does not describe a valid WebFigure.</summary>
    internal class InvalidWebFigureMWStructArrayException : ArgumentException {
        /// <summary>
        /// An ArgumentException, so general handlers of invalid arguments also catch it.
        /// </summary>
        public InvalidWebFigureMWStructArrayException(string message) : base(message) { }

        /// <summary>Exception that includes a message and an inner exception.</summary>
        public InvalidWebFigureMWStructArrayException(string message, Exception innerException) : base(message, innerException) { }
    }
}
