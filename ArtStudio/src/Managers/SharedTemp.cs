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
            // A file that cannot be deleted is skipped, so the later files are still deleted.
            foreach (string Tempfile in tempFiles)
            {
                try
                {
                    File.Delete(Tempfile);
                }
                catch
                {
                }
            }
            tempFiles.Clear();
        }
    }
}
