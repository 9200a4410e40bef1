/*
 * Provides a navigator entry that starts its Url as a process.
 */
using System;

namespace DesktopNavigator.model
{
    /// <summary>
    /// Evritra Navigator container for app
    /// </summary>
    public class DesktopNavigatorBorderApp:DesktopNavigatorBorder
    {
        public override void StartUp()
        {
            System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();
            processStartInfo.FileName = this.Url;
            // The working directory is the Url up to its last backslash, so C:\Tools\app.exe gives
            // C:\Tools; with no backslash it is left unset. Url must be non-null here.
            int separatorIndex = this.Url.LastIndexOf("\\");
            if (separatorIndex >= 0)
            {
                processStartInfo.WorkingDirectory = this.Url.Substring(0, separatorIndex);
            }
            
            System.Diagnostics.Process.Start(processStartInfo);
        }
    }
}
