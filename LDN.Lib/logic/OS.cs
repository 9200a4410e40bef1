/*
 * Reports the screen's horizontal DPI as a scale factor against the 96 DPI baseline; for example,
 * 144 DPI gives 1.5. If reading the screen fails, it falls back to 1.
 */
using System;
using System.Drawing;

namespace LDN.Lib.logic
{
    /// <summary>
    /// 系统信息
    /// </summary>
    public class OS
    {
        /// <summary>
        /// 获取系统DPI缩放比
        /// </summary>
        /// <returns>系统DPI除以96</returns>
        public double GetUIScale()
        {
            try
            {
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return g.DpiX / 96.0;
                }
            }
            catch (Exception ex)
            {
                return 1;
            }
        }
    }
}
