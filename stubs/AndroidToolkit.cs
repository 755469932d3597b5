// Stand-in for the game's Android toolkit plugin (UnityAndroidTookit.TookitManager).
// There is no Android here: nothing is opened or shared. Every call is recorded, as its name
// (with the argument after ":" for Contact), in TookitManager.calls, which a test can read.
// LuncherFromNortification answers false: the game is never started from a notification.
// Only the members the game calls are here.
using System.Collections.Generic;

namespace UnityAndroidTookit
{
    public class TookitManager
    {
        // Every call, in order, e.g. "Contact:someone@example.com", "ShowPolicy", "Share", "Rtpj".
        public static List<string> calls = new List<string>();

        public TookitManager()
        {
        }

        public void Contact(string mail)
        {
            calls.Add("Contact:" + mail);
        }

        public void ShowPolicy()
        {
            calls.Add("ShowPolicy");
        }

        public void Share()
        {
            calls.Add("Share");
        }

        public void Rtpj()
        {
            calls.Add("Rtpj");
        }

        public bool LuncherFromNortification()
        {
            calls.Add("LuncherFromNortification");
            return false;
        }
    }
}
