using System.Diagnostics;
using System.Windows.Forms;

namespace JVCPixelAdjust.Util
{
    class ConfigHelper
    {
        public static void SetupNetwork()
        {
            //setting up permissions to allow for socket connection and HTTP API at the same time
            string netshString = null;
            //checking if firewall rules are already set
            string firewall = RunCmd("netsh", @"advfirewall firewall show rule name=JVCPixelAdjust", false);

            // The name filter makes netsh print the rule only when it exists, so a missing name
            // means the rule must be added.
            if (!firewall.Contains("JVCPixelAdjust"))
            {
                netshString = @"netsh advfirewall firewall add rule name=""JVCPixelAdjust"" protocol=TCP dir=in localport=5000 action=allow";
            }

            //chekcing if ACL is already set
            string ACL = RunCmd("netsh", @"http show urlacl url=http://*:5100/", false);

            if (!ACL.Contains("http://*:5100/"))
            {
                // Both commands are joined with && so they run in one elevated cmd with a single
                // prompt. The second runs only if the first succeeds.
                if (netshString != null)
                    netshString += " && ";

                // This passes through cmd /C, so cmd expands the %computername% and %username%
                // variables.
                netshString += @"netsh http add urlacl url=http://*:5100/ user=%computername%\%username%";
            }

            if (netshString != null)
                RunCmd("cmd", "/C " + netshString, true);
        }

        //Function to run CMD commands
        public static string RunCmd(string filename, string arguments, bool admin)
        {
            //setup process info
            Process cmdProcess = new Process() { StartInfo = { FileName = filename, Arguments = arguments, CreateNoWindow = true } };

            if (admin) //runs as administrator
            {
                // The runas verb needs shell execute, which cannot redirect output. Elevated calls
                // therefore always return null.
                cmdProcess.StartInfo.Verb = "runas";
            }
            else //results should be displayed as output
            {
                cmdProcess.StartInfo.UseShellExecute = false;
                cmdProcess.StartInfo.RedirectStandardOutput = true;
            }

            //run command and read results
            string results = null;
            try
            {
                cmdProcess.Start();
                if (!admin)
                {
                    // Output is read to the end before waiting. Otherwise a full pipe could stall
                    // the child and WaitForExit would never return.
                    results = cmdProcess.StandardOutput.ReadToEnd();
                }
                cmdProcess.WaitForExit();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error setting up networking permissions.\n\n" + ex.Message, "Error");
            }

            // This is null for elevated runs or when the process fails to start.
            return results;
        }
    }
}
