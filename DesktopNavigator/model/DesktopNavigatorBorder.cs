/*
 * Serves as the base for navigator entries: a BallControl that also holds an icon name, a URL or
 * path, an add time kept as a string, and an EvritraDesktopNavigator reference. Subclasses supply
 * the launch behaviour by overriding StartUp.
 */
using System;

namespace DesktopNavigator.model
{
    /// <summary>
    /// 方块容器
    /// </summary>
    public class DesktopNavigatorBorder:BallControl
    {
        #region 字段
        private EvritraDesktopNavigator ldn;
        private string iconName;
        private string url;
        private string addTime;
        #endregion

        #region 属性
        public EvritraDesktopNavigator Ldn
        {
            get { return ldn; }
            set { ldn = value; }
        }

        public string IconName
        {
            get { return iconName; }
            set { iconName = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string AddTime
        {
            get { return addTime; }
            set { addTime = value; }
        }
        #endregion

        public virtual void StartUp()
        {
            // The base StartUp always throws, so only subclasses that override it can be launched.
            throw new Exception("Please override this function!");
            
        }
    }
}
