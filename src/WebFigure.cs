using System;

using MathWorks.MIDELOR.NET.Arrays;
using System.Drawing;
using System.Text;

namespace MathWorks.MIDELOR.NET.WebFigures
{
    // does not extent MWArray because we do not need any of the functionality provided by MWArray
    // it's really just a convenience wrapper for the things held within WebFigure struct
    //
    // this way we do not have to hold onto the MWArray, which will have to modified anyway
    [Serializable]
    public partial class WebFigure
    {
        private readonly string uuid;
        private readonly MWArray figData;
        private readonly int width;
        private readonly int height;
        private readonly int rotation;
        private readonly int elevation;
        private readonly double[] backgroundColor;

        /// <summary>
        /// Accepts any MWArray, but only a struct carrying every WebFigure field is passed on as a
        /// struct; anything else is passed on as null.
        /// </summary>
        public WebFigure(MWArray mwArray) : this(IsWebFigure(mwArray) ? (MWStructArray) mwArray : null)
        {
            // The array is disposed only after the chained constructor has run, so whatever fields
            // it copied out are read before disposal; a non-struct or incomplete input reaches
            // that constructor as null.
            MWArray.DisposeArray(mwArray);
        }

        /// <summary>
        /// Copies the seven WebFigure fields out of the struct; figData is copied whole, so it
        /// outlives the struct. A null or incomplete struct is refused.
        /// </summary>
        public WebFigure(MWStructArray mwStruct)
        {
            if (!IsWebFigure(mwStruct))
            {
                throw new InvalidWebFigureMWStructArrayException(
                    "A WebFigure needs a struct with the fields uuid, figData, width, height, rotation, elevation and backgroundColor.");
            }

            uuid = mwStruct["uuid"].ToString();
            figData = mwStruct["figData"].Clone();
            width = ((MWNumericArray) mwStruct["width"]).ToScalarInteger();
            height = ((MWNumericArray) mwStruct["height"]).ToScalarInteger();
            rotation = ((MWNumericArray) mwStruct["rotation"]).ToScalarInteger();
            elevation = ((MWNumericArray) mwStruct["elevation"]).ToScalarInteger();
            backgroundColor = ((MWNumericArray) mwStruct["backgroundColor"]).ToVector();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("UUID: " + uuid);
            sb.AppendLine("FigData: " + figData.ToString());
            sb.AppendLine("Default Width: " + width);
            sb.AppendLine("Default Height: " + height);
            sb.AppendLine("Default Rotation: " + rotation);
            sb.AppendLine("Default Elevation: " + elevation);
            sb.AppendLine("Default Background Color: " + string.Join(", ", backgroundColor));

            return sb.ToString();
        }


        // can an MWArray be used to construct a Web Figure
        private static bool IsWebFigure(MWArray mwArray)
        {
            return mwArray != null &&
                   mwArray is MWStructArray &&
                   IsWebFigure((MWStructArray) mwArray);
        }

        // can an Struct Array be used to construct a webfigure
        private static bool IsWebFigure(MWStructArray mwStruct)
        {
            return mwStruct != null &&
                   mwStruct["uuid"] != null &&
                   mwStruct["figData"] != null &&
                   mwStruct["width"] != null &&
                   mwStruct["height"] != null &&
                   mwStruct["rotation"] != null &&
                   mwStruct["elevation"] != null &&
                   mwStruct["backgroundColor"] != null;
        }

        public string Uuid
        {
            get { return uuid; }
        }

        public MWArray FigureData
        {
            get { return figData; }
        }

        public int Width
        {
            get { return width; }
        }

        public int Height
        {
            get { return height; }
        }

        public int Rotation
        {
            get { return rotation; }
        }

        public int Elevation
        {
            get { return elevation; }
        }

        /// <summary>
        /// Channels are scaled from 0..1 to 0..255 and rounded, e.g. {0.5, 1, 0} gives 128, 255, 0,
        /// which renders as "#80FF00".
        /// </summary>
        public string BackgroundColorStr
        {
            get
            {
                // Convert to RGB Color.
                int r = Convert.ToInt32(backgroundColor[0]*255);
                int g = Convert.ToInt32(backgroundColor[1]*255);
                int b = Convert.ToInt32(backgroundColor[2]*255);
                Color c = Color.FromArgb(r, g, b);
                return ColorTranslator.ToHtml(c);
            }
        }
    }
}
