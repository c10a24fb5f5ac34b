namespace MelriNo.Hmg4k.Device.Configurations
{
	using System.CodeDom.Compiler;
	using Recording.VirtualChannel;
	using MelriNo.Io;

	/// <summary>
	/// Konfiguration eines Virtual-Channels.
	/// </summary>
	public class VirtualChannelConfigurationClass
	{
		/// <summary>
		/// Größe in Bytes.
		/// </summary>
		public const int Size = 376;

		/// <summary>
		/// Maximale Länge des Kanalnamens.
		/// </summary>
		public const int MaxNameLength = 31;

		/// <summary>
		/// Maximale Länge der Formel.
		/// </summary>
		public const int MaxFormulaLength = 127;

		/// <summary>
		/// Lexer zur Analyse der Formel (aus SensorConfigurationClass).
		/// </summary>
		private VirtualChannel.LexerClass lexer;

		/// <summary>
		/// Parser zur Prüfung der Formel (aus SensorConfigurationClass).
		/// </summary>
		private ParserClass parser;

		/// <summary>
		/// Interpreter zur Prüfung der Formel (aus SensorConfigurationClass).
		/// </summary>
		private InterpreterClass interpreter;

		/// <summary>
		/// Erzeugt eine neue Instanz.
		/// </summary>
		/// <param name="sensorConfiguration">Sensor-Konfiguration, die den Lexer, den Parser und den Interpreter
		/// bereitstellt.</param>
		public VirtualChannelConfigurationClass(SensorConfigurationClass sensorConfiguration)
		{
			MeasuringRange	= new MeasuringRangeClass();

			lexer = sensorConfiguration.Lexer;
			parser = sensorConfiguration.Parser;
			interpreter = sensorConfiguration.Interpreter;
		}

		/// <summary>
		/// Name des Kanals.
		/// </summary>
		public string Name
		{
			get;
			set;
		}

		/// <summary>
		/// Messbereihc des Kanals (min/max).
		/// </summary>
		public MeasuringRangeClass MeasuringRange
		{
			get;
			set;
		}

		/// <summary>
		/// Berechnungsformel
		/// </summary>
		public string Formula
		{
			get;
			set;
		}

		/// <summary>
		/// Ist der Kanal aktiv?
		/// </summary>
		public bool Active
		{
			get;
			set;
		}

		/// <summary>
		/// Liest die Instanz vom lokalen Puffer.
		/// </summary>
		public void ReadFromBuffer(BufferReaderClass reader)
		{
			Name			= reader.ReadString(StringStreamingEnum.SizeAsByte | StringStreamingEnum.FillWithNull, MaxNameLength);
			MeasuringRange.ReadFromBuffer(reader);
			Formula			= reader.ReadString(StringStreamingEnum.SizeAsByte | StringStreamingEnum.FillWithNull, MaxFormulaLength);
			Active			= reader.ReadBoolean32();

			reader.ReadData(4);		// Dummy
		}


		/// <summary>
		/// Schreibt die Instanz in den lokalen Puffer.
		/// </summary>
		public void WriteToBuffer(BufferWriterClass writer)
		{
			writer.WriteString(Name, StringStreamingEnum.SizeAsByte | StringStreamingEnum.FillWithNull, MaxNameLength);
			MeasuringRange.WriteToBuffer(writer);
			writer.WriteString(Formula, StringStreamingEnum.SizeAsByte | StringStreamingEnum.FillWithNull, MaxFormulaLength);
			writer.WriteBoolean32(Active);

			writer.WriteInt32(0);	// Dummy
		}

		/// <summary>
		/// Prüft die Formel.
		/// </summary>
		public ResultClass CheckFormula(string formula, bool emptyAllowed)
		{
			if (string.IsNullOrEmpty(formula) && emptyAllowed == true)
				return true;

			ResultClass result = lexer.Lex(formula);

			if (result == false)
				return result;

			result = parser.Parse(lexer.GetTokenString(), lexer.GetTokenStringLength());

			if (result == false)
				return result;

			interpreter.Initialize(lexer, InterpreterClass.VariableSimulator);
			interpreter.SetProgram(parser.GetProgram(), parser.GetProgramLength());
			double evalResult = interpreter.Execute(true);

			if (double.IsNaN(evalResult) == true)
			{
				return new ResultClass(VirtualChannel.Texts.VcGeneralError);
			}

			return true;
		}

		/// <summary>
		/// Beschreibung der Instanz
		/// </summary>
		public override string ToString()
		{
			string str = Texts.VcSwitchedOff;

			if (Active == true)
			{
				if (string.IsNullOrEmpty(Name) == false)
				{
					str = string.Format("\"{0}\", ", Name);
				}
				else
				{
					str = string.Empty;
				}

				if (string.IsNullOrEmpty(Formula) == true)
				{
					str += Texts.VcNoFormula;
				}
				else
				{
					str += Formula + ", ";
					str += MeasuringRange.ToString();
				}
			}

			return str;
		}

		/// <summary>
		/// Prüft ob die Konfiguration gültig ist.
		/// </summary>
		public ResultClass Check()
		{
			ResultClass result = true;

			result = CheckFormula(Formula, false);

			if (result == true)
				result = MeasuringRange.Check();

			if (result == false)
				result.ErrorMessage = Texts.ErrorInvalidSettings;

			return result;
		}

		/// <summary>
		/// Gibt an, ob die Konfiguration gültig ist.
		/// </summary>
		public bool HasValidSettings
		{
			get
			{
				return Check();
			}
		}
	}
}
