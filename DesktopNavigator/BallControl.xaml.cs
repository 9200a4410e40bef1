/*
 * Shows a ball built from stacked images on a canvas, with a name label that appears on hover.
 * ChangeUIScale resizes and moves the canvas and images by the system UI scale, and it stores that
 * scale for the hover methods to use when placing the icon. Border_MouseEnter and
 * Border_MouseLeave are plain methods called from outside; each one changes the icon position and
 * the label visibility together. A log helper identical to AddBallControl's appends timestamped
 * lines to a file.
 */
using System;
using System.Text;
using LDN.Lib.logic;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace DesktopNavigator
{
    /// <summary>
    /// Interaction logic for BallControl.xaml
    /// </summary>
    public partial class BallControl : System.Windows.Controls.UserControl
    {
        public BallControl()
        {
            try
            {
                InitializeComponent();
                // The background is white with alpha 1 of 255, so the canvas is painted but
                // practically invisible.
                Color color = new Color();
                color.A = 0x01;
                color.B = 0xFF;
                color.G = 0xFF;
                color.R = 0xFF;
                ballCanvas.Background = new SolidColorBrush(color);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Defaults to 1, so the hover positions stay unscaled if ChangeUIScale is never called.
        /// </summary>
        private double uiScale = 1;
        public void ChangeUIScale(double scale)
        {
            try
            {
                uiScale = scale;
                //获取全局uiScale
                OS os = new OS();
                uiScale = os.GetUIScale();              

                //ball imgs
                ballCanvas.Height = ballCanvas.Height * uiScale;
                ballCanvas.Width = ballCanvas.Width * uiScale;

                backImg.Height = backImg.Height * uiScale;
                backImg.Width = backImg.Width * uiScale;

                iconImg.Height = iconImg.Height * uiScale;
                iconImg.Width = iconImg.Width * uiScale;
                Canvas.SetLeft(iconImg, Canvas.GetLeft(iconImg) * uiScale);
                Canvas.SetTop(iconImg, Canvas.GetTop(iconImg) * uiScale);

                frontImg.Height = frontImg.Height * uiScale;
                frontImg.Width = frontImg.Width * uiScale;
                Canvas.SetLeft(frontImg, Canvas.GetLeft(frontImg) * uiScale);
                Canvas.SetTop(frontImg, Canvas.GetTop(frontImg) * uiScale);
            }
            catch (Exception ex)
            {
            }
        }

        public void DisplayLName()
        {
            try
            {
                lName.Opacity = 1;
                
                // Centres the label horizontally: a 120-wide canvas and a 40-wide label give Left
                // = (120 - 40) / 2 = 40. Before layout, ActualWidth is 0, which puts the label's
                // left edge at the canvas midpoint.
                double width = ballCanvas.Width - lName.ActualWidth;
                Canvas.SetLeft(lName, width / 2);
            }
            catch (Exception ex)
            {
            }
        }

        public void OpacityLName()
        {
            try
            {
                lName.Opacity = 0;
            }
            catch (Exception ex)
            {
            }
        }
        public void Border_MouseEnter()
        {
            try
            {
                // Lifts the icon from its resting top of 50 * uiScale to 37 * uiScale while the
                // label is shown.
                Canvas.SetTop(iconImg, 37 * uiScale);
                DisplayLName();
            }
            catch (Exception ex)
            {
            }
        }

        public void Border_MouseLeave()
        {
            try
            {
                // Returns the icon to 50 * uiScale and hides the label through opacity only, so
                // the label still takes up layout space.
                Canvas.SetTop(iconImg, 50 * uiScale);
                OpacityLName();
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
                // Uses the same line format and failure behaviour as AddBallControl.writeLog,
                // appending to msglog.txt under ApplicationData.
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
