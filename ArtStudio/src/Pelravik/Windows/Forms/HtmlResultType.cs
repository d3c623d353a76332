namespace Pelravik.Windows.Forms
{
    /// <summary>
    /// What the user chose in an HtmlDialog.
    /// </summary>
    public enum HtmlResultType
    {
        NewProject,
        OpenProject,
        OpenSampleProject,
        Navigate,
        Cancel
    }
}
