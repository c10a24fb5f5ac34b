/*
 * Declares a captioned series whose entries are read as text by index.
 */
namespace MelriNo.Recording.View
{
    public interface ITextSeries
    {
        string Caption { get; }

        string GetText(int index);
    }
}
