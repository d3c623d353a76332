/*
 * Declares a parameterless, void-returning delegate type for use across the program.
 */
namespace ArtStudio.Common.Delegates
{
    public delegate void VoidDelegate();
}
