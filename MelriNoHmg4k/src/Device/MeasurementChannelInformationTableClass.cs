namespace MelriNo.Hmg4k.Device
{
	using System.Collections.Generic;
	using Graphic;

	/// <summary>
	///   Table for displaying information about one measurement value.
	///   The columns are fixed.
	/// </summary>
	public class MeasurementChannelInformationTableClass : ITable
	{
		/// <summary>
		///   Initializes a new instance of the <see cref="MeasurementChannelInformationTableClass" /> class.
		/// </summary>
		/// <param name="channelMetaDataList">Defines which data and how the data are to be displayed in the table.</param>
		public MeasurementChannelInformationTableClass(IList<ChannelMetaDataClass> channelMetaDataList)
		{
			channelMetaData = channelMetaDataList;
		}

		/// <summary>
		///   Gets or sets the row sort order.
		/// </summary>
		/// <value>
		///   Row sort order.
		/// </value>
		public SortModeEnum SortMode { get; set; }

		/// <summary>
		///   Gets the number of rows of the table.
		/// </summary>
		/// <value>
		///   Number of table rows.
		/// </value>
		public int RowCount => channelMetaData.Count;

		/// <summary>
		///   Gets the number of columns in the table.
		/// </summary>
		/// <value>
		///   Number of table columns.
		/// </value>
		public int ColumnCount => 3;

		/// <summary>
		///   Gets the height of a single table row.
		/// </summary>
		/// <value>
		///   Number of text lines per table row.
		/// </value>
		public int LinesPerRow => 1;

		/// <summary>
		///   Gets the title (caption) of a specific table column.
		/// </summary>
		/// <param name="column">Column number [0 .. ColumnCount - 1].</param>
		/// <returns>
		///   Caption of the column.
		/// </returns>
		public string GetCaption(int column)
		{
			switch (column)
			{
				case 0: return Texts.MvInformationId;
				case 1: return Texts.MvInformationName;
				default: return Texts.MvInformationRange;
			}
		} // GetCaption

		/// <summary>
		///   Gets the content of a specific table cell.
		/// </summary>
		/// <param name="row">Row number [0 .. RowCount - 1].</param>
		/// <param name="column">Column number [0 .. ColumnCount - 1].</param>
		/// <returns>
		///   Content of the cell.
		/// </returns>
		public string GetCell(int row, int column)
		{
			string caption = string.Empty;

			if ((row < channelMetaData.Count) && (row >= 0))
			{
				switch (column)
				{
					case 0: caption = channelMetaData[row].Id;
						break;
					case 1: caption = channelMetaData[row].Name;
						break;
					case 2: caption = string.Format(Texts.MvInformationRangeMask,
							channelMetaData[row].Range.LowerValue.Format(channelMetaData[row].Decimals),
							channelMetaData[row].Range.UpperValue.Format(channelMetaData[row].Decimals),
							channelMetaData[row].Unit);
						break;
				}
			}

			return caption;
		} // GetCell

		/// <summary>
		///   Gets the alignment of a column.
		/// </summary>
		/// <param name="column">Specific column [0 .. ColumnCount - 1]</param>
		/// <returns>
		///   Column alignment.
		/// </returns>
		public AlignmentEnum GetColumnAlignment(int column)
		{
			return AlignmentEnum.Center;
		} // GetColumnAlignment

		/// <summary>
		///   Gets the width of a column.
		///   Not supported in this implementation.
		/// </summary>
		/// <param name="columnIndex">The column index.</param>
		/// <param name="canvas">Canvas reference</param>
		/// <returns>Width of the column in pixels.</returns>
		public int GetColumnWidth(int columnIndex, CanvasClass canvas)
		{
			throw new System.NotSupportedException();
		} // GetColumnWidth

		/// <summary>
		///   Determines whether a specific cell is highlighted.
		/// </summary>
		/// <param name="row">Specific row to check.</param>
		/// <param name="column">Specific column to check.</param>
		/// <returns>
		///   <c>true</c> if the cell is highlighted; otherwise, <c>false</c>.
		/// </returns>
		public bool IsCellHighlighted(int row, int column)
		{
			return false;
		} // IsCellHighlighted

		/// <summary>
		///   Only used for multi-line rows.
		///   Not supported in this implementation.
		///   Gets the lines of the cell.
		/// </summary>
		/// <param name="row">Specific row [0 .. RowCount - 1].</param>
		/// <param name="column">Specific column [0 .. ColumnCount - 1].</param>
		/// <returns>Lines of the cell. Null, if the cell is empty.</returns>
		public string[] GetMultiLineCell(int row, int column)
		{
			throw new System.NotSupportedException();
		} // GetMultiLineCell

		/// <summary>
		///   Channel meta data defining the content of the table rows.
		/// </summary>
		private IList<ChannelMetaDataClass> channelMetaData;
	} // MeasurementChannelInformationTableClass
}
