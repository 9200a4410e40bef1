/*
 * Builds a user control whose border grows by animation into a scaled square when it loads,
 * keeping its image in proportion to the border's height as it grows. The constructor multiplies
 * the size set in XAML by the given scale and stores that scale. The Loaded handler later uses the
 * stored scale for the animation target. The control also carries a helper that appends
 * timestamped lines to a log file.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Media.Animation;

namespace DesktopNavigator
{
    /// <summary>
    /// Interaction logic for AddBallControl.xaml
    /// </summary>
    public partial class AddBallControl : System.Windows.Controls.UserControl
    {
        private double uiScale;
        public AddBallControl(double uiScale)
        {
            try
            {
                InitializeComponent();
                this.uiScale = uiScale;
                // Scales the size set in XAML; if Height or Width was left unset (NaN), the result
                // stays NaN.
                this.Height = this.Height * uiScale;
                this.Width = this.Width * uiScale;
            }
            catch (Exception ex)
            {
            }            
        }

        private void border_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // The image height is 8/15 of the border height, so a 90-high border gives 90 *
                // 0.8 * 2 / 3 = 48. This runs on every size change, so it follows the animation
                // frame by frame.
                img.Height = border.ActualHeight * 0.8 * 2 / 3;
            }
            catch (Exception ex)
            {
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try {
                //添加动画
                DoubleAnimation wa = new DoubleAnimation(60 * uiScale, new Duration(TimeSpan.FromMilliseconds(300)));
                // One animation drives both width and height from their current values to 60 *
                // uiScale over 300 ms, for example to 75 at scale 1.25, so the border ends up
                // square.
                border.BeginAnimation(Border.WidthProperty, wa);
                border.BeginAnimation(Border.HeightProperty, wa);
            }
            catch (Exception ex)
            {
            }
        }

        #region 临时防操作后台日志
        /// <summary>
        /// 输出后台操作信息
        /// </summary>
        /// <param name="msg">后台操作信息</param>
        public void writeLog(string msg)
        {
            try
            {
                // Appends one line of date, time, tabs, the message, tabs and CRLF to msglog.txt
                // under the roaming ApplicationData folder. The folder must already exist, and any
                // failure while opening or writing shows a message box instead of throwing.
                FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\LenovoDesktopNavigator\msglog.txt",
                                FileMode.Append, FileAccess.Write);
                string wstr = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString()
                      + "\t\t" + msg + "\t\t" + "\r\n";
                byte[] data = new System.Text.UTF8Encoding(true).GetBytes(wstr);
                fs.Write(data, 0, data.Length);
                fs.Flush();
                fs.Close();
            }
            // 写文件出错时，弹出标准对话框消息。
            catch
            {
                System.Windows.MessageBox.Show("日志写入错误");
            }
        }
        #endregion
    }
}
