/*
 * Plain data holder for one shortcut in the user's icon list: its display name, its target path
 * and the type string that logic.Icon stores with it. The AppImage member names also serve as
 * embedded image resource names.
 */
namespace LDN.Lib.model
{
    /// <summary>
    /// 自定义图标
    /// </summary>
    public class Icon
    {
        /// <summary>
        /// 菜单图片
        /// </summary>
        public enum AppImage
        {
            /// <summary>
            /// GetBitmapImageFromDll builds a resource name from each member name, so renaming a
            /// member breaks its image lookup.
            /// </summary>
            leftPanel,
            rightPanel,
            panel,
            singleIconNone,
            addSingleIcon,
            posLine,
            singleIconRemove5,
            singleIconSelect,
            singleIconTrigger,
            singleIconTriggerBack
        }

        #region 字段
        private string name;
        private string url;
        private string iconTypeString;
        #endregion

        #region 属性
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        /// <summary>
        /// 方块的类名
        /// </summary>
        public string IconTypeString
        {
            get { return iconTypeString; }
            set { iconTypeString = value; }
        }
        #endregion
    }
}
