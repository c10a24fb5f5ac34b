/*
 * Turns a formula string into a flat token array for the virtual-channel parser, and keeps numeric
 * literals and port/channel variables in side tables. Lex trims and lowercases the text, then
 * repeatedly takes a function name, a literal or variable, and an operator or bracket off the
 * front. Each helper consumes what it matched through a ref string. Literals become token 40 plus
 * their slot and variables 60 plus their slot, which GetLiteral and GetVariable reverse. Each Lex
 * call overwrites the state the getters read.
 */
namespace MelriNo.Hmg4k.Device.Configurations.VirtualChannel
{
	using System;
	using Recording.VirtualChannel;

	public class LexerClass : Recording.VirtualChannel.TokenProviderClass
	{
		#region

		/// <summary>
		/// Speicher für die ermittelten Literale.
		/// </summary>
		float[] literal	= new float[20];

		/// <summary>
		/// Speicher für die ermittelten Variablen.
		/// </summary>
		VariableStruct[] variable = new VariableStruct[20];

		/// <summary>
		/// Anzahl der bereits gelesenen Literale.
		/// </summary>
		int literalCount;

		/// <summary>
		/// Anzahl der bereits gelesenen Variablen.
		/// </summary>
		int variableCount;

		/// <summary>
		/// Tokenkette.
		/// </summary>
		TokenStruct[] tokenString = new TokenStruct[63];

		/// <summary>
		/// Länge der Tokenkette.
		/// </summary>
		int tokenStringLenght;

		#endregion

		/// <summary>
		/// Lexikalische Analyse einer Formel.
		/// </summary>
		public ResultClass Lex(string str)
		{
			// Only the counts are reset; array slots past the new counts keep entries from earlier
			// calls, so callers must go by GetTokenStringLength.
			literalCount	= 0;
			variableCount	= 0;
			tokenStringLenght	= 0;

			// Starts true so that a leading minus becomes negation token 10 rather than
			// subtraction token 1.
			bool				expectArgument	= true;

			str	= str.Trim().ToLower();

			// One pass can consume several pieces: "sin(2)" yields 26 and 35 in the first pass,
			// then 40 and 36 in the second.
			while (str.Length > 0)
			{
				bool	isOk	= false;

				float	value;
				VariableStruct @var;

				// Erweiterte Operatoren suchen
				short	tokenNumber	= ReadExtendedOperator(ref str);

				if (tokenNumber != -1)
				{
					isOk	= true;

					if (AddToken(tokenNumber) == false)
					{
						return new ResultClass(Texts.VcGeneralError);
					}
				}

				// Literal suchen
				if (ReadLiteral(ref str, out value) == true)
				{
					isOk	= true;

					if (AddLiteral(value) == false)
					{
						return new ResultClass(Texts.VcGeneralError);
					}
					else
					{
						expectArgument	= false;
					}
				}
				// Variable suchen
				else if (ReadVariable(ref str, out @var) == true)
				{
					isOk	= true;

					if (AddVariable(@var) == false)
					{
						return new ResultClass(Texts.VcGeneralError);
					}
					else
					{
						expectArgument	= false;
					}
				}

				// Operator oder Klammer suchen
				tokenNumber	= ReadOperatorOrBracket(ref str, expectArgument);

				if (tokenNumber != -1)
				{
					isOk	= true;

					if (AddToken(tokenNumber) == false)
					{
						return new ResultClass(Texts.VcGeneralError);
					}

					// Nach einer schließenden Klammer wird kein Argument erwartet.
					expectArgument	= tokenNumber != 36;
				}

				// Skipped whitespace counts as progress; a pass that consumes nothing, as on "x"
				// or "#", ends in VcGeneralError.
				while (str.StartsWith(" "))
				{
					str	= str.Substring(1);
					isOk	= true;
				}

				// Fehler
				if (isOk == false)
				{
					return new ResultClass(Texts.VcGeneralError);
				}
			}

			// Prüfe, ob die Variable existieren
			for (int i=0;i<variableCount;++i)
			{
				// Channels are checked only after the whole string has been lexed, so a syntax
				// error is reported before an unknown channel.
				if (IsExistingVariable(variable[i]) == false)
				{
					return new ResultClass(Texts.VcVariableNotExists);
				}
			}

			// Bei einem leeren Ausdruck wird das Lexen als ungültig definiert
			if (tokenStringLenght == 0)
			{
				return new ResultClass(Texts.VcFormulaEmpty);
			}

			return true;
		}

