using System.Configuration;
using Microsoft.VisualBasic.CompilerServices;

namespace WordTest.My
{
    /// <summary>
    /// The program's settings (My.Settings); their defaults stand in app.config.
    /// </summary>
    internal sealed partial class MySettings : ApplicationSettingsBase
    {
        private static MySettings defaultInstance = (MySettings)Synchronized(new MySettings());

        public static MySettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// The document name; every "%" in it stands for the document's number.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Dokument%")]
        public string Dokumentname
        {
            get
            {
                return (string)this["Dokumentname"];
            }
            set
            {
                this["Dokumentname"] = value;
            }
        }
    }

    [StandardModule()]
    internal sealed class MySettingsProperty
    {
        internal static MySettings Settings
        {
            get
            {
                return MySettings.Default;
            }
        }
    }
}
