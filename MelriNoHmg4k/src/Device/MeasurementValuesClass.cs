namespace MelriNo.Hmg4k.Device
{
	using System;

	/// <summary>
	///   Management of the current measured values.
	/// </summary>
	public class MeasurementValuesClass
	{
		/// <summary>
		///   Initializes a new instance of the <see cref="MeasurementValuesClass" /> class.
		/// </summary>
		/// <param name="device">Device instance.</param>
		public MeasurementValuesClass(Hmg4kDeviceClass device)
		{
			this.device = device; // for update

			CreateArrays(device.GetMeasurementChannelInformations().Count);
			device.GetMeasurementChannelInformations().CopyTo(measurementChannelInformations, 0);
		} // MeasurementValuesClass

		/// <summary>
		///   Gets the number of current measurement values.
		/// </summary>
		/// <value>
		///   Number of current measurement values.
		/// </value>
		public int Count => measurementChannelInformations.Length;

		/// <summary>
		///   Returns the measurement channel information of a specific measurement value.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1]</param>
		/// <returns>
		///   Measurement channel information of the measurement value.
		/// </returns>
		public ChannelMetaDataClass GetMeasurementChannelInformation(int index)
		{
			return measurementChannelInformations[index];
		} // GetMeasurementChannelInformation

		/// <summary>
		///   Clears the current measurement values.
		/// </summary>
		public void Clear()
		{
			CreateArrays(0);
		} // Clear

		/// <summary>
		///   Updates the current measurement values.
		/// </summary>
		public void Update()
		{
			if (HasSizeError)
			{
				CreateArrays(device.GetMeasurementChannelInformations().Count);
				device.GetMeasurementChannelInformations().CopyTo(measurementChannelInformations, 0);
			}
		} // Update

		/// <summary>
		///   Creates the arrays for the current measurement values.
		/// </summary>
		/// <param name="count">Number of current measurement values.</param>
		private void CreateArrays(int count)
		{
			states = new uint[count];
			values = new double[count];
			filteredValues = new double[count];
			minValues = new double[count];
			maxValues = new double[count];

			measurementChannelInformations = new ChannelMetaDataClass[count];
		} // CreateArrays

		#region channel related properties

		/// <summary>
		///   Gets or sets a value indicating whether the number of the current measurement values
		///   has changed since the last update.
		/// </summary>
		/// <value>
		///   <c>true</c> if size error; otherwise, <c>false</c>.
		/// </value>
		public bool HasSizeError { get; set; }

		/// <summary>
		///   Gets or sets a value indicating whether the current measurement min amd max values should be available
		/// </summary>
		/// <value>
		///   <c>true</c> if min/max available; otherwise, <c>false</c>.
		/// </value>
		public bool HasMinMaxValues { get; set; } = false;

		/// <summary>
		///   Sets the state of a measurement value.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <param name="value">State of the measurement value.</param>
		public void SetState(int index, uint value)
		{
			states[index] = value;
		} // SetState

		/// <summary>
		///   Sets the fressh measurement value.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <param name="value">Fresh measurement value</param>
		public void SetValue(int index, double value)
		{
			values[index] = value;
		} // SetValue

		/// <summary>
		///   Sets the filtered measurement value.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <param name="value">Filtered measurement value</param>
		public void SetFilteredValue(int index, double value)
		{
			filteredValues[index] = value;
		} // SetFilteredValue

		/// <summary>
		///   Sets the minimum measurement value during a recording.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <param name="minimum">Lowest measurement value since start of recording.</param>
		public void SetMinValue(int index, double minimum)
		{
			minValues[index] = minimum;
		} // SetMinValue

		/// <summary>
		///   Sets the maximum measurement value during a recording.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <param name="maximum">Highest measurement value since start of recording.</param>
		public void SetMaxValue(int index, double maximum)
		{
			maxValues[index] = maximum;
		} // SetMaxValue

		/// <summary>
		///   Returns the fresh measurement value.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1]</param>
		/// <returns>
		///   Fresh measurement value.
		/// </returns>
		public double GetValue(int index)
		{
			return values[index];
		} // GetValue

		/// <summary>
		///   Returns the filtered measurement value.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1]</param>
		/// <returns>
		///   Filtered measurement value.
		/// </returns>
		public double GetFilteredValue(int index)
		{
			return filteredValues[index];
		} // GetFilteredValue

		/// <summary>
		///   Determines whether the measurement value available.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <returns>
		///   <c>true</c> if the measurement value is available; otherwise, <c>false</c>.
		/// </returns>
		public bool IsAvailable(int index)
		{
			return BitCoding.Get(states[index], 0);
		} // IsAvailable

		/// <summary>
		///   Determines whether the filtered measurement value is below the Min alarm limit.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <returns>
		///   <c>true</c> if the fitered value is valid and below the boundaries; otherwise, <c>false</c>.
		/// </returns>
		public bool FilteredValueIsBelowBoundaries(int index)
		{
			return BitCoding.Get(states[index], 1);
		} // FilteredValueIsBelowBoundaries

		/// <summary>
		///   Determines whether the filtered measurement value is above the Max alarm limit.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <returns>
		///   <c>true</c> if the fitered value is valid and above the boundaries; otherwise, <c>false</c>.
		/// </returns>
		public bool FilteredValueIsAboveBoundaries(int index)
		{
			return BitCoding.Get(states[index], 2);
		} // FilteredValueIsAboveBoundaries

		/// <summary>
		///   Determines whether the minimum measurement value is below the Min alarm limit.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <returns>
		///   <c>true</c> if the minimum measurement value is valid and below the boundaries; otherwise, <c>false</c>.
		/// </returns>
		public bool MinValueIsBelowBoundaries(int index)
		{
			return BitCoding.Get(states[index], 3);
		} // MinValueIsBelowBoundaries

		/// <summary>
		///   Determines whether the minimum measurement value is above the Max alarm limit.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <returns>
		///   <c>true</c> if the minimum measurement value is valid and above the boundaries; otherwise, <c>false</c>.
		/// </returns>
		public bool MinValueIsAboveBoundaries(int index)
		{
			return BitCoding.Get(states[index], 4);
		} // MinValueIsAboveBoundaries

		/// <summary>
		///   Determines whether the maximum measurement value is below the Min alarm limit.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <returns>
		///   <c>true</c> if the maximum measurement value is valid and below the boundaries; otherwise, <c>false</c>.
		/// </returns>
		public bool MaxValueIsBelowBoundaries(int index)
		{
			return BitCoding.Get(states[index], 5);
		} // MaxValueIsBelowBoundaries

		/// <summary>
		///   Determines whether the maximum measurement value is above the Max alarm limit.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <returns>
		///   <c>true</c> if the maximum measurement value is valid and above the boundaries; otherwise, <c>false</c>.
		/// </returns>
		public bool MaxValueIsAboveBoundaries(int index)
		{
			return BitCoding.Get(states[index], 6);
		} // MaxValueIsAboveBoundaries

		/// <summary>
		///   Determines whether a measurement value has a tare value.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <returns>
		///   <c>true</c> if tare value is valid; otherwise, <c>false</c>.
		/// </returns>
		public bool HasTare(int index)
		{
			return BitCoding.Get(states[index], 7);
		} // HasTare

		/// <summary>
		///   Determines whether a measurement value is out of date and calibration is due.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <returns>
		///   <c>true</c> if it is out of date; otherwise, <c>false</c>.
		/// </returns>
		public bool HasOutOfDateWarning(int index)
		{
			return BitCoding.Get(states[index], 8);
		} // HasOutOfDateWarning

		/// <summary>
		///   Determines whether a measurement value is out of date and no longer valid.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <returns>
		///   <c>true</c> if it is out of date; otherwise, <c>false</c>.
		/// </returns>
		public bool HasOutOfDateError(int index)
		{
			return BitCoding.Get(states[index], 9);
		} // HasOutOfDateError

		/// <summary>
		///   Determines whether a measurement value has an error.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <returns>
		///   <c>true</c> if it has an error; otherwise, <c>false</c>.
		/// </returns>
		public bool HasError(int index)
		{
			return BitCoding.Get(states[index], 10);
		} // HasError

		/// <summary>
		///   Gets the formatted filtered value of a measurement value for displaying.
		/// </summary>
		/// <param name="index">Specific measurement value.</param>
		/// <returns>
		///   Formatted filtered value.
		///   If the value is not available, it will be displayed a a string of dashes.
		/// </returns>
		public string GetFormattedFilteredValue(int index)
		{
			if ((index < filteredValues.Length) && (index < measurementChannelInformations.Length))
			{
				if (IsAvailable(index) == false)
				{
					return "---";
				}
				else
				{
					if (HasError(index) == true)
					{
						return "---";
					}
					else
					{
						var text = "";

						if (FilteredValueIsAboveBoundaries(index) == true)
						{
							text = ">";
						}
						else if (FilteredValueIsBelowBoundaries(index) == true)
						{
							text = "<";
						}

						return text + filteredValues[index].Format(measurementChannelInformations[index].Decimals);
					}
				}
			}
			else
			{
				return "---";
			}
		} // GetFormattedFilteredValue

		/// <summary>
		///   Gets the minimum value of a measurement value.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <returns>Minimum value.</returns>
		public double GetMinValue(int index)
		{
			return minValues[index];
		} // GetMinValue

		/// <summary>
		///   Gets the formatted minimum value of a measurement value for displaying.
		/// </summary>
		/// <param name="index">Specific measurement value.</param>
		/// <returns>
		///   Formatted minimum.
		///   If the value is not available, it will be displayed a a string of dashes.
		/// </returns>
		public string GetFormattedMinValue(int index)
		{
			if ((index < minValues.Length) && HasMinMaxValues)
			{
				if (IsAvailable(index) == false)
				{
					return "---";
				}
				else
				{
					if (HasError(index))
					{
						return "---";
					}
					else
					{
						var text = "";

						if (MinValueIsAboveBoundaries(index))
						{
							text = ">";
						}
						else if (MinValueIsBelowBoundaries(index))
						{
							text = "<";
						}

						return text + minValues[index].Format(measurementChannelInformations[index].Decimals);
					}
				}
			}
			else
			{
				return "---";
			}
		} // GetFormattedMinValue

		/// <summary>
		///   Gets the maximum value of a measurement value.
		/// </summary>
		/// <param name="index">Specific measurement value [0 .. Count - 1].</param>
		/// <returns>Maximum value.</returns>
		public double GetMaxValue(int index)
		{
			return maxValues[index];
		} // GetMaxValue

		/// <summary>
		///   Gets the formatted maximum value of a measurement value for displaying.
		/// </summary>
		/// <param name="index">Specific measurement value.</param>
		/// <returns>
		///   Formatted maximum.
		/// </returns>
		public string GetFormattedMaxValue(int index)
		{
			if ((index < maxValues.Length) && HasMinMaxValues)
			{
				if (IsAvailable(index) == false)
				{
					return "---";
				}
				else
				{
					if (HasError(index))
					{
						return "---";
					}
					else
					{
						var text = "";

						if (MaxValueIsAboveBoundaries(index))
						{
							text = ">";
						}
						else if (MaxValueIsBelowBoundaries(index))
						{
							text = "<";
						}

						return text + maxValues[index].Format(measurementChannelInformations[index].Decimals);
					}
				}
			}
			else
			{
				return "---";
			}
		} // GetFormattedMaxValue

		/// <summary>
		///   Determines whether the specified measurement values is null or empty.
		/// </summary>
		/// <param name="values">Measurement values instance to check.</param>
		/// <returns>
		///   <c>true</c> if values is null or empty; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsNullOrEmpty(MeasurementValuesClass values)
		{
			var isNullOrEmpty = true;

			if (values != null)
			{
				if (values.Count > 0)
				{
					isNullOrEmpty = false;
				}
			}

			return isNullOrEmpty;
		} // IsNullOrEmpty

		#endregion

		#region data

		/// <summary>
		///   Device instance, needed for update.
		/// </summary>
		private Hmg4kDeviceClass device;

		/// <summary>
		///   Measurement channel informations according to the current measured values.
		/// </summary>
		private ChannelMetaDataClass[] measurementChannelInformations;

		/// <summary>
		///   Current states of the measurement values.
		/// </summary>
		private uint[] states;

		/// <summary>
		///   Current fresh measurement values.
		/// </summary>
		private double[] values;

		/// <summary>
		///   Current filtered measurement values.
		/// </summary>
		private double[] filteredValues;

		/// <summary>
		///   Current measurement minimum values.
		/// </summary>
		private double[] minValues;

		/// <summary>
		///   Current measurement maximums values.
		/// </summary>
		private double[] maxValues;

		#endregion
	} // MeasurementValues
} // MelriNo.Hmg4k.Device
