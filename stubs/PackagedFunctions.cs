// Stand-in for the two packaged functions that the MIDELOR Runtime would run (renderHelper and
// LogoWF); see Runtime.cs.
using System;
using MathWorks.MIDELOR.NET.Arrays;

namespace MathWorks.MIDELOR.NET.Utility
{
    internal static class PackagedFunctions
    {
        /// <summary>
        /// Runs a function by name, as the runtime refuses a name that it does not hold.
        /// </summary>
        internal static MWArray Evaluate(string functionName, MWArray[] argsIn)
        {
            throw new ArgumentException("Undefined function '" + functionName + "'.");
        }
    }
}
