namespace MathWorks.MIDELOR.NET.WebFigures.Service
{
    /// <summary>
    /// Priority levels for messages to be passed to the logger.
    /// </summary>
    public enum MWLoggerLevel
    {
        /// <summary>
        /// Highest priority for trace information, indicates a method entry.
        /// </summary>
        finest,

        /// <summary>
        /// Indicates a return from a method, or declaration of a new class.
        /// </summary>
        finer,

        /// <summary>
        /// Indicates a method entry, also a general trace message at a higher priority.
        /// </summary>
        fine,

        /// <summary>
        /// An informational log message, such as sql statements or variable information.
        /// </summary>
        information,

        /// <summary>
        /// A warning level log message.
        /// </summary>
        warning,

        /// <summary>
        /// An exception occurred, this level is used for logging stack traces for programming errors that should have never happened.
        /// </summary>
        severe
    }
}
