/*
 * Turns a formula string into a token string for the virtual channel parser and keeps the literals
 * and channel references those tokens point to. Lex scans the text left to right and tries, in
 * each round, a function name, then a number, constant or channel name, then an operator or
 * bracket, then spaces. It fails when a round consumes nothing. Tokens are numbered by kind:
 * operators 0 to 4, negation 10, functions 21 to 31, brackets 35 and 36, literals 40 plus their
 * slot, and variables 60 plus their slot. GetLiteral and GetVariable subtract that base again when
 * the interpreter asks for a value.
 */
namespace MelriNo.HmgWin.Recording
{
    /// <summary>
    /// Lexical analyser implementation for formula parsing.
    /// </summary>
    public class CalculateChannelLexerClass
        : MelriNo.Recording.VirtualChannel.TokenProviderClass
    {
        /// <summary>
        /// Slots for up to 20 literals, so literal tokens run from 40 to 59.
        /// </summary>
        private float[] literal = new float[20];
        /// <summary>
        /// Slots for up to 20 channel references, so variable tokens run from 60 to 79.
        /// </summary>
        private MelriNo.Recording.VirtualChannel.VariableStruct[] variable = new MelriNo.Recording.VirtualChannel.VariableStruct[20];
        /// <summary>
        /// Fixed buffer reused by every Lex call; only the first tokenStringLenght entries belong
        /// to the current formula.
        /// </summary>
        private MelriNo.Recording.VirtualChannel.TokenStruct[] tokenString = new MelriNo.Recording.VirtualChannel.TokenStruct[63];

        private MelriNo.Recording.RecordingClass recording;
        private int literalCount;
        private int variableCount;
        private int tokenStringLenght;

        /// <summary>
        /// Lexical analyser register function.
        /// </summary>
        public ResultClass Lex(string str, MelriNo.Recording.RecordingClass recording)
        {
            this.recording = recording;
            this.literalCount = 0;
            this.variableCount = 0;
            this.tokenStringLenght = 0;
            // True where a minus can only be a sign: at the start and after an operator or '('. It
            // becomes false after a number, channel or ')', and function names leave it unchanged.
            bool minusAsNegation = true;
            float literalValue;
            MelriNo.Recording.VirtualChannel.VariableStruct variable;

            // A formula of only spaces becomes empty, skips the loop and ends as CclFormulaEmpty.
            str = str.Trim();
            while (str.Length > 0)
            {
                bool progress = false;

                // Function names are tried before channel names, so text beginning with a word
                // such as 'abs' is split off as that function even when letters follow.
                short op = this.ReadExtendedOperator(ref str);
                if (op != -1)
                {
                    progress = true;
                    if (!this.AddToken(op))
                    {
                        return new ResultClass(Texts.CclGeneralError);
                    }
                }

                // A literal is tried before a channel name, so a standalone 'pi' or 'e' is read as
                // a constant and never as a channel.
                if (this.ReadLiteral(ref str, out literalValue))
                {
                    progress = true;
                    if (!AddLiteral(literalValue))
                    {
                        return new ResultClass(Texts.CclGeneralError);
                    }
                    minusAsNegation = false;
                }
                else if (this.ReadVariable(ref str, out variable))
                {
                    progress = true;
                    if (!AddVariable(variable))
                    {
                        return new ResultClass(Texts.CclGeneralError);
                    }
                    minusAsNegation = false;
                }

                op = this.ReadOperatorOrBracket(ref str, minusAsNegation);
                if (op != -1)
                {
                    progress = true;
                    if (!this.AddToken(op))
                    {
                        return new ResultClass(Texts.CclGeneralError);
                    }
                    // After ')' a minus is subtraction; after any other operator it is negation.
                    // So '2*-3' gives tokens 40, 2, 10, 41, while '(2)-3' uses token 1 for the
                    // minus.
                    minusAsNegation = (op != 36);
                }
                while (str.StartsWith(" "))
                {
                    progress = true;
                    str = str.Substring(1);
                }
                // Without this check an unrecognised character would never be consumed and the
                // loop would not end, so it stops with CclGeneralError instead.
                if (!progress)
                {
                    return new ResultClass(Texts.CclGeneralError);
                }
            }

            // Channels are range-checked only after the whole text is lexed, so a syntax error is
            // reported ahead of an unknown channel.
            for (int i = 0; i < this.variableCount; i++)
            {
                if (this.IsExistingVariable(this.variable[i]) == false)
                {
                    return new ResultClass(Texts.CclVariableNotExists);
                }
            }

            if (this.tokenStringLenght == 0)
            {
                return new ResultClass(Texts.CclFormulaEmpty);
            }

            return true;
        }

        /// <summary>
        /// Returns the search value for the specified token.
        /// </summary>
        public override float GetLiteral(short token)
        {
            // Inverse of AddLiteral: token 42 reads slot 2.
            return this.literal[token - 40];
        }

        /// <summary>
        /// Returns quantity of variables.
        /// </summary>
        public int GetVariableCount()
        {
            return this.variableCount;
        }

        /// <summary>
        /// Returns searching variable of the specified token.
        /// </summary>
        public override MelriNo.Recording.VirtualChannel.VariableStruct GetVariable(short token)
        {
            // Inverse of AddVariable: token 61 reads slot 1.
            return this.variable[token - 60];
        }

        /// <summary>
        /// Provides token
        /// </summary>
        public MelriNo.Recording.VirtualChannel.TokenStruct[] GetTokenString()
        {
            // Returns the buffer itself; arrays are reference types, so no copy is made.
            return this.tokenString;
        }

        /// <summary>
        /// Provides tokenStringLenght
        /// </summary>
        public int GetTokenStringLength()
        {
            return this.tokenStringLenght;
        }

        /// <summary>
        /// Parses a literal out of a string
        /// </summary>
        /// <param name="str">String to parse.</param>
        /// <param name="value">Parse result if successful.</param>
        /// <returns>True if successful.</returns>
        private bool ReadLiteral(ref string str, out float value)
        {
            value = 0.0f;
            // 'pi' and 'e' count as constants only when no letter, digit or apostrophe follows, so
            // 'pi2' or 'exp' fall through to the later readers. At the end of the text GetNextChar
            // gives '\0', which lets the constant pass.
            if (str.StartsWith("pi") && !this.IsVariableChar(this.GetNextChar(str.Substring(2))))
            {
                str = str.Substring(2);
                value = (float)System.Math.PI;
                return true;
            }
            if (str.StartsWith("e") && !this.IsVariableChar(this.GetNextChar(str.Substring(1))))
            {
                str = str.Substring(1);
                value = (float)System.Math.E;
                return true;
            }
            char currentChar = this.GetNextChar(str);
            // Digits, '.' and ',' are collected up to nine characters. A tenth makes the method
            // return false with str untouched, as with '1234567890'.
            const int maxLength = 9;
            string foundString = "";
            int index = 0;
            bool foundNumber = false;
            while (
                ((currentChar >= '0') && (currentChar <= '9'))
                || (currentChar == '.')
                || (currentChar == ',')
                )
            {
                foundString += currentChar.ToString();
                index++;
                if (index > maxLength)
                {
                    return false;
                }
                foundNumber = true;
                // Stops at the end of the text, where str[index] would be out of range.
                if (str.Length <= index)
                {
                    break;
                }
                currentChar = str[index];
            }
            if (foundNumber == true)
            {
                // The characters are consumed before validation, so a number outside
                // ±9.999999999e+09 is removed from str even though false is returned.
                str = str.Substring(index);
                ResultClass result = Validator.ValidateFloatInput(
                    foundString,
                    -9.999999999e+09,
                    9.999999999e+09
                    );
                if (result)
                {
                    value = foundString.ParseSingle();
                }
                return result;
            }
            return false;
        }

        /// <summary>
        /// Determines if the character is a variable character.
        /// </summary>
        /// <param name="c">Character to check.</param>
        /// <returns>True if character is valdi for variable.</returns>
        private bool IsVariableChar(char c)
        {
            // ASCII letters, digits and the apostrophe form channel names; digits let a word such
            // as 'S12' be read in one piece.
            if (   (((c >= 'a') && (c <= 'z')) || ((c >= 'A') && (c <= 'Z')))
                || ((c == '\'') || ((c >= '0') && (c <= '9')))
               )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parses variable out of a string
        /// </summary>
        private bool ReadVariable(ref string str, out MelriNo.Recording.VirtualChannel.VariableStruct variable)
        {
            string strsaved = str;
            char currentChar = this.GetNextChar(str);
            variable = new MelriNo.Recording.VirtualChannel.VariableStruct();
            bool success = false;
            string varName = "";

            // The whole run of name characters is taken at once, so 'S1S2' is one word: it fails
            // the number parse and goes to the name lookup.
            while (this.IsVariableChar(currentChar))
            {
                varName += currentChar.ToString();
                str = str.Substring(1);
                currentChar = this.GetNextChar(str);
            }
            // 'S' followed by a number from 1 to ChannelCount addresses a channel by position and
            // is stored zero-based, so 'S3' becomes Channel 2. 'S0' or a number above ChannelCount
            // falls through to the name lookup.
            if ((varName.StartsWith("S")) && (varName.Substring(1).TryParseInt16(out variable.Channel) == true))
            {
                if ((variable.Channel > 0) && (variable.Channel <= this.recording.MetaData.Common.ChannelCount))
                {
                    variable.Channel--;
                    success = true;
                }
            }
            // Name
            if (success == false)
            {
                success = this.recording.MetaData.ChannelExists(varName);
                if (success)
                {
                    variable.Channel = this.recording.MetaData.GetChannelIndex(varName);
                }
            }

            if (success == false)
            {
                // On failure the input is restored, so the operator reader sees the same text.
                str = strsaved;
            }
            return success;
        }

        /// <summary>
        /// Parses extended Operation out of a string
        /// </summary>
        private short ReadExtendedOperator(ref string str)
        {
            short tokenNr = -1;
            if (str.Length > 0)
            {
                // 'sqrt' is checked before its prefix 'sqr'; otherwise 'sqrt' would lex as 'sqr'
                // followed by 't'.
                if (str.StartsWith("sqrt"))
                {
                    tokenNr = 22;
                }
                else if (str.StartsWith("sqr"))
                {
                    tokenNr = 21;
                }
                else if (str.StartsWith("ln"))
                {
                    tokenNr = 23;
                }
                else if (str.StartsWith("log"))
                {
                    tokenNr = 23;
                }
                else if (str.StartsWith("abs"))
                {
                    tokenNr = 25;
                }
                else if (str.StartsWith("cos"))
                {
                    tokenNr = 27;
                }
                else if (str.StartsWith("asin"))
                {
                    tokenNr = 29;
                }
                else if (str.StartsWith("atan"))
                {
                    tokenNr = 31;
                }
                else if (str.StartsWith("sin"))
                {
                    tokenNr = 26;
                }
                else if (str.StartsWith("tan"))
                {
                    tokenNr = 28;
                }
                else if (str.StartsWith("acos"))
                {
                    tokenNr = 30;
                }

                // Token 23 stands for both 'ln' and 'log', so the prefix is checked again to
                // consume 2 or 3 characters. The four-letter names consume 4 and the rest 3.
                if (tokenNr == 23)
                {
                    str = str.Substring(str.StartsWith("ln") ? 2 : 3);
                }
                else if ((tokenNr == 22) || (tokenNr == 29) || (tokenNr == 31) || (tokenNr == 30))
                {
                    str = str.Substring(4);
                }
                else if (tokenNr != -1)
                {
                    str = str.Substring(3);
                }
            }
            return tokenNr;
        }

        /// <summary>
        /// Parses operator out of a string
        /// </summary>
        private short ReadOperatorOrBracket(ref string str, bool minusAsNegation)
        {
            if (str.Length <= 0)
            {
                return -1;
            }
            char currentChar = this.GetNextChar(str);
            short tokenNr = -1;
            switch (currentChar)
            {
                case '+':
                    tokenNr = 0;
                    break;
                case '-':
                    // The caller's minusAsNegation chooses between negation (10) and subtraction
                    // (1).
                    if (minusAsNegation)
                    {
                        tokenNr = 10;
                    }
                    else
                    {
                        tokenNr = 1;
                    }
                    break;
                case '*':
                    tokenNr = 2;
                    break;
                case '/':
                    tokenNr = 3;
                    break;
                case '^':
                    tokenNr = 4;
                    break;
                case '(':
                    tokenNr = 35;
                    break;
                case ')':
                    tokenNr = 36;
                    break;
                // Separators produce no token here and leave the text unconsumed; ReadLiteral
                // reads them only as part of a number.
                case '.':
                    break;
                case ',':
                    break;
            }

            if (tokenNr != -1)
            {
                str = str.Substring(1);
            }
            return tokenNr;
        }

        /// <summary>
        /// Adds value to the calculation formula.
        /// </summary>
        private bool AddLiteral(float value)
        {
            // A 21st literal makes Lex fail with CclGeneralError.
            if (this.literalCount >= 20)
            {
                return false;
            }
            this.literal[this.literalCount] = value;
            this.literalCount++;
            // The slot just filled is literalCount - 1, so the first literal becomes token 40.
            return AddToken((sbyte)(40 + (this.literalCount - 1)));
        }

        /// <summary>
        /// Adds variable to the calculation formula.
        /// </summary>
        private bool AddVariable(MelriNo.Recording.VirtualChannel.VariableStruct variable)
        {
            // A 21st channel reference makes Lex fail with CclGeneralError.
            if (this.variableCount >= 20)
            {
                return false;
            }
            this.variable[this.variableCount] = variable;
            this.variableCount++;
            // The first channel reference becomes token 60.
            return this.AddToken((sbyte)(60 + (this.variableCount - 1)));
        }

        /// <summary>
        /// Adds token to the calculation formula.
        /// </summary>
        private bool AddToken(short tokenNr)
        {
            // A 64th token makes Lex fail with CclGeneralError.
            if (this.tokenStringLenght >= 63)
            {
                return false;
            }
            this.tokenString[this.tokenStringLenght].Number = tokenNr;
            this.tokenStringLenght++;
            return true;
        }

        /// <summary>
        /// Determines if the variable is a valid one.
        /// </summary>
        /// <param name="var">Variable to check.</param>
        /// <returns>True if valid variable.</returns>
        private bool IsExistingVariable(MelriNo.Recording.VirtualChannel.VariableStruct var)
        {
            // Accepted pairs: Port 0 to 7 with Channel 0 to 31, Port 8 or 9 with Channel 0 only,
            // Port 10 with Channel 0 to 27, and Port 11 with Channel 0 to 3. Any other Port is
            // rejected.
            if ((0 <= var.Port) && (var.Port < 8))
            {
                if ((0 <= var.Channel) && (var.Channel < 32))
                {
                    return true;
                }
            }
            else if ((8 <= var.Port) && (var.Port < 10))
            {
                if (var.Channel == 0)
                {
                    return true;
                }
            }
            else if ((10 <= var.Port) && (var.Port < 11))
            {
                if ((0 <= var.Channel) && (var.Channel < 28))
                {
                    return true;
                }
            }
            else if ((11 <= var.Port) && (var.Port < 12))
            {
                if ((0 <= var.Channel) && (var.Channel < 4))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns '\0' for empty text. No reader treats that as a digit, name character or
        /// operator, so every scan stops at the end of the string.
        /// </summary>
        private char GetNextChar(string str)
        {
            char nextChar = '\0';
            if (str.Length > 0)
            {
                nextChar = str[0];
            }
            return nextChar;
        }
    }
}
