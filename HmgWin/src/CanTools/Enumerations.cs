namespace MelriNo.HmgWin.CanTools 
{
	/// <summary>
	/// Interpreter label list.
	/// </summary>
	public enum CanInterpreterEnum
	{
		/// <summary>
		/// No CANopen or J1939.
		/// </summary>
		CAN,
		/// <summary>
		/// CANopen interpreter.
		/// </summary>
		CANopen,
		/// <summary>
		/// Motor log interpreter.
		/// </summary>
		J1939
	}

	/// <summary>
	/// List sorting methode.
	/// </summary>
	public enum ListModeEnum
	{
		/// <summary>
		/// Log chronologic.
		/// </summary>
		Chronologic,
		/// <summary>
		/// Grouped log by message Id ascending.
		/// </summary>
		Grouped,
		/// <summary>
		/// Log in time order (alias of Chronologic).
		/// </summary>
		Time = Chronologic
	}
}
