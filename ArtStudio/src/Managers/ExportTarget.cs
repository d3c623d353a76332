namespace ArtStudio.Managers
{
    /// <summary>
    /// The kinds of file SceneManager.ExportScene writes.
    /// </summary>
    enum ExportTarget
    {
        Executable,
        ScreenSaver,
        Flash,
        Gif,
        AviVideo,
        Images
    }
}
