using MelriNo.Graphic;

namespace MelriNo
{
    /// <summary>
    /// Data of a table that a table drawer shows: captions, cells and column layout.
    /// </summary>
    public interface ITable
    {
        int RowCount { get; }

        int ColumnCount { get; }

        /// <summary>
        /// Text lines per row; more than one uses GetMultiLineCell.
        /// </summary>
        int LinesPerRow { get; }

        SortModeEnum SortMode { get; }

        string GetCaption(int column);

        string GetCell(int row, int column);

        string[] GetMultiLineCell(int row, int column);

        int GetColumnWidth(int column, CanvasClass canvas);

        AlignmentEnum GetColumnAlignment(int column);

        bool IsCellHighlighted(int row, int column);
    }
}
