// Stand-in for the two packaged functions that the MIDELOR Runtime would run, renderHelper and
// LogoWF (see Runtime.cs). It is not the real renderer: renderHelper draws a plain projection of a
// surface's mesh on a white ground.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using MathWorks.MIDELOR.NET.Arrays;

namespace MathWorks.MIDELOR.NET.Utility
{
    internal static class PackagedFunctions
    {
        private const int DefaultWidth = 560;
        private const int DefaultHeight = 420;
        private const int DefaultRotation = -37;
        private const int DefaultElevation = 30;

        /// <summary>
        /// Runs a function by name; a name it does not hold, or too many inputs, is refused as the
        /// runtime refuses them.
        /// </summary>
        internal static MWArray Evaluate(string functionName, MWArray[] argsIn)
        {
            int maxArgsIn = functionName == "renderHelper" ? 11 : functionName == "LogoWF" ? 0 : -1;
            if (maxArgsIn < 0)
            {
                throw new ArgumentException("Undefined function '" + functionName + "'.");
            }
            if (argsIn.Length > maxArgsIn)
            {
                throw new ArgumentException("Too many input arguments for " + functionName + ".");
            }
            return functionName == "LogoWF" ? (MWArray) LogoWF() : RenderHelper(argsIn);
        }

        /// <summary>
        /// The shipped logo figure: a surface computed on a 31 x 31 grid, with a new uuid.
        /// </summary>
        private static MWStructArray LogoWF()
        {
            double[,] surface = new double[31, 31];
            for (int row = 0; row < 31; row++)
            {
                for (int col = 0; col < 31; col++)
                {
                    double x = col / 5.0 - 3, y = row / 5.0 - 3;
                    surface[row, col] = 2 * Math.Exp(-(x - 1) * (x - 1) - y * y)
                                        - Math.Exp(-2 * ((x + 1) * (x + 1) + (y + 1) * (y + 1)))
                                        + 0.3 * Math.Sin(x) * Math.Cos(y);
                }
            }

            MWStructArray figure = new MWStructArray();
            figure["uuid"] = Guid.NewGuid().ToString();
            figure["figData"] = new MWNumericArray(surface);
            figure["width"] = DefaultWidth;
            figure["height"] = DefaultHeight;
            figure["rotation"] = DefaultRotation;
            figure["elevation"] = DefaultElevation;
            figure["backgroundColor"] = new MWNumericArray(new double[] { 1, 1, 1 });
            return figure;
        }

        /// <summary>
        /// renderHelper(serialized, id, height, width, elevation, rotation, cropLeft, cropRight,
        /// cropTop, cropBottom, imageFormat): an uint8 RGB array of the figure's surface, less the
        /// crop margins. Inputs left off take the logo figure, 420 x 560, its view and no crop.
        /// </summary>
        private static MWNumericArray RenderHelper(MWArray[] argsIn)
        {
            Func<int, double, double> number = (index, defaultValue) =>
                argsIn.Length > index ? ((MWNumericArray) argsIn[index]).ToScalarDouble() : defaultValue;

            MWArray serialized = argsIn.Length > 0 ? argsIn[0] : LogoWF()["figData"];
            int height = (int) number(2, DefaultHeight);
            int width = (int) number(3, DefaultWidth);
            double elevation = number(4, DefaultElevation) * Math.PI / 180;
            double rotation = number(5, DefaultRotation) * Math.PI / 180;
            int cropLeft = (int) number(6, 0), cropRight = (int) number(7, 0);
            int cropTop = (int) number(8, 0), cropBottom = (int) number(9, 0);

            Array heights = ((MWNumericArray) serialized).ToArray();
            int rows = heights.GetLength(0), cols = heights.GetLength(1);
            double[] values = ((MWNumericArray) serialized).ToVector();
            double low = values.Min(), range = values.Max() - low;

            // Grid and heights are scaled into a box of 2 x 2 x 1 and seen from the azimuth and
            // elevation in an orthographic view; the scale fits the box whatever the view.
            double scale = Math.Min(width, height) * 0.9 / 2 / 1.5;
            PointF[,] points = new PointF[rows, cols];
            double[,] depths = new double[rows, cols];
            double[,] levels = new double[rows, cols];
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    double x = cols > 1 ? 2.0 * col / (cols - 1) - 1 : 0;
                    double y = rows > 1 ? 2.0 * row / (rows - 1) - 1 : 0;
                    levels[row, col] = range > 0 ? (values[row * cols + col] - low) / range : 0.5;
                    double z = levels[row, col] - 0.5;
                    double screenX = Math.Cos(rotation) * x + Math.Sin(rotation) * y;
                    double screenY = -Math.Sin(elevation) * Math.Sin(rotation) * x
                                     + Math.Sin(elevation) * Math.Cos(rotation) * y + Math.Cos(elevation) * z;
                    depths[row, col] = Math.Cos(elevation) * Math.Sin(rotation) * x
                                       - Math.Cos(elevation) * Math.Cos(rotation) * y + Math.Sin(elevation) * z;
                    points[row, col] = new PointF((float) (width / 2.0 + screenX * scale),
                                                  (float) (height / 2.0 - screenY * scale));
                }
            }

            // Painter's order: the farthest faces first.
            List<int[]> faces = new List<int[]>();
            for (int row = 0; row + 1 < rows; row++)
            {
                for (int col = 0; col + 1 < cols; col++)
                {
                    faces.Add(new int[] { row, col });
                }
            }
            Func<double[,], int[], double> cornerSum = (grid, face) => grid[face[0], face[1]] + grid[face[0], face[1] + 1]
                                                                       + grid[face[0] + 1, face[1] + 1] + grid[face[0] + 1, face[1]];

            int[] argb = new int[width * height];
            using (Bitmap image = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                using (Graphics graphics = Graphics.FromImage(image))
                using (Pen edge = new Pen(Color.FromArgb(40, 40, 40)))
                {
                    graphics.Clear(Color.White);
                    foreach (int[] face in faces.OrderBy(face => cornerSum(depths, face)))
                    {
                        int row = face[0], col = face[1];
                        PointF[] corners = { points[row, col], points[row, col + 1],
                                             points[row + 1, col + 1], points[row + 1, col] };
                        using (Brush fill = new SolidBrush(ColorOf(cornerSum(levels, face) / 4)))
                        {
                            graphics.FillPolygon(fill, corners);
                        }
                        graphics.DrawPolygon(edge, corners);
                    }
                }
                BitmapData bits = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly,
                                                 PixelFormat.Format32bppArgb);
                Marshal.Copy(bits.Scan0, argb, 0, argb.Length);
                image.UnlockBits(bits);
            }

            byte[,,] rgb = new byte[height - cropTop - cropBottom, width - cropLeft - cropRight, 3];
            for (int y = 0; y < rgb.GetLength(0); y++)
            {
                for (int x = 0; x < rgb.GetLength(1); x++)
                {
                    Color pixel = Color.FromArgb(argb[(y + cropTop) * width + x + cropLeft]);
                    rgb[y, x, 0] = pixel.R;
                    rgb[y, x, 1] = pixel.G;
                    rgb[y, x, 2] = pixel.B;
                }
            }
            return new MWNumericArray(rgb);
        }

        /// <summary>
        /// Low surfaces blue, through cyan and yellow, to high ones red.
        /// </summary>
        private static Color ColorOf(double level)
        {
            Func<double, int> channel = centre => (int) (255 * Math.Max(0, Math.Min(1, 1.5 - Math.Abs(4 * level - centre))));
            return Color.FromArgb(channel(3), channel(2), channel(1));
        }
    }
}