		public override float GetLiteral(short token)
		{
			// Token 42 maps to literal slot 2, matching the offset AddLiteral assigned.
			return this.literal[token - 40];
		}

		public int GetVariableCount()
		{
			return variableCount;
		}

		public override VariableStruct GetVariable(short token)
		{
			return this.variable[token - 60];
		}

		public TokenStruct[] GetTokenString()
		{
			// Returns the internal 63-entry array itself, not a copy sized to the token count.
			return this.tokenString;
		}

		public int GetTokenStringLength()
		{
			return this.tokenStringLenght;
		}

		private bool ReadLiteral(ref string str, out float value)
		{
			value	= 0;

			// pi
			if (str.StartsWith("pi") == true)
			{
				// Constants are tried first, so "pi" never reaches the numeric reader.
				str		= str.Substring(2);
				value	= (float)Math.PI;

				return true;
			}

			// e, außer vor einer Kanalnummer: e1 ist der erste Kanal von Port E
			if (str.StartsWith("e") == true && char.IsDigit(GetNextChar(str.Substring(1))) == false)
			{
				// "e*2" yields Euler's number, while "e1" falls through to ReadVariable as port 4,
				// channel 0.
				str		= str.Substring(1);
				value	= (float)Math.E;

				return true;
			}

			// Zahlenwert
			char c	= GetNextChar(str);
			string buffer	= "";
			int charCount	= 0;
			bool containsData	= false;
			// Digits, dots and commas are gathered into buffer; a tenth character rejects the
			// literal without consuming any input.
			while ((c >= '0' && c <= '9') || c == '.' || c == ',')
			{
				buffer	+= c.ToString();
				charCount++;

				if (charCount > 9)
					return false;

				containsData	= true;
				if (str.Length <= charCount)
					break;

				c	= str[charCount];
			}

			// Es muss Inhalt vorhanden sein
			if (containsData != true)
			{
				return false;
			}

			str	= str.Substring(charCount);

			// The text is range-checked before parsing; on failure value stays 0 although the
			// characters have already been consumed.
			ResultClass result	= Validator.ValidateFloatInput(buffer, -9999999999.0, 9999999999.0);
			if (result == true)
			{
				value	= buffer.ParseSingle();
			}

			return result;
		}

		private bool ReadVariable(ref string str, out VariableStruct var)
		{
			var	= new VariableStruct();

			char c	= GetNextChar(str);

			// Prüfe erstes Zeichen
			if (c < 'a' || c > 'l')
			{
				return false;
			}

			// Letters a to l map to ports 0 to 11; any other character is not a variable.
			var.Port	= (short)(c - 'a');
			str		= str.Substring(1);

			// Prüfe ob 1- oder 2-stellig
			c	= GetNextChar(str);

			// "c12" gives port 2 and channel 11 after the decrement; a bare letter keeps channel 0
			// without decrement, while "a0" becomes channel -1 and later fails IsExistingVariable.
			if (c >= '0' && c <= '9')
			{
				// 1-stellig
				var.Channel	= (sbyte)(c - '0');
				str		= str.Substring(1);
			
				// 2-stellig
				c	= GetNextChar(str);
				if (c >= '0' && c <= '9')
				{
					var.Channel = (sbyte)(var.Channel * 10 + (sbyte)(c - '0'));
					str	= str.Substring(1);
				}

				// Kanalnummer normieren
				var.Channel--;
			}
			else
			{
				var.Channel	= 0;
			}
			return true;
		}

