namespace ArtStudio.Common
{
    internal partial class Protection
    {
        /// <summary>
        /// The digests of the valid licence keys. None is shipped, so every key is refused and the
        /// program runs its trial.
        /// </summary>
        public Protection()
        {
            KeysHashes = new byte[0][];
        }
    }
}
