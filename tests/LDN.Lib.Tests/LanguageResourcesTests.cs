/*
 * Checks that each of the settings window's 22 resource sets supplies all five control texts, and
 * that every language except English translates at least one of them. Each resource set is looked
 * up as "ConfigWindow." plus the language name, in the assembly that holds WinTaskBar.
 */
using System.Reflection;
using System.Resources;
using Xunit;

namespace LDN.Lib.Tests
{
    /// <summary>
    /// 设置窗口的22种语言资源
    /// </summary>
    public class LanguageResourcesTests
    {
        [Fact]
        public void EachLanguageGivesTheFiveTextsInItsOwnWords()
        {
            Assembly settingsWindow = typeof(ConfigWindow.WinTaskBar).Assembly;
            string[] keys = { "cbLight", "cbMouse", "btnOK", "btnCancel", "btnRestoreDefault" };
            ResourceManager english = new ResourceManager("ConfigWindow.English", settingsWindow);
            foreach (string language in new[] { "Chinese", "ComplexChinese", "English", "French", "German", "Spanish", "Italian", "Japanese", "Korean", "Russian", "Portuguese", "Brazilian-Portuguese", "Dutch", "Czech", "Danish", "Greek", "Hungarian", "Norwegian", "Swedish", "Turkish", "Finnish", "Polish" })
            {
                ResourceManager rm = new ResourceManager("ConfigWindow." + language, settingsWindow);
                int own = 0;
                foreach (string key in keys)
                {
                    Assert.False(string.IsNullOrEmpty(rm.GetString(key)), language + " " + key);
                    // Counts the keys whose text differs from English; a set that only copies
                    // English keeps own at 0 and fails the check below.
                    own += rm.GetString(key) == english.GetString(key) ? 0 : 1;
                }
                Assert.True(language == "English" || own > 0, language);
            }
            // Spot-checks one exact value from the ComplexChinese set.
            Assert.Equal("確定", new ResourceManager("ConfigWindow.ComplexChinese", settingsWindow).GetString("btnOK"));
        }
    }
}
