using Pelravik.Windows.Forms;
using ArtStudio.UndoRedo;

namespace ArtStudio.Controls
{
    /// <summary>
    /// List of the undo history: the initial state first, then one entry per action, each shown
    /// by its description.
    /// </summary>
    public class HistoryList : CustomList<ActionDescriptor>
    {
    }
}
