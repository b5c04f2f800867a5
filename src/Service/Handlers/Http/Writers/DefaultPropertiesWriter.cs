using System;

using MathWorks.MIDELOR.NET.WebFigures;

namespace MathWorks.MIDELOR.NET.WebFigures.Service.Handlers.Http.Writers {
    /// <summary>
    /// Default Properties must be set by the SL_WebFigure.dll, the Properties Writer will not be
    /// able to access them, so it is passed in.
    /// </summary>
    internal class DefaultPropertiesWriter : IPropertiesWriter {

	private int rotation;
	private int elevation;
	private int width;
	private int height;
	private string backgroundColor;

	/// <summary>
	/// Stores the default view values exactly as given, to be read back through the properties.
	/// </summary>
	public DefaultPropertiesWriter( int argRotation, int argElevation, 
	    int argWidth, int argHeight, string argBackgroundColor ) {

		rotation = argRotation;
		elevation = argElevation;
		width = argWidth;
		height = argHeight;
		backgroundColor = argBackgroundColor;
	}

	public int Rotation {
	    get {
		return rotation;
	    }
	}

	public int Elevation {
	    get {
		return elevation;
	    }
	}

	public int Width {
	    get {
		return width;
	    }
	}

	public int Height {
	    get {
		return height;
	    }
	}

	public string BackgroundColor {
	    get {
		return backgroundColor;
	    }
	}

	public virtual string Write() {
	    // Always throws; only the stored properties are usable on this class.
	    throw new NotImplementedException("This class should always be overridden with a more concrete implementation.");
	}
    }
}
