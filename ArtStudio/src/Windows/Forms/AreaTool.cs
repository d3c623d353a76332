namespace ArtStudio.Windows.Forms
{
    /// <summary>
    /// Tools of the work area. Hand, Paint and Erase index ToolCell's icons, so their values are
    /// fixed. ToolsMatrix makes a cell for every value and ToolCell draws nothing for None, so Fill
    /// shares None's value: no editor offers it, and while it is selected (no tool) the brush
    /// settings are disabled.
    /// </summary>
    public enum AreaTool
    {
        Hand = 0,
        Paint = 1,
        Erase = 2,
        None = 3,
        Fill = None
    }
}
