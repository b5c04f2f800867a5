using System;

namespace MathWorks.MIDELOR.NET.WebFigures.Service {
    /// <summary>General Exception for WebFigure service loading and processing information errors.</summary>
    public class WebFigureLoadException : ApplicationException {

	/// <param name="message">The message describing the error.</param>
	public WebFigureLoadException (string message) : base(message) { }

	/// <summary>Constructs the exception, with a message and the exception that caused this one.</summary>
	/// <param name="message">The message describing the error.</param>
	/// <param name="innerException">The exception that cause this one to be thrown.</param>
	public WebFigureLoadException (string message, Exception innerException) : base(message, innerException) { }
    }
}
