/*
 * Manages the user's ordered list of shortcut icons in an XML file under application data, and
 * turns files or embedded resources into frozen WPF images. Every list change is a read, modify,
 * write cycle: GetCustomIcons loads the whole file, the list is edited in memory, and
 * SaveCustomIcons rewrites the file, so file order is list order. InitIconsConfigFile must run
 * first, since it is the only method that creates the folder and the first file.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using System.Xml;

namespace LDN.Lib.logic
{
    /// <summary>
    /// 自定义图标列表及图标图片
    /// </summary>
    public class Icon
    {
        /// <summary>
        /// The layout mirrors the shell's file-info structure. The fixed string lengths make
        /// Marshal.SizeOf return the size that is passed as cbFileInfo, and the Auto charset
        /// matches the import so both use the same character width.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        private const uint SHGFI_ICON = 0x100;
        /// <summary>
        /// This value is zero, so leaving out SHGFI_SMALLICON yields the large icon.
        /// </summary>
        private const uint SHGFI_LARGEICON = 0x0;
        private const uint SHGFI_SMALLICON = 0x1;

        [DllImport("Shell32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("User32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        public string xmlPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LenovoDesktopNavigator", "DesktopNavigatorIcons.ldn");

        #region 图标列表
        /// <summary>
        /// 图标列表文件不存在时，写入默认的图标快捷方式
        /// </summary>
        public void InitIconsConfigFile()
        {
            // An existing list, even an edited or emptied one, is kept untouched; defaults are
            // written only when no file exists.
            if (File.Exists(xmlPath))
            {
                return;
            }
            string windows = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            string system = Environment.GetFolderPath(Environment.SpecialFolder.System);
            List<model.Icon> icons = new List<model.Icon>();
            foreach (string url in new string[] { Path.Combine(windows, "explorer.exe"), Path.Combine(system, "notepad.exe"), Path.Combine(system, "calc.exe"), Path.Combine(system, "mspaint.exe") })
            {
                model.Icon icon = new model.Icon();
                icon.Name = Path.GetFileNameWithoutExtension(url);
                icon.Url = url;
                icon.IconTypeString = "DesktopNavigatorBorderApp";
                icons.Add(icon);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(xmlPath));
            SaveCustomIcons(icons);
        }

        /// <summary>
        /// 按顺序读取自定义图标
        /// </summary>
        public List<model.Icon> GetCustomIcons()
        {
            List<model.Icon> icons = new List<model.Icon>();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xmlPath);
            foreach (XmlNode node in doc.DocumentElement.SelectNodes("Icon"))
            {
                model.Icon icon = new model.Icon();
                icon.Name = node.SelectSingleNode("Name").InnerText;
                icon.Url = node.SelectSingleNode("Url").InnerText;
                icon.IconTypeString = node.SelectSingleNode("IconTypeString").InnerText;
                icons.Add(icon);
            }
            return icons;
        }

        /// <summary>
        /// 在指定位置添加图标
        /// </summary>
        public void AddCustomIcon(model.Icon icon, int index)
        {
            List<model.Icon> icons = GetCustomIcons();
            // Index may range from 0 to Count. For example, with four icons, index 1 puts the new
            // one second and shifts the rest down. An index outside that range throws before
            // anything is saved.
            icons.Insert(index, icon);
            SaveCustomIcons(icons);
        }

        /// <summary>
        /// 删除指定位置的图标
        /// </summary>
        public void RemoveCustomIcon(int index)
        {
            List<model.Icon> icons = GetCustomIcons();
            // Index must be from 0 to Count - 1; otherwise it throws and the file stays as it was.
            icons.RemoveAt(index);
            SaveCustomIcons(icons);
        }

        /// <summary>
        /// 图标是否已存在
        /// </summary>
        /// <param name="path">图标路径</param>
        public bool GetIconIsRepeat(string path)
        {
            // Compares paths ordinally and ignores case, so C:\Tools\A.exe matches c:\tools\a.exe.
            // A null path returns false without reading the file.
            return path != null && GetCustomIcons().Exists(icon => string.Equals(icon.Url, path, StringComparison.OrdinalIgnoreCase));
        }

        private void SaveCustomIcons(List<model.Icon> icons)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement root = doc.CreateElement("Icons");
            doc.AppendChild(root);
            foreach (model.Icon icon in icons)
            {
                XmlElement node = doc.CreateElement("Icon");
                node.AppendChild(doc.CreateElement("Name")).InnerText = icon.Name;
                node.AppendChild(doc.CreateElement("Url")).InnerText = icon.Url;
                node.AppendChild(doc.CreateElement("IconTypeString")).InnerText = icon.IconTypeString;
                root.AppendChild(node);
            }
            // Overwrites the whole file. It does not create the folder, which InitIconsConfigFile
            // does beforehand.
            doc.Save(xmlPath);
        }
        #endregion

        #region 图标图片
        /// <summary>
        /// 获取文件或文件夹的系统图标
        /// </summary>
        /// <param name="url">文件或文件夹路径</param>
        /// <param name="isSmall">是否小图标</param>
        /// <returns>没有图标时返回null</returns>
        public BitmapImage GetIconImage(string url, bool isSmall)
        {
            try
            {
                SHFILEINFO info = new SHFILEINFO();
                // The flags are 0x101 when isSmall is true and 0x100 otherwise. The return value
                // is ignored, and success is judged only by whether hIcon was filled.
                SHGetFileInfo(url, 0, ref info, (uint)Marshal.SizeOf(info), SHGFI_ICON | (isSmall ? SHGFI_SMALLICON : SHGFI_LARGEICON));
                if (info.hIcon == IntPtr.Zero)
                {
                    return null;
                }
                MemoryStream stream = new MemoryStream();
                using (System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(info.hIcon))
                using (System.Drawing.Bitmap bitmap = icon.ToBitmap())
                {
                    bitmap.Save(stream, ImageFormat.Png);
                }
                // Icon.FromHandle does not take ownership of the handle, so the handle is released
                // here after the bitmap has been copied into the PNG stream.
                DestroyIcon(info.hIcon);
                // Rewinds the stream, which Save left at its end, so the decoder reads from the
                // first byte.
                stream.Position = 0;
                return CreateBitmapImage(stream);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取LDN.Lib.dll中内嵌的图片
        /// </summary>
        public BitmapImage GetBitmapImageFromDll(model.Icon.AppImage image)
        {
            try
            {
                // The resource name is built from the enum name: AppImage.posLine gives
                // "LDN.Lib.images.posLine.png". Any failure to load returns null.
                return CreateBitmapImage(Assembly.GetExecutingAssembly().GetManifestResourceStream("LDN.Lib.images." + image + ".png"));
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        private BitmapImage CreateBitmapImage(Stream stream)
        {
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            // OnLoad decodes the whole stream during EndInit, so the image no longer needs the
            // stream afterwards.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.StreamSource = stream;
            bitmapImage.EndInit();
            // Frozen images are read-only and can be used from threads other than the one that
            // created them.
            bitmapImage.Freeze();
            return bitmapImage;
        }
        #endregion
    }
}
