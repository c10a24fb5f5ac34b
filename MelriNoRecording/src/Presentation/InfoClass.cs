/*
 * Placeholder that returns a fixed wiki heading saying it is not implemented.
 */
namespace MelriNo.Recording.Presentation
{
    public class InfoClass
    {
        #region Public Methods
        public string GetWikiText()
        {
            return "====== Not Implemented ====== ";
        }
        #endregion
    }
}
