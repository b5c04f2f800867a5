// Stand-in for the MIDELOR Runtime (MWMCR) and the Images helper of MWArray.dll, which cannot be
// had on these machines. It is not the runtime: it runs only the packaged functions that
// PackagedFunctions.cs holds, and opens no figure windows.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using MathWorks.MIDELOR.NET.Arrays;

namespace MathWorks.MIDELOR.NET.Utility
{
    public class MWMCR
    {
        public static bool MCRAppInitialized
        {
            get { return true; }
        }

        /// <summary>
        /// The packaged functions are held by this stand-in, so no archive is read.
        /// </summary>
        public MWMCR(string applicationName, string ctfPath, Stream embeddedCtfStream, bool isLibrary)
        {
        }

        public MWArray EvaluateFunction(string functionName, params MWArray[] argsIn)
        {
            return EvaluateFunction(1, functionName, argsIn)[0];
        }

        /// <summary>
        /// Every packaged function gives one output, so more than one is refused.
        /// </summary>
        public MWArray[] EvaluateFunction(int numArgsOut, string functionName, params MWArray[] argsIn)
        {
            if (numArgsOut > 1)
            {
                throw new ArgumentException("Too many output arguments for " + functionName + ".");
            }
            MWArray result = PackagedFunctions.Evaluate(functionName, argsIn);
            return numArgsOut == 1 ? new MWArray[] { result } : new MWArray[0];
        }

        public void EvaluateFunction(string functionName, int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
        {
            argsOut = EvaluateFunction(numArgsOut, functionName, argsIn);
        }

        public object EvaluateFunction(string functionName, params object[] argsIn)
        {
            return EvaluateFunction(1, functionName, argsIn)[0];
        }

        public object[] EvaluateFunction(int numArgsOut, string functionName, params object[] argsIn)
        {
            MWArray[] results = EvaluateFunction(numArgsOut, functionName, Array.ConvertAll(argsIn, ToMWArray));
            return Array.ConvertAll(results, ToObject);
        }

        public void EvaluateFunctionForTypeSafeCall(string functionName, int numArgsOut, ref object[] argsOut,
                                                    object[] argsIn, params object[] varArgsIn)
        {
            argsOut = EvaluateFunction(numArgsOut, functionName, argsIn.Concat(varArgsIn).ToArray());
        }

        /// <summary>
        /// This stand-in opens no figures, so there is nothing to wait for.
        /// </summary>
        public void WaitForFiguresToDie()
        {
        }

        private static MWArray ToMWArray(object value)
        {
            if (value is MWArray)
            {
                return (MWArray) value;
            }
            if (value is string)
            {
                return new MWCharArray((string) value);
            }
            if (value is Array)
            {
                return new MWNumericArray((Array) value);
            }
            Array scalar = Array.CreateInstance(value.GetType(), 1);
            scalar.SetValue(value, 0);
            return new MWNumericArray(scalar);
        }

        /// <summary>
        /// Text becomes a string, a one-element numeric array its number, any other numeric array
        /// its .NET array; a struct stays as it is.
        /// </summary>
        private static object ToObject(MWArray value)
        {
            if (value is MWCharArray)
            {
                return value.ToString();
            }
            if (value is MWNumericArray)
            {
                Array data = ((MWNumericArray) value).ToArray();
                return data.Length == 1 ? data.Cast<object>().Single() : data;
            }
            return value;
        }
    }

    public class Images
    {
        /// <summary>
        /// An H x W x 3 array of red, green and blue values from 0 to 255 to an H x W image.
        /// </summary>
        public static Image renderArrayData(MWNumericArray rgbData)
        {
            Array pixels = rgbData.ToArray();
            int height = pixels.GetLength(0);
            int width = pixels.GetLength(1);
            int[] argb = new int[height * width];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    argb[y * width + x] = Color.FromArgb(Convert.ToByte(pixels.GetValue(y, x, 0)),
                                                         Convert.ToByte(pixels.GetValue(y, x, 1)),
                                                         Convert.ToByte(pixels.GetValue(y, x, 2))).ToArgb();
                }
            }
            Bitmap image = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData bits = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly,
                                             PixelFormat.Format32bppArgb);
            Marshal.Copy(argb, 0, bits.Scan0, argb.Length);
            image.UnlockBits(bits);
            return image;
        }
    }

    /// <summary>
    /// Names the packaged function that a method calls, with its input and output counts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MIDELORSignatureAttribute : Attribute
    {
        public MIDELORSignatureAttribute(string functionName, int numArgsIn, int numArgsOut, int varArgsIn)
        {
        }
    }
}
