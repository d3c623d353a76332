/*
 * Serves every image by building a new Bitmap on each property read, filled with one flat colour,
 * and holds the user-facing text as compile-time constants. Icon properties go through the 32 by
 * 32 light-grey BlankIcon and the background properties use 64 by 64 fills. Nothing is cached, so
 * two reads of one property give two distinct bitmaps, and each read inside a paint or layout loop
 * allocates again. The caller owns each returned Bitmap and is responsible for disposing it.
 */
using System.Drawing;

namespace ArtStudio.Properties
{
    /// <summary>
    /// The program's strings and images. The images are blank placeholders for the missing art.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Clears a new bitmap of the given size to one colour; the Graphics is disposed before
        /// returning, while the bitmap goes to the caller undisposed. A width or height of zero or
        /// less makes the Bitmap constructor throw.
        /// </summary>
        private static Bitmap Blank(int width, int height, Color color)
        {
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(color);
            }
            return bmp;
        }

        /// <summary>
        /// Every icon property routes through here, so a change to this size or colour changes all
        /// icons at once.
        /// </summary>
        private static Bitmap BlankIcon()
        {
            return Blank(32, 32, Color.LightGray);
        }

        /// <summary>
        /// Each getter calls BlankIcon afresh, so all these images look alike, and comparing two
        /// reads by reference never finds them equal.
        /// </summary>
        internal static Bitmap AVI { get { return BlankIcon(); } }
        internal static Bitmap AboutIcon { get { return BlankIcon(); } }
        internal static Bitmap AddNewLayer { get { return BlankIcon(); } }
        internal static Bitmap ArtViewDefaultLogo { get { return BlankIcon(); } }
        internal static Bitmap Brush { get { return BlankIcon(); } }
        internal static Bitmap ClearMask { get { return BlankIcon(); } }
        internal static Bitmap DeleteSelectedLayer { get { return BlankIcon(); } }
        internal static Bitmap Down { get { return BlankIcon(); } }
        internal static Bitmap EXE { get { return BlankIcon(); } }
        internal static Bitmap Eraser { get { return BlankIcon(); } }
        internal static Bitmap Exit { get { return BlankIcon(); } }
        internal static Bitmap ExportMask { get { return BlankIcon(); } }
        internal static Bitmap Eye { get { return BlankIcon(); } }
        internal static Bitmap FillMask { get { return BlankIcon(); } }
        internal static Bitmap GIF { get { return BlankIcon(); } }
        internal static Bitmap Hand { get { return BlankIcon(); } }
        internal static Bitmap HelpWeb { get { return BlankIcon(); } }
        internal static Bitmap History { get { return BlankIcon(); } }
        internal static Bitmap Image { get { return BlankIcon(); } }
        internal static Bitmap ImportMask { get { return BlankIcon(); } }
        internal static Bitmap Layer { get { return BlankIcon(); } }
        internal static Bitmap Layers { get { return BlankIcon(); } }
        internal static Bitmap Mask { get { return BlankIcon(); } }
        internal static Bitmap New { get { return BlankIcon(); } }
        internal static Bitmap Open { get { return BlankIcon(); } }
        internal static Bitmap Redo { get { return BlankIcon(); } }
        internal static Bitmap Registration { get { return BlankIcon(); } }
        internal static Bitmap SCR { get { return BlankIcon(); } }
        internal static Bitmap SFW { get { return BlankIcon(); } }
        internal static Bitmap Save { get { return BlankIcon(); } }
        internal static Bitmap SaveAs { get { return BlankIcon(); } }
        internal static Bitmap ScaleDown { get { return BlankIcon(); } }
        internal static Bitmap ScaleReal { get { return BlankIcon(); } }
        internal static Bitmap ScaleUp { get { return BlankIcon(); } }
        internal static Bitmap Startup { get { return BlankIcon(); } }
        internal static Bitmap ToolsSettings { get { return BlankIcon(); } }
        internal static Bitmap Undo { get { return BlankIcon(); } }
        internal static Bitmap Up { get { return BlankIcon(); } }
        internal static Bitmap Windows { get { return BlankIcon(); } }

        /// <summary>
        /// back_grad and buttonBackground both give 64 by 64 WhiteSmoke fills and differ only in
        /// name; inv_back_grad uses Gainsboro.
        /// </summary>
        internal static Bitmap back_grad { get { return Blank(64, 64, Color.WhiteSmoke); } }
        internal static Bitmap inv_back_grad { get { return Blank(64, 64, Color.Gainsboro); } }
        internal static Bitmap buttonBackground { get { return Blank(64, 64, Color.WhiteSmoke); } }
        /// <summary>
        /// openimage is icon-sized, 32 by 32 like the properties above, not 64 by 64 like the
        /// backgrounds beside it.
        /// </summary>
        internal static Bitmap openimage { get { return BlankIcon(); } }

        internal const string AWSite = "https://www.example.com/artstudio";
        internal const string AWTPLNotFound = "The executable template (awtpl.dat) was not found beside the program. The export was not made.";
        internal const string ApplicationTitle = "ArtStudio";
        internal const string ClearSceneConfirm = "The current project will be closed. Continue?";
        /// <summary>
        /// {0} is a composite-format slot, so this text must pass through string.Format with the
        /// layer name; shown as it stands it keeps the braces.
        /// </summary>
        internal const string DeleteLayerConfirm = "Delete the layer \"{0}\"?";
        internal const string ErrorCaption = "Error";
        internal const string ExitMessage = "Do you want to exit ArtStudio?";
        internal const string ExportError1 = "The file name must have a name and one of the extensions .jpg, .bmp or .png.";
        /// <summary>
        /// This message and the next put their {0} argument on its own tab-indented line and end in
        /// a newline.
        /// </summary>
        internal const string FiltersNotFound = "These effects are not installed:\n\t{0}\n";
        internal const string FiltersParamsNotValid = "These effects have parameters that are not valid:\n\t{0}\n";
        /// <summary>
        /// Filter strings alternate a description and a pattern separated by "|", the form
        /// FileDialog.Filter expects; a malformed one makes that setter throw.
        /// </summary>
        internal const string JPEGFilter = "JPEG images (*.jpg)|*.jpg";
        internal const string MustSelectLayer = "Select a layer first.";
        internal const string OpenFileError2 = "The project could not be opened.";
        /// <summary>
        /// Takes two format arguments, {0} then {1}, so string.Format needs at least two values
        /// here.
        /// </summary>
        internal const string Progress_Frames = "Rendering frame {0} of {1}";
        internal const string RunError1 = "The graphics library could not be loaded.";
        internal const string RunError2 = "The graphics device could not be created.";
        internal const string RunError3 = "The graphics device does not support the required features.";
        internal const string SaveError1 = "The project could not be saved.";
        internal const string SaveOnExitMessage = "The project has unsaved changes. Save them before exit?";
        internal const string ScreenSaverFilter = "Screen savers (*.scr)|*.scr";
        internal const string SystemReportCaption = "Information";
        internal const string WarningCaption = "Warning";
        /// <summary>
        /// The strAction_ strings are short labels, one for each kind of change.
        /// </summary>
        internal const string strAction_ColorParamChanged = "Color changed";
        internal const string strAction_FileNameParamChanged = "File changed";
        internal const string strAction_InitialState = "Initial state";
        internal const string strAction_LayerAddRemove_Add = "Add layer";
        internal const string strAction_LayerAddRemove_Remove = "Delete layer";
        internal const string strAction_LayerNameChanged = "Rename layer";
        internal const string strAction_LayerPositionChanged = "Move layer";
        internal const string strAction_MaskEdited = "Edit mask";
        internal const string strAction_NumericParamChanged = "Value changed";
        internal const string strAction_SpriteParamChanged = "Sprite changed";
        internal const string strConfirmation = "Confirmation";
        internal const string strRecent_Blank = "(no recent projects)";
        internal const string strRedo = "Redo";
        internal const string strSaveprojectChanges = "The project has unsaved changes. Save them first?";
        internal const string strUndo = "Undo";
    }
}