		private short ReadExtendedOperator(ref string str)
		{
			short tokenNumber	= -1;

			// Erweiterte Operatoren suchen
			if (str.Length > 0)
			{
				// "sqrt" is tested before "sqr" so the longer name wins; "ln" and "log" share
				// token 23.
				if (str.StartsWith("sqrt") == true)
					tokenNumber	= 22;
				else if (str.StartsWith("sqr") == true)
					tokenNumber	= 21;
				else if (str.StartsWith("ln") == true)
					tokenNumber	= 23;
				else if (str.StartsWith("log") == true)
					tokenNumber	= 23;
				else if (str.StartsWith("abs") == true)
					tokenNumber	= 25;
				else if (str.StartsWith("cos") == true)
					tokenNumber	= 27;
				else if (str.StartsWith("asin") == true)
					tokenNumber	= 29;
				else if (str.StartsWith("atan") == true)
					tokenNumber	= 31;
				else if (str.StartsWith("sin") == true)
					tokenNumber	= 26;
				else if (str.StartsWith("tan") == true)
					tokenNumber	= 28;
				else if (str.StartsWith("acos") == true)
					tokenNumber	= 30;

				// Consumes exactly the matched name: 2 or 3 characters for token 23, 4 for the
				// four-letter names, 3 for the rest.
				if (tokenNumber == 23)
					str	= str.Substring(str.StartsWith("log") == true ? 3 : 2);
				else if (tokenNumber == 22 ||
						tokenNumber == 29 ||
						tokenNumber == 31 ||
						tokenNumber == 30)
					str	= str.Substring(4);
				else if (tokenNumber != -1)
					str	= str.Substring(3);
			}

			return tokenNumber;
		}

		private short ReadOperatorOrBracket(ref string str, bool minusAsNegation)
		{
			short tokenNumber	= -1;

			// Operator suchen
			if (str.Length > 0)
			{
				char c	= GetNextChar(str);
				switch (c)
				{
					case '+':
						tokenNumber	= 0;
						break;
					case '-':
						// A minus is negation (10) when an argument is expected, as at the start
						// or after "(", and subtraction (1) after a literal, variable or ")".
						tokenNumber	= (minusAsNegation == true)? (short)10: (short)1;
						break;
					case '*':
						tokenNumber	= 2;
						break;
					case '/':
						tokenNumber	= 3;
						break;
					case '^':
						tokenNumber	= 4;
						break;
					case '(':
						tokenNumber	= 35;
						break;
					case ')':
						tokenNumber	= 36;
						break;
					// Comma and dot produce no token and stay in the input.
					case ',':
						break;
					case '.':
						break;
				}

				if (tokenNumber != -1)
					str	= str.Substring(1);
			}

			return tokenNumber;
		}

		/// <summary>
		/// 20 definierte Literale sind erlaubt
		/// </summary>
		private bool AddLiteral(float value)
		{
			if (literalCount >= 20)
			{
				return false;
			}

			literal[literalCount] = value;
			literalCount++;
			// The slot just filled becomes the token offset: the first literal is 40, the
			// twentieth 59.
			return AddToken((sbyte)(40 + (literalCount - 1)));
		}

		private bool AddVariable(VariableStruct var)
		{
			if (variableCount >= 20)
			{
				return false;
			}

			variable[variableCount]	= var;
			variableCount++;
			return AddToken((sbyte)(60 + (variableCount - 1)));
		}

		private bool AddToken(short token)
		{
			// The token string holds at most 63 entries; overflow makes Lex report VcGeneralError.
			if (tokenStringLenght >= 63)
			{
				return false;
			}

			tokenString[tokenStringLenght].Number	= token;
			tokenStringLenght++;

			return true;
		}

		/// <summary>
		/// Ports 0 to 7 accept channels 0 to 31, ports 8 and 9 only channel 0, port 10 channels 0
		/// to 27 and port 11 channels 0 to 3; any other port is rejected.
		/// </summary>
		private bool IsExistingVariable(VariableStruct var)
		{
			// Ungültige Kanalnummer
			if (var.Channel < 0)
				return false;

			// C1..C32
			if (0 <= var.Port && var.Port < 8)
				return var.Channel < 32;

			// NP1/2
			if (8 <= var.Port && var.Port < 10)
				return var.Channel < 1;

			// SP1..SP28
			if (10 <= var.Port && var.Port < 11)
				return var.Channel < 28;

			// DI1..DI4
			if (11 <= var.Port && var.Port < 12)
				return var.Channel < 4;

			return false;
		}

		/// <summary>
		/// Liest Zeichen aus der Eingabe.
		/// </summary>
		private char GetNextChar(string str)
		{
			// Empty input yields '\0', which fails every digit, letter and operator test in the
			// callers.
			char c	= '\0';

			if (str.Length > 0)
			{
				c	= str[0];
			}

			return c;
		}
	}
}
