/*
 * Declares the contract for rendering figures through MWArray values. One method name,
 * renderHelper, is overloaded on a growing prefix of a fixed argument list: serialized, id,
 * height, width, elevation, rotation, the four crop edges, then imageFormat. Each length comes in
 * two forms: one returns a single MWArray, and one takes numArgsOut and returns an MWArray array.
 * A second interface offers LogoWF as the same single-result and counted-result pair.
 */
using MathWorks.MIDELOR.NET.Arrays;

namespace MathWorks.MIDELOR.NET.WebFigures.IRenderEngine
{
    public interface IWebFigureRenderEngine
    {
        /// <summary>
        /// This form takes no arguments. A caller with fewer arguments picks a shorter overload,
        /// since the signatures have no optional parameters to default.
        /// </summary>
        MWArray renderHelper();
        /// <summary>
        /// numArgsOut is the number of outputs asked for, and the results come back as an array
        /// instead of a single value.
        /// </summary>
        MWArray[] renderHelper(int numArgsOut);
        
        /// <summary>
        /// Arguments can only be dropped from the end, because every overload keeps the same order.
        /// To pass width, a caller must also pass serialized, id and height first.
        /// </summary>
        MWArray renderHelper(MWArray serialized);
        MWArray[] renderHelper(int numArgsOut, MWArray serialized);
        
        MWArray renderHelper(MWArray serialized, MWArray id);
        MWArray[] renderHelper(int numArgsOut, MWArray serialized, MWArray id);
        
        MWArray renderHelper(MWArray serialized, MWArray id, MWArray height);
        MWArray[] renderHelper(int numArgsOut, MWArray serialized, MWArray id, MWArray height);
        
        MWArray renderHelper(MWArray serialized, MWArray id, MWArray height, MWArray width);
        MWArray[] renderHelper(int numArgsOut, MWArray serialized, MWArray id, MWArray height, MWArray width);
        
        MWArray renderHelper(MWArray serialized, MWArray id, MWArray height, MWArray width, MWArray elevation);
        MWArray[] renderHelper(int numArgsOut, MWArray serialized, MWArray id, MWArray height, MWArray width, MWArray elevation);
        
        MWArray renderHelper(MWArray serialized, MWArray id, MWArray height, MWArray width, MWArray elevation, MWArray rotation);
        MWArray[] renderHelper(int numArgsOut, MWArray serialized, MWArray id, MWArray height, MWArray width, MWArray elevation, MWArray rotation);
        
        MWArray renderHelper(MWArray serialized, MWArray id, MWArray height, MWArray width, MWArray elevation, MWArray rotation, MWArray cropLeft);
        MWArray[] renderHelper(int numArgsOut, MWArray serialized, MWArray id, MWArray height, MWArray width, MWArray elevation, MWArray rotation, MWArray cropLeft);
        
        MWArray renderHelper(MWArray serialized, MWArray id, MWArray height, MWArray width, MWArray elevation, MWArray rotation, MWArray cropLeft, MWArray cropRight);
        MWArray[] renderHelper(int numArgsOut, MWArray serialized, MWArray id, MWArray height, MWArray width, MWArray elevation, MWArray rotation, MWArray cropLeft, MWArray cropRight);
        
        MWArray renderHelper(MWArray serialized, MWArray id, MWArray height, MWArray width, MWArray elevation, MWArray rotation, MWArray cropLeft, MWArray cropRight, MWArray cropTop);
        MWArray[] renderHelper(int numArgsOut, MWArray serialized, MWArray id, MWArray height, MWArray width, MWArray elevation, MWArray rotation, MWArray cropLeft, MWArray cropRight, MWArray cropTop);
        
        MWArray renderHelper(MWArray serialized, MWArray id, MWArray height, MWArray width, MWArray elevation, MWArray rotation, MWArray cropLeft, MWArray cropRight, MWArray cropTop, MWArray cropBottom);
        MWArray[] renderHelper(int numArgsOut, MWArray serialized, MWArray id, MWArray height, MWArray width, MWArray elevation, MWArray rotation, MWArray cropLeft, MWArray cropRight, MWArray cropTop, MWArray cropBottom);
        
        MWArray renderHelper(MWArray serialized, MWArray id, MWArray height, MWArray width, MWArray elevation, MWArray rotation, MWArray cropLeft, MWArray cropRight, MWArray cropTop, MWArray cropBottom, MWArray imageFormat);
        /// <summary>
        /// This is the longest form, with eleven arguments ending in imageFormat. Reordering here
        /// means reordering every shorter overload as well, or the prefixes stop lining up.
        /// </summary>
        MWArray[] renderHelper(int numArgsOut, MWArray serialized, MWArray id, MWArray height, MWArray width, MWArray elevation, MWArray rotation, MWArray cropLeft, MWArray cropRight, MWArray cropTop, MWArray cropBottom, MWArray imageFormat);
    }

    /// <summary>
    /// This interface is separate from the render contract, but its LogoWF pair follows the same
    /// single-value or numArgsOut-counted array pattern.
    /// </summary>
    public interface IDefaultWebFigures
    {
        MWArray LogoWF();
        MWArray[] LogoWF(int numArgsOut);
    }
}
