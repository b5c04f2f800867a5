namespace MathWorks.MIDELOR.NET.WebFigures.Service
{
    /// <summary>
    /// The state store a WebFigure is attached to.
    /// </summary>
    public enum WebFigureAttachType
    {
        /// <summary>
        /// The WebFigure is stored in session state.
        /// </summary>
        session,

        /// <summary>
        /// The WebFigure is stored in application state.
        /// </summary>
        application,

        /// <summary>
        /// The WebFigure is stored in the cache.
        /// </summary>
        cache,

        /// <summary>
        /// The store is not known and will be searched.
        /// </summary>
        unknown
    }
}
