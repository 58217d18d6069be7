using System.Linq;
using System.Windows.Forms;

namespace ValvaTo.Helper
{
    /// <summary>
    /// Keeps the keyboard in English while the cast window has the focus, and gives the user's
    /// input method back afterwards.
    /// </summary>
    public static class SwitchInputMethod
    {
        public const string cn_ZH = "zh-CN";
        public const string en_US = "en-US";

        /// <summary>
        /// The input language before the switch.
        /// </summary>
        public static InputLanguage currentInput;

        public static void StoreCurrentInput()
        {
            currentInput = InputLanguage.CurrentInputLanguage;
        }

        /// <summary>
        /// Switches to the installed English input language, or back to the Chinese one.
        /// </summary>
        public static void SwitchToLanguageModeforEnglish(bool english)
        {
            string culture = english ? en_US : cn_ZH;
            var language = InputLanguage.InstalledInputLanguages.Cast<InputLanguage>().FirstOrDefault(l => l.Culture.Name == culture);
            if (language != null)
            {
                InputLanguage.CurrentInputLanguage = language;
            }
        }
    }
}
