/*
 * Public string constants for an application key and a signature key, readable anywhere through
 * the class name without an instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace HybridBulletHellSimulator
{
    public class SysConsts
    {  
        //for production    
        public const string appKey = "YOUR_APP_KEY";

        public const string sigKey = "YOUR_SIG_KEY";

        private const string commentKey = "Oh come on! you really want to smack a scoreboard for a simple app?"; //lol
    }
}
