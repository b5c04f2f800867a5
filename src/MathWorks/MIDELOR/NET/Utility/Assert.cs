using System;

namespace MathWorks.MIDELOR.NET.Utility {
    /// <summary>Assert is a class containing static assertion methods, which throw an
    /// exception when the specified condition is not true.</summary>
    internal class Assert {
	/// <summary>Assert that the given condition is true.</summary>
	/// <param name="condition">The condition to test.  MUST BE TRUE.</param>
	/// <exception cref="Assert.FailedException">If the condition is false.</exception>
	public static void Test(bool condition) {
	    // The message-free overload; a failure reads just "Assertion failed."
	    if (condition) {
		return;
	    }

	    // FailedException is an ApplicationException, so handlers that catch only specific service
	    // exceptions do not catch a failed assertion.
	    throw new FailedException("Assertion failed.");
	}

	/// <summary>Assert that the given condition is true.</summary>
	/// <param name="condition">The condition to test.  MUST BE TRUE.</param>
	/// <param name="message">A message to include with the exception, if the assertion fails.</param>
	/// <exception cref="Assert.FailedException">If the condition is false.</exception>
	public static void Test(bool condition, string message) {
	    if (condition) {
		return;
	    }
	    // The message is quoted inside the text, e.g. "id missing" gives "Assertion 'id missing'
	    // failed."
	    throw new FailedException("Assertion '" + message + "' failed.");
	}

	/// <summary>An exception class for failed assertions.</summary>
	public class FailedException : System.ApplicationException {
	    /// <param name="s">The detailed message for the exception.</param>
	    public FailedException(string s) : base(s) {}
	}
    }
}
