using System;
using System.IO;

namespace JavaScriptSupport {
    /// <summary>
    /// Minifies JavaScript read from a stream using the JsMin algorithm.
    /// </summary>
    class JavaScriptMinifier {

        const int EOF = -1;
        /// <summary>
        /// theA is the character being considered for output and theB the one after it.
        /// theLookahead holds a character read by peek and not yet consumed.
        /// </summary>
        int theA;
        int theB;
        int theLookahead = EOF;
        /// <summary>
        /// Input StreamReader
        /// </summary>
        StreamReader sr;
        /// <summary>
        /// Output StreamWriter
        /// </summary>
        StreamWriter sw;

        /// <summary>
        /// Reads JavaScript from src, writes the minified result to dst and closes both streams.
        /// </summary>
        /// <param name="src"></param>
        /// <param name="dst"></param>
	public void Minify(StreamReader src, StreamWriter dst) {
	    // Both streams are closed on return and on an exception.
	    using (sr = src) {
		using (sw = dst) {
		    jsmin();
		}
	    }
	}

        /// <summary>
        /// The main loop of the minifier.
        /// </summary>
        void jsmin() {
            // A newline as the previous character lets leading whitespace and a leading regex
            // literal be handled like any line start.
            theA = '\n';
            // Loads the first non-comment character into theB.
            action(3);
            while (theA != EOF) {
                switch (theA) {
                    // A space survives only before an identifier character, e.g. "var x" keeps its
                    // space but "a = b" becomes "a=b".
                    case ' ':
                        if (isAlphanum(theB)) {
                            action(1);
                        } else {
                            action(2);
                        }
                        break;
                    case '\n':
                        switch (theB) {
                            // A newline is kept before characters that can start a statement, so
                            // automatic semicolon insertion still applies.
                            case '{':
                            case '[':
                            case '(':
                            case '+':
                            case '-':
                                action(1);
                                break;
                            case ' ':
                                action(3);
                                break;
                            default:
                                if (isAlphanum(theB)) {
                                    action(1);
                                } else {
                                    action(2);
                                }
                                break;
                        }
                        break;
                    default:
                        switch (theB) {
                            case ' ':
                                if (isAlphanum(theA)) {
                                    action(1);
                                } else {
                                    action(3);
                                }
                                break;
                            case '\n':
                                switch (theA) {
                                    // A newline is kept after characters that can end a statement.
                                    case '}':
                                    case ']':
                                    case ')':
                                    case '+':
                                    case '-':
                                    case '"':
                                    case '\'':
                                        action(1);
                                        break;
                                    default:
                                        if (isAlphanum(theA)) {
                                            action(1);
                                        } else {
                                            action(3);
                                        }
                                        break;
                                }
                                break;
                            default:
                                action(1);
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Performs one step of the minifier.
        /// </summary>
        /// <param name="d"></param>
        void action(int d) {
            // Action is the main part of the parser - a three-way switch:
            // - 1 - output A, copy B to A and get the next B,
            // - 2 - copy B to A and get the next B,
            // - 3 - get the next B.
            if (d <= 1) {
                put(theA);
            }
            if (d <= 2) {
                theA = theB;

                // String literals and regular expressions must be
                // passed through virginal - they are NOT to be minified
                if (theA == '\'' || theA == '"') {
                    // Copies a string literal unchanged up to the matching quote. A backslash also
                    // copies the next character, so an escaped quote does not end the literal.
                    while (true) {
                        put(theA);
                        theA = this.get();
                        if (theA == theB) {
                            break;
                        }
                        // Control characters and EOF (-1) inside a literal fail here.
                        if (theA <= '\n') {
                            throw (new Exception(string.Format("Error: JSMIN unterminated string literal: {0}\n", theA)));
                        }
                        if (theA == '\\') {
                            put(theA);
                            theA = this.get();
                        }
                    }
                }
            }
            if (d <= 3) {
                theB = next();
                // regular expression literals are copied through unchanged:
                if (theB == '/') {
                    // After one of these characters a slash starts a regular expression, not a
                    // division, e.g. f(/x/). After an identifier or ) it stays a division.
                    if ((theA == '(') || (theA == ',') || (theA == '=') || (theA == '[') || (theA == '!') || (theA == ':') || (theA == '&') || (theA == '|') || (theA == '?') || (theA == '{') || (theA == '}') || (theA == ';') || (theA == '\n')) {
                        put(theA);
                        put(theB);
                        while (true) {
                            theA = this.get();
                            if (theA == '/') {
                                break;
                            } else if (theA == '\\') {
                                put(theA);
                                theA = this.get();
                            } else if (theA <= '\n') {
                                throw (new Exception(string.Format("Error: JSMIN unterminated Regular Expression literal : {0}.\n", theA)));
                            }
                            put(theA);
                        }
                        // Loads the character after the closing slash.
                        theB = next();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the next character, skipping comments.
        /// </summary>
        /// <returns></returns>
        int next() {
            // A comment is reduced to a single character: a line comment to the newline or EOF
            // that ends it, a block comment to a space.
            int c = get();

            if (c == '/') {
                int p = peek();
                if (p == '/') {
                    // single line comment - read to end of line
                    c = get();
                    // get maps control characters to space or newline, so this stops only at a
                    // newline or EOF, and the line break reaches the main loop.
                    while (c > '\n') {
                        c = get();
                    }
                    return c;
                }
                if (p == '*') { // comment block
                    //get the next character
                    get();
                    //multi-line comment - look for ending */
                    while (true) {
                        c = get();

                        // An unclosed block comment throws rather than returning EOF.
                        if (c == EOF)
                            break; // unclosed comment
                        if (c == '*' && peek() =='/') {
                            get();
                            return ' ';
                        }

                    }
                    throw new Exception("Error: JSMIN Unterminated comment.\n");
                }

                return c;
            }

            return c;
        }
        /// <summary>
        /// Looks at the next character without consuming it.
        /// </summary>
        /// <returns></returns>
        int peek() {
            // Consumes from the reader but keeps the character in theLookahead, so the next get
            // returns it.
            theLookahead = get();
            return theLookahead;
            }
        /// <summary>
        /// Reads the next character, taking the lookahead into account.
        /// </summary>
        /// <returns></returns>
        int get() {
            //return the next character from the input. Watch out for lookahead. If
            //the character is a control character, translate it to a space or
            //linefeed.      
            int c = theLookahead;
            // Cleared before reading, so each character is returned only once.
            theLookahead = EOF;

            if (c == EOF) {
                c = sr.Read();
            }

            
            // Carriage return becomes newline and other control characters, tab included, become
            // space. E.g. CRLF yields two newlines, and the main loop drops the second.
            if ((c >= ' ') || (c == '\n') || (c == EOF))
                return c;

            if (c == '\r')
                return '\n';
            return ' ';
        }
        /// <summary>
        /// Writes a character to the output.
        /// </summary>
        /// <param name="c"></param>
        void put(int c) {
            sw.Write((char)c);
        }
        /// <summary>
        /// Tests whether the character is a letter, digit, underscore, dollar sign, backslash or non-ASCII character.
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        bool isAlphanum(int c) {
            // Characters above 126 count as identifier characters, so spaces next to them are
            // kept.
            return ((c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || c == '_' || c == '$' || c == '\\' || c > 126);
        }

    }
}
