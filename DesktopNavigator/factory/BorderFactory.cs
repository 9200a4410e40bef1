/*
 * Creates a navigator border by reflection, from a class name in this assembly's
 * DesktopNavigator.model namespace, through that class's parameterless constructor.
 */
using System.Reflection;

namespace DesktopNavigator.factory
{
    public class BorderFactory
    {
        /// <summary>
        /// 创建方块
        /// </summary>
        /// <param name="borderName">方块的类名</param>
        /// <returns>方块空间</returns>
        public static model.DesktopNavigatorBorder CreateBorder(string borderName)
        {
            // For example, "DesktopNavigatorBorderApp" yields that subclass. An unknown name gives
            // null, and a type that is not a DesktopNavigatorBorder throws InvalidCastException.
            return (model.DesktopNavigatorBorder)Assembly.GetExecutingAssembly().CreateInstance("DesktopNavigator.model." + borderName);//创建方块
        }
    }
}
