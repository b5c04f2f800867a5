/*
 * Declares a writer that exposes rotation, elevation, width, height and background colour as
 * read-only values, and whose Write method returns its output as a string.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web;
using System.Web.UI;
using MathWorks.MIDELOR.NET.WebFigures.RenderEngine;
namespace MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Http.Writers
{
    internal interface IPropertiesWriter
    {
        Int32 Rotation { get; }

        Int32 Elevation { get; }

        Int32 Width { get; }

        Int32 Height { get; }

        String BackgroundColor { get; }

        String Write();
    }
}
