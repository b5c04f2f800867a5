/*
 * Defines an ArgumentException subtype, so any handler that catches ArgumentException also catches
 * this one.
 */
using System;

namespace MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Http
{
  internal class WebFigureServiceMissingInputsException : ArgumentException
  {
    public WebFigureServiceMissingInputsException(String message) : base(message) { }
    public WebFigureServiceMissingInputsException(String message, Exception innerException) : base(message, innerException) { } 
  }
}
