namespace MelriNo.Recording.VirtualChannel
{
    /// <summary>
    /// Checks the token string of a formula and translates it into a program in postfix order
    /// for the <see cref="InterpreterClass"/>.
    /// </summary>
    /// <remarks>
    /// Token numbers as the lexers write them: 0 +, 1 -, 2 *, 3 /, 4 ^, 10 negation,
    /// 21 sqr, 22 sqrt, 23 ln (log), 25 abs, 26 sin, 27 cos, 28 tan, 29 asin, 30 acos, 31 atan,
    /// 35 (, 36 ), 40..59 literals, 60..79 variables.
    /// Grammar, lowest precedence first:
    /// expression = term { ("+" | "-") term }
    /// term       = unary { ("*" | "/") unary }
    /// unary      = negation unary | power
    /// power      = primary [ "^" unary ]   (right associative, -2^2 = -4)
    /// primary    = literal | variable | "(" expression ")" | function primary
    /// </remarks>
    public class ParserClass
    {
        private TokenStruct[] tokens;
        private int tokenLength;
        private int position;
        private TokenStruct[] program = new TokenStruct[0];
        private int programLength;

        /// <summary>
        /// Parses the token string.
        /// </summary>
        /// <param name="tokens">Token string of the lexer.</param>
        /// <param name="length">Number of valid tokens.</param>
        /// <returns>An error result with the syntax error text if the formula has a syntax error.</returns>
        public ResultClass Parse(TokenStruct[] tokens, int length)
        {
            this.tokens = tokens;
            this.tokenLength = length;
            this.position = 0;
            this.program = new TokenStruct[length];
            this.programLength = 0;

            if ((length > 0) && this.ParseExpression() && (this.position == length))
            {
                return true;
            }
            this.programLength = 0;
            return new ResultClass(Texts.FormulaSyntaxError);
        }

        /// <summary>
        /// Returns the program in postfix order.
        /// </summary>
        public TokenStruct[] GetProgram()
        {
            return this.program;
        }

        /// <summary>
        /// Returns the number of valid tokens of the program.
        /// </summary>
        public int GetProgramLength()
        {
            return this.programLength;
        }

        private bool ParseExpression()
        {
            if (!this.ParseTerm())
            {
                return false;
            }
            while ((this.Next() == 0) || (this.Next() == 1))
            {
                TokenStruct op = this.tokens[this.position++];
                if (!this.ParseTerm())
                {
                    return false;
                }
                this.Emit(op);
            }
            return true;
        }

        private bool ParseTerm()
        {
            if (!this.ParseUnary())
            {
                return false;
            }
            while ((this.Next() == 2) || (this.Next() == 3))
            {
                TokenStruct op = this.tokens[this.position++];
                if (!this.ParseUnary())
                {
                    return false;
                }
                this.Emit(op);
            }
            return true;
        }

        private bool ParseUnary()
        {
            if (this.Next() == 10)
            {
                TokenStruct op = this.tokens[this.position++];
                if (!this.ParseUnary())
                {
                    return false;
                }
                this.Emit(op);
                return true;
            }
            if (!this.ParsePrimary())
            {
                return false;
            }
            if (this.Next() == 4)
            {
                TokenStruct op = this.tokens[this.position++];
                if (!this.ParseUnary())
                {
                    return false;
                }
                this.Emit(op);
            }
            return true;
        }

        private bool ParsePrimary()
        {
            short number = this.Next();
            if ((40 <= number) && (number < 80))
            {
                this.Emit(this.tokens[this.position++]);
                return true;
            }
            if (number == 35)
            {
                this.position++;
                if (!this.ParseExpression() || (this.Next() != 36))
                {
                    return false;
                }
                this.position++;
                return true;
            }
            if ((21 <= number) && (number <= 31) && (number != 24))
            {
                TokenStruct function = this.tokens[this.position++];
                if (!this.ParsePrimary())
                {
                    return false;
                }
                this.Emit(function);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the number of the next token or -1 at the end of the token string.
        /// </summary>
        private short Next()
        {
            return (this.position < this.tokenLength) ? this.tokens[this.position].Number : (short)-1;
        }

        private void Emit(TokenStruct token)
        {
            this.program[this.programLength++] = token;
        }
    }
}
