/*
 * Formats the rotation, elevation, width, height and background color passed to the base writer as
 * a JSONP call to jsoncallback.
 */
namespace MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Http.Writers
{
  internal class WebFigurePropertiesJSONWriter : DefaultPropertiesWriter
  {
    public WebFigurePropertiesJSONWriter(int argRotation, int argElevation, int argWidth, int argHeight, string argBackgroundColor)
      : base(argRotation, argElevation,argWidth,argHeight, argBackgroundColor)
    {
    }
    public override string Write()
    {
      // The rotation value is written under the key azimuth, and only the background color is
      // quoted.
      return "jsoncallback({\"azimuth\":" + Rotation + ",\"width\":" + Width + ",\"height\":" + Height + ",\"elevation\":" + Elevation + ",\"backgroundColor\":\"" + BackgroundColor + "\"});";
    }
  }
}
