/*
 * Lists what a PDF header or footer part can show; None is the zero default value.
 */
namespace MelriNo.Recording.Presentation.Pdf
{
    public enum HeaderFooterPartTypeEnum
    {
        None,
        UserGraphic,
        UserText,
        PageCaption,
        FileName,
        StartTime,
        CurrentDateTime,
        PageNumber,
        FirstCommentLine,
    }
}
