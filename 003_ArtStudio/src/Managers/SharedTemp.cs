using System.Collections.Generic;
using ArtStudio.Common;
using System.IO;

namespace ArtStudio.Managers
{
    class SharedTemp : Singleton<SharedTemp>
    {
        private List<string> tempFiles = new List<string>();
        public List<string> TempFiles
        {
            get { return tempFiles; }
        }

        public void Cleanup()
        {
            // One failed delete ends the loop, so later files stay on disk; the list is never
            // cleared.
            try
            {
                foreach (string Tempfile in tempFiles)
                    File.Delete(Tempfile);
            }
            catch
            {
            }
        }
    }
}
