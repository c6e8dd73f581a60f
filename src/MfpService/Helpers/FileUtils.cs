/*
 * Tells whether another handle holds a file open, by trying exclusive write access.
 */
using System.IO;

namespace MfpService.Helpers
{
    public static class FileUtils
    {
        public static bool FileLocked(string fileName)
        {
            try
            {
                // OpenOrCreate creates a missing file, so callers check existence first.
                using (File.Open(fileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None))
                {
                    
                }
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }
    }
}
