namespace ArtStudio.Controls.RecentFiles
{
    /// <summary>
    /// Raised by RecentProjectsManager when the user clicks a recent project; e.Path is its file.
    /// </summary>
    delegate void RecentSelectedHandler(object sender, RecentSelectedEventArgs e);
}
