using System;
using System.IO;

namespace MathWorks.MIDELOR.NET.WebFigures {
    /// <summary>Resource file not found within this .NET assembly</summary>
    internal class UnableToAccessEmbeddedResourceException : FileLoadException {
        /// <summary>
        /// A FileLoadException, so callers catching IOException also receive missing embedded
        /// resources.
        /// </summary>
        public UnableToAccessEmbeddedResourceException(string message) : base(message) { }

        /// <summary>Resource file not found within this .NET assembly, with a message and the exception that caused this one.</summary>
        public UnableToAccessEmbeddedResourceException(string message, Exception innerException) : base(message, innerException) { }
    }
}
