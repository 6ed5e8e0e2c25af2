/*
 * Starts the program: turns on visual styles for newer Windows NT versions, then hands control to
 * UpdateController.RunUpdateManager.
 */
namespace VelsaTo.QualityControl.UpdateManager {
    using System;
    using System.Windows.Forms;

    internal class UpdateServiceEntryPoint {
        [STAThread] 
        private static void Main(string[] args) {
            OperatingSystem os = Environment.OSVersion;
            if( PlatformID.Win32NT == os.Platform ) {
                // && binds tighter than ||, so versions 5.1 and 6.0 pass this test but 5.0 does
                // not.
                if( 5 == os.Version.Major  &&
                    0 != os.Version.Minor  ||
                    5 < os.Version.Major )
                {
                    Application.EnableVisualStyles();
                }
            }
            UpdateController controller = new UpdateController();
            controller.RunUpdateManager();
        }
    }
}
