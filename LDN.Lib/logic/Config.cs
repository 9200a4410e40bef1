/*
 * Keeps the navigator's settings in a small XML file under the user's application data folder.
 * InitConfigFile writes a default document only when no file exists. Each getter reloads the file
 * through ReadNode on every call, so a value saved by another program is seen at once. The file
 * must exist before any getter runs, since loading a missing file throws.
 */
using System;
using System.IO;
using System.Xml;

namespace LDN.Lib.logic
{
    /// <summary>
    /// 设置窗口写入的配置文件
    /// </summary>
    public class Config
    {
        public string xmlPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LenovoDesktopNavigator", "DesktopNavigatorConfig.ldn");

        /// <summary>
        /// 配置文件不存在时创建
        /// </summary>
        public void InitConfigFile()
        {
            if (File.Exists(xmlPath))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement root = doc.CreateElement("DesktopNavigator");
            doc.AppendChild(root);
            AppendNode(root, "light", "1");
            AppendNode(root, "language", "English");
            AppendNode(root, "mouse", "0");
            AppendNode(root, "launchDuration", "1000");
            // Creates the folder tree first, because Save fails when the parent folder is absent.
            Directory.CreateDirectory(Path.GetDirectoryName(xmlPath));
            doc.Save(xmlPath);
        }

        /// <summary>
        /// 获取启动延迟
        /// </summary>
        /// <returns>毫秒</returns>
        public int GetLaunchDuration()
        {
            return Convert.ToInt32(ReadNode("launchDuration"));
        }

        /// <summary>
        /// 是否启用鼠标
        /// </summary>
        public bool GetIsMouseEnable()
        {
            // Only the exact text "1" enables the mouse; "0", "true" or an empty element all give
            // false.
            return ReadNode("mouse") == "1";
        }

        private string ReadNode(string name)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xmlPath);
            return doc.DocumentElement.SelectSingleNode(name).InnerText;
        }

        private void AppendNode(XmlElement root, string name, string value)
        {
            XmlElement node = root.OwnerDocument.CreateElement(name);
            node.InnerText = value;
            root.AppendChild(node);
        }
    }
}
