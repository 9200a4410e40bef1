/*
 * Exercises the settings file and the icon-list file end to end against a throwaway folder. Each
 * test instance gets a new temporary folder, points the application data location at it before any
 * Config or Icon is constructed, and deletes the folder afterwards, so tests cannot see each
 * other's files. Reloading through fresh Icon instances checks what was actually saved, not
 * in-memory state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LDN.Lib.logic;
using Xunit;

namespace LDN.Lib.Tests
{
    /// <summary>
    /// 配置文件与图标列表：ApplicationData 指向临时目录
    /// </summary>
    public class IconListTests : IDisposable
    {
        private string appData = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public IconListTests()
        {
            // On .NET for Unix, ApplicationData resolves from XDG_CONFIG_HOME. This runs before
            // any xmlPath field is initialized, so every path lands in the temporary folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
        }

        public void Dispose()
        {
            if (Directory.Exists(appData))
            {
                Directory.Delete(appData, true);
            }
        }

        private static List<string> Urls(Icon icon)
        {
            return icon.GetCustomIcons().ConvertAll(i => i.Url);
        }

        private static model.Icon NewIcon(string url)
        {
            model.Icon icon = new model.Icon();
            icon.Name = Path.GetFileNameWithoutExtension(url);
            icon.Url = url;
            icon.IconTypeString = "DesktopNavigatorBorderApp";
            return icon;
        }

        [Fact]
        public void Config_ReadsTheFileTheSettingsWindowWrites()
        {
            Config config = new Config();
            Directory.CreateDirectory(Path.GetDirectoryName(config.xmlPath));
            File.WriteAllText(config.xmlPath, "<?xml version=\"1.0\" encoding=\"utf-8\"?><DesktopNavigator><light>0</light><language>German</language><mouse>1</mouse><launchDuration>700</launchDuration></DesktopNavigator>");

            // The file already exists, so InitConfigFile leaves it alone, and the getters return
            // 700 and true from the written values rather than the defaults.
            config.InitConfigFile();

            Assert.Equal(700, config.GetLaunchDuration());
            Assert.True(config.GetIsMouseEnable());
        }

        [Fact]
        public void Config_InitConfigFile_WritesDefaultsWhenMissing()
        {
            Config config = new Config();

            config.InitConfigFile();

            Assert.Equal(1000, config.GetLaunchDuration());
            Assert.False(config.GetIsMouseEnable());
            Assert.Contains("<language>English</language>", File.ReadAllText(config.xmlPath));
        }

        [Fact]
        public void Icons_DefaultsAreWrittenOnce_AndAnEditedListIsKept()
        {
            Icon icon = new Icon();
            icon.InitIconsConfigFile();
            List<model.Icon> defaults = icon.GetCustomIcons();
            Assert.Equal(new[] { "explorer", "notepad", "calc", "mspaint" }, defaults.ConvertAll(i => i.Name));
            Assert.All(defaults, i => Assert.Equal("DesktopNavigatorBorderApp", i.IconTypeString));

            icon.RemoveCustomIcon(3);
            // Running init again on an edited list must not restore mspaint; the remaining three
            // are explorer, notepad and calc.
            new Icon().InitIconsConfigFile();

            Assert.Equal(defaults.GetRange(0, 3).ConvertAll(i => i.Url), Urls(new Icon()));
        }

        [Fact]
        public void Icons_AddAtTheDropPlace_AndRefuseARepeat()
        {
            Icon icon = new Icon();
            icon.InitIconsConfigFile();
            string url = Path.Combine(appData, "tool.exe");
            Assert.False(icon.GetIconIsRepeat(url));

            // Inserting at 1 into the four defaults gives explorer, tool, notepad, calc, mspaint:
            // five entries with the new one second.
            icon.AddCustomIcon(NewIcon(url), 1);

            Assert.Equal(url, Urls(new Icon())[1]);
            Assert.Equal(5, Urls(new Icon()).Count);
            Assert.True(new Icon().GetIconIsRepeat(url));
            Assert.False(new Icon().GetIconIsRepeat(null));
        }

        [Fact]
        public void Icons_RemoveAndMoveAreSaved()
        {
            Icon icon = new Icon();
            icon.InitIconsConfigFile();
            List<string> urls = Urls(icon);

            // 拖动图标：先移除，后在新位置添加
            model.Icon moved = icon.GetCustomIcons()[0];
            icon.RemoveCustomIcon(0);
            icon.AddCustomIcon(moved, 2);
            // Removing index 0 leaves notepad, calc, mspaint. Inserting at 2 then gives notepad,
            // calc, explorer, mspaint.
            Assert.Equal(new[] { urls[1], urls[2], urls[0], urls[3] }, Urls(new Icon()));

            icon.RemoveCustomIcon(3);
            Assert.Equal(new[] { urls[1], urls[2], urls[0] }, Urls(new Icon()));
        }
    }
}
