/*
 * Records whether the app has been rated as an empty marker file in the local application data
 * folder, and triggers garbage collection on demand. Both actions replace any caught exception
 * with a plain Exception carrying a localized message, dropping the original.
 */
using PhoneSpeedImprover.LangResource;
using System;
using System.IO;
using Xamarin.Forms;

namespace PhoneSpeedImprover.Models
{
    public class AppManager
    {
        public bool IsRated
        {
            get
            {
                return File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RateFlag.txt"));
            }
        }

        public void FreeUpMemory()
        {
            try
            {
                GC.Collect();
            }
            catch
            {
                throw new Exception(Strings.FreeUpMemoryError);
            }
        }

        public void MarkAsRated()
        {
            try
            {
                // Dispose closes the handle at once, since only the file's existence is read back
                // by IsRated; an existing file is simply truncated.
                File.Create(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RateFlag.txt")).Dispose();
            }
            catch
            {
                throw new Exception(Strings.GeneralErrorMessage);
            }
        }
    }
}
