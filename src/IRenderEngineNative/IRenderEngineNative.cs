/*
 * Mirrors the MWArray render contract with every argument and result typed as object instead of
 * MWArray. Its renderHelper overloads keep the same ordered prefix, from serialized through
 * imageFormat, and each length has one form returning a single object and one taking an int
 * numArgsOut and returning object[]. The LogoWF pair is mirrored in the same way.
 */
namespace MathWorks.MIDELOR.NET.WebFigures.IRenderEngineNative
{
	/// <summary>
	/// Because the parameters are object, the compiler cannot check argument kinds. A plain int
	/// passed where serialized is meant binds to the numArgsOut overload instead, as in
	/// renderHelper(5) or renderHelper(5, x).
	/// </summary>
	public interface IWebFigureRenderEngineNative
	{
		object renderHelper();
		/// <summary>
		/// numArgsOut is the only parameter here typed as int rather than object, and it selects
		/// the array-returning form.
		/// </summary>
		object[] renderHelper(int numArgsOut);
		
		object renderHelper(object serialized);
		object[] renderHelper(int numArgsOut, object serialized);
		
		object renderHelper(object serialized, object id);
		object[] renderHelper(int numArgsOut, object serialized, object id);
		
		object renderHelper(object serialized, object id, object height);
		object[] renderHelper(int numArgsOut, object serialized, object id, object height);
		
		object renderHelper(object serialized, object id, object height, object width);
		object[] renderHelper(int numArgsOut, object serialized, object id, object height, object width);
		
		object renderHelper(object serialized, object id, object height, object width, object elevation);
		object[] renderHelper(int numArgsOut, object serialized, object id, object height, object width, object elevation);
		
		object renderHelper(object serialized, object id, object height, object width, object elevation, object rotation);
		object[] renderHelper(int numArgsOut, object serialized, object id, object height, object width, object elevation, object rotation);
		
		object renderHelper(object serialized, object id, object height, object width, object elevation, object rotation, object cropLeft);
		object[] renderHelper(int numArgsOut, object serialized, object id, object height, object width, object elevation, object rotation, object cropLeft);
		
		object renderHelper(object serialized, object id, object height, object width, object elevation, object rotation, object cropLeft, object cropRight);
		object[] renderHelper(int numArgsOut, object serialized, object id, object height, object width, object elevation, object rotation, object cropLeft, object cropRight);
		
		object renderHelper(object serialized, object id, object height, object width, object elevation, object rotation, object cropLeft, object cropRight, object cropTop);
		object[] renderHelper(int numArgsOut, object serialized, object id, object height, object width, object elevation, object rotation, object cropLeft, object cropRight, object cropTop);
		
		object renderHelper(object serialized, object id, object height, object width, object elevation, object rotation, object cropLeft, object cropRight, object cropTop, object cropBottom);
		object[] renderHelper(int numArgsOut, object serialized, object id, object height, object width, object elevation, object rotation, object cropLeft, object cropRight, object cropTop, object cropBottom);
		
		/// <summary>
		/// This is the full eleven-argument form, and its argument order matches the longest
		/// MWArray overload parameter for parameter.
		/// </summary>
		object renderHelper(object serialized, object id, object height, object width, object elevation, object rotation, object cropLeft, object cropRight, object cropTop, object cropBottom, object imageFormat);
		object[] renderHelper(int numArgsOut, object serialized, object id, object height, object width, object elevation, object rotation, object cropLeft, object cropRight, object cropTop, object cropBottom, object imageFormat);
	}
	
	public interface IDefaultWebFiguresNative
	{
		object LogoWF();
		object[] LogoWF(int numArgsOut);
	}
}
