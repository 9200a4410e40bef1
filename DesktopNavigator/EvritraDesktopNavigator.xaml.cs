/*
 * Runs a dock-style strip of shortcut icons along the bottom of the primary screen in a WPF
 * window. The strip rises (ToShow) and drops (ToHide) by animating the canvas top, and each show
 * rebuilds the panel images and one ball per saved icon from the LDN.Lib store. Three input
 * sources write the same state fields (choseBorder, tempMouseEnable, isEdit, isShow, animating):
 * slide-bar events in ParseWMIEventData, mouse hover and drags on the balls or the thin ellipse,
 * and file or folder drops. Dwelling on an icon arms launchTm, which marks a launch as pending; a
 * later slide-bar leave or a click then calls StartUp. Dragging a ball off deletes its icon,
 * dropping it between others moves it, and a dropped path inserts a new one; each change is
 * written through LDN.Lib.logic.Icon before the strip is rebuilt from that store.
 */
using DesktopNavigator.factory;
using DesktopNavigator.model;
using LDN.Lib;
using LDN.Lib.logic;
using LDN.Lib.model;
using SBarHook;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace DesktopNavigator
{
    /// <summary>
    /// EvritraDesktopNavigator.xaml 的交互逻辑
    /// </summary>
    public partial class EvritraDesktopNavigator : Window
    {
        /// <summary>
        /// 窗体自定义消息常量
        /// </summary>
        public class Message
        {
            /// <summary>
            /// 窗体自定义消息常量
            /// </summary>
            public const int WM_USER = 0x0400;   // WM_USER值定义为1024
            /// <summary>
            /// 窗体自定义消息常量
            /// </summary>
            public const int WM_MOUSE = WM_USER + 0x1007;
            /// <summary>
            /// 单实例时，要杀掉前一个进程的消息
            /// </summary>
            public const int WM_LDN_CLOSE = WM_USER + 0x1008;
            /// <summary>
            /// 显示器横竖切换消息
            /// </summary>
            public const int WM_DISPLAYCHANGE = 0x007E;
        }

        /// <summary>
        /// 菜单历史残留的矩形外框
        /// </summary>
        private Rectangle rect;
        /// <summary>
        /// 枚举系统SHApp桌面状态
        /// </summary>
        public class barapi
        {
            /// <summary>
            /// P/Invoke into shell32's SHAppBarMessage. Both calls in this window send getstate and
            /// test the returned value against the appbarstates bits.
            /// </summary>
            [DllImport("SHELL32", CallingConvention = CallingConvention.StdCall)]
            public static extern uint SHAppBarMessage(uint dwmessage, ref appbardata pdata);
            /// <summary>
            /// Managed mirror of the Win32 APPBARDATA structure. Its field order must match the
            /// native layout because it is passed by reference to SHAppBarMessage.
            /// </summary>
            public struct appbardata
            {
                /// <summary>
                /// Size of the structure in bytes, as the native API reads it.
                /// </summary>
                public uint cbsize;
                public System.IntPtr hwnd;
                public uint ucallbackmessage;
                public uint uedge;
                /// <summary>
                /// Bar rectangle in screen pixels, embedded with the same layout as a native RECT.
                /// </summary>
                public rect rc;
                public uint lparam;
            };

            /// <summary>
            /// Same field order as the Win32 RECT (left, top, right, bottom), so it can sit inside
            /// appbardata at the native offset.
            /// </summary>
            public struct rect
            {
                public int left;
                public int top;
                public int right;
                public int bottom;
            }

            /// <summary>
            /// Message codes passed as the first SHAppBarMessage argument. Within this window only
            /// getstate is sent.
            /// </summary>
            public enum appbarmessages
            {        // ユ自动隐藏任务栏的实现　
                New = 0x00,
                remove = 0x01,
                querypos = 0x02,        // 询问是否可以移动自已到指定的位置。
                setpos = 0x03,          // 设置自已的大小及桌面位置。

                getstate = 0x04,        // 获取状态。
                gettaskbarpos = 0x05,   // 据说已经启用但没什么用。

                activate = 0x06,        // 激活自已，实现置顶功能。
                getautohidebar = 0x07,
                setautohidebar = 0x08,  // 设置是否自动隐藏任务栏。注意：不能设置类AlwaysOnTop. OnTop，WM_Paint()来实现。
                windowposchanged = 0x09,
                setstate = 0x0a
            }

            ///
            /// AppBarNotifications Messages
            ///
            public enum appbarnotifications
            {
                /// <summary>
                /// Notification codes that an app bar receives through its callback message.
                /// </summary>
                statechange = 0x00,
                poschanged = 0x01,
                fullscreenapp = 0x02,
                windowarrange = 0x03
            }

            ///
            /// AppBarStates
            ///
            [Flags]
            public enum appbarstates
            {
                /// <summary>
                /// The bit that GetMessage and InitConfig test to tell whether the taskbar
                /// auto-hides.
                /// </summary>
                autohide = 0x01,
                /// <summary>
                /// The always-on-top bit of the same returned state value.
                /// </summary>
                alwayson = 0x02,
            }

            /// <summary>
            /// Screen edge values for the uedge field.
            /// </summary>
            public enum appbaredges
            {
                left = 0x00,
                top = 0x01,
                right = 0x02,
                bottom = 0x03
            }
        }
        /// <summary>
        /// 窗体消息处理
        /// </summary>
        /// <param name="hwd"></param>
        /// <param name="msg"></param>
        /// <param name="wparm"></param>
        /// <param name="lparm"></param>
        /// <param name="handle"></param>
        /// <returns></returns>
        public IntPtr GetMessage(IntPtr hwd, int msg, IntPtr wparm, IntPtr lparm, ref bool handle)
        {
            // Installed in Window_Loaded as an HwndSource hook, so it sees every message sent to
            // this window. Any exception is caught, and the window handle is returned as the
            // result.
            try
            {
                //分辨率改变
                if (msg == Message.WM_DISPLAYCHANGE)
                {
                    // A resolution or orientation change makes every screen-based coordinate
                    // stale, so the strip is collapsed and the selection cleared (-2 means no icon
                    // chosen). handle stays false, so default processing of the message still
                    // runs.
                    ToHide();//菜单缩进
                    choseBorder = -2;
                    return hwd;
                }
                if (msg == Message.WM_LDN_CLOSE)
                {
                    // Another instance asks this one to exit. Setting handle to true stops further
                    // processing of the message.
                    Application.Current.Shutdown();
                    handle = true;
                    return hwd;
                }
                if (msg == Message.WM_MOUSE)
                {
                    // Shuts the application down and starts the same executable again. There is no
                    // return here, so control falls through to the taskbar check below.
                    Application.Current.Shutdown();
                    Process.Start(Assembly.GetExecutingAssembly().Location);
                }
                //桌面一键工具栏状态改变
                if (myCanvas.Children.Contains(elline))
                {
                    barapi.appbardata abd = new barapi.appbardata();
                    // For getstate only the return value matters, so abd is passed with its fields
                    // at their defaults.
                    uint appBarState = barapi.SHAppBarMessage((uint)barapi.appbarmessages.getstate, ref abd);
                    if ((appBarState & (uint)barapi.appbarstates.autohide) != 0)
                    {
                        // Example: InitConfig saw a visible taskbar and stored 1. The user then
                        // turns auto-hide on, the autohide bit now reads set, so autoHide is
                        // flipped to 0 and the executable is relaunched.
                        if (autoHide == 1)
                        {
                            autoHide = 0;
                            Application.Current.Shutdown();
                            Process.Start(Assembly.GetExecutingAssembly().Location);
                        }
                    }
                    else if (autoHide == 0)
                    {
                        autoHide = 1;
                        Application.Current.Shutdown();
                        Process.Start(Assembly.GetExecutingAssembly().Location);
                    }
                }
                return hwd;
            }
            catch (Exception ex)
            {
                return hwd;
            }
        }
        /// <summary>
        /// 菜单图片宽度
        /// </summary>
        public double panelWidth = 29;
        /// <summary>
        /// 菜单图片高度
        /// </summary>
        public int panelHeight = 38;
        /// <summary>
        /// 桌面任务栏是否自动隐藏
        /// </summary>
        public int autoHide = -1;
        /// <summary>
        /// 当前ui放大倍数
        /// </summary>
        public double uiScale = 1;
        /// <summary>
        /// 菜单滑过的滑道长度
        /// </summary>
        public int sliderBarLength = 255;
        /// <summary>
        /// 初始化自定义图标个数
        /// </summary>
        public int IconsCount = 8;
        /// <summary>
        /// 菜单上图标宽度
        /// </summary>
        public int sIconWidth = 32;
        /// <summary>
        /// 存储窗体上的图标
        /// </summary>
        public List<BallControl> bordersList = new List<BallControl>();
        /// <summary>
        /// 存储图标数据的对应表
        /// </summary>
        public List<LDN.Lib.model.Icon> iconList = new List<LDN.Lib.model.Icon>();
        /// <summary>
        /// 初始化当前鼠标移动到图标的位置
        /// </summary>
        public int choseBorder = -2;
        /// <summary>
        /// 菜单动画持续时间
        /// </summary>
        public int hideDuration = 700;
        /// <summary>
        /// 启动延迟
        /// </summary>
        public int launchDuration = 1000;
        /// <summary>
        /// 图标采集时计数器
        /// </summary>
        public int num = 1;
        /// <summary>
        /// 菜单待合并菜单
        /// </summary>
        public bool isLeaveWhileShow = false;
        /// <summary>
        /// 待合并菜单，鼠标是否滑过窗体
        /// </summary>
        public bool isDragOver = false;
        /// <summary>
        /// 当前是否根据鼠标停留展开菜单
        /// </summary>
        public bool isMouseEnable = false;
        /// <summary>
        /// 临时鼠标停留状态
        /// </summary>
        public int tempMouseEnable = 0;
        /// <summary>
        /// 缩进放大图标宽度
        /// </summary>
        public double borderControlWidth = 0;
        /// <summary>
        /// 图标宽度
        /// </summary>
        public double bordersWidth = 0;
        /// <summary>
        /// 图标拖动时行初值
        /// </summary>
        private int dropIconIndex = -1;
        /// <summary>
        /// 状态判断
        /// </summary>
        public bool animating = false;
        /// <summary>
        /// 状态判断
        /// </summary>
        public bool isEdit = false;
        /// <summary>
        /// 状态判断
        /// </summary>
        public int timerHide = -1;
        /// <summary>
        /// 窗体操作
        /// </summary>
        private WindowInteropHelper helper;
        /// <summary>
        /// 窗体操作
        /// </summary>
        public int mouseX = 0;
        /// <summary>
        /// 添加按钮的坐标计算
        /// </summary>
        private bool trackingMouseMove = false;
        /// <summary>
        /// Last pointer position on myCanvas during a drag. ButtonUp tests it against the strip
        /// bounds to choose between delete and move, and it is zeroed after each drop.
        /// </summary>
        private Point mousePosition;
        /// <summary>
        /// Canvas.Top of the grabbed ball at button-down. It is written back when the drop lands on
        /// the ball's own slot.
        /// </summary>
        private double originalCanvasTop;
        /// <summary>
        /// Canvas.Left of the grabbed ball at button-down. It is restored together with the top.
        /// </summary>
        private double originalCanvasLeft;
        /// <summary>
        /// Pointer X on myCanvas at button-down. The move handler turns the press into a drag once
        /// the pointer is more than 10 units away horizontally.
        /// </summary>
        private double originalMouseX;
        /// <summary>
        /// Pointer Y at button-down. A drag also starts when the pointer rises more than 10 units
        /// above this value; only upward movement is tested.
        /// </summary>
        private double originalMouseY;
        /// <summary>
        /// The control most recently touched by a mouse or drag handler. The drag and hide code
        /// reset its cursor and mouse capture through this field.
        /// </summary>
        private FrameworkElement element;
        /// <summary>
        /// 菜单下方的横线
        /// </summary>
        private Ellipse elline;
        /// <summary>
        /// 添加位置的竖条指示图
        /// </summary>
        private Image addLine;
        /// <summary>
        /// 菜单中间图片宽度
        /// </summary>
        private double panelImageWidth;
        /// <summary>
        /// 隐藏菜单定时器
        /// </summary>
        public DispatcherTimer tm;
        /// <summary>
        /// 单击判断定时器
        /// </summary>
        public DispatcherTimer dtm;
        /// <summary>
        /// 图标启动定时器
        /// </summary>
        public DispatcherTimer launchTm;
        /// <summary>
        /// 消回定时器
        /// </summary>
        public DispatcherTimer xhDt;
        /// <summary>
        /// 是否处于单击状态
        /// </summary>
        public bool isDtmClick;
        /// <summary>
        /// 菜单是否已显示
        /// </summary>
        public bool isShow;
        /// <summary>
        /// 按下后是否移动
        /// </summary>
        public int isMoveAfterDown;
        /// <summary>
        /// 触摸滑条
        /// </summary>
        public SlideBar slideBar;
        /// <summary>
        /// 系统DPI缩放比
        /// </summary>
        public double dpiScale = 1;

        /// <summary>
        /// 初始化自定义桌面一键工具栏
        /// </summary>
        public EvritraDesktopNavigator()
        {
            // The single-instance check runs first and can request shutdown before
            // InitializeComponent. Any exception during construction is caught, which leaves the
            // window partly built.
            try
            {
                //是否启动单实例检测
                InitIsAppStartedUp();
                this.InitializeComponent();
                // A white brush with alpha 1 of 255 is almost invisible. Unlike a null background,
                // it still makes the empty canvas area hit-testable for mouse and drag events.
                Color color = new Color();
                color.A = 1;
                color.B = 255;
                color.G = 255;
                color.R = 255;
                this.myCanvas.Background = new SolidColorBrush(color);
                // Slide-bar events go to ParseWMIEventData. CloseApp later sets this slide bar's
                // status to NOTACTIVE.
                this.slideBar = new SlideBar(true);
                slideBar.sbArriveEvent += new SlideBarEventHandler(ParseWMIEventData);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 根据滑条位置计算选中的图标
        /// </summary>
        /// <param name="mouseX">滑条位置</param>
        /// <returns>图标序号</returns>
        public int GetChoseBorderIndex(int mouseX)
        {
            // Maps a slide-bar position to an icon slot. The track spans sliderBarLength + 1
            // positions shared among IconsCount slots. A 5-unit hysteresis against the current
            // choseBorder stops the selection from flickering when the finger rests on a boundary.
            try
            {
                // With no icons there is nothing to pick, and -2, the no-selection value, is
                // returned.
                if (IconsCount > 0)
                {
                    // sIconWidth is overwritten here as a side effect. Example: length 255 with 8
                    // icons gives 256 / 8 = 32 and no remainder, so slot k covers 32k..32k+31.
                    sIconWidth = (sliderBarLength + 1) / IconsCount;
                    int index;
                    int offset = 0;
                    // When the split is uneven, the first remainder slots are one unit wider.
                    // Example with 5 icons: 256 / 5 = 51 remainder 1, so slot 0 spans 0..51 and
                    // slots 1..4 are 51 wide each (52 + 4 * 51 = 256).
                    if ((sliderBarLength + 1) % IconsCount != 0)
                    {
                        int remainder = (sliderBarLength + 1) % IconsCount;
                        // Positions past the wide slots: subtract their combined width, then
                        // divide by the normal width. Example with 5 icons: mouseX 100 gives 1 +
                        // (100 - 52) / 51 = 1, with offset 48.
                        if (mouseX / (sIconWidth + 1) > remainder - 1)
                        {
                            index = remainder + (mouseX - (sIconWidth + 1) * remainder) / sIconWidth;
                            offset = (mouseX - (sIconWidth + 1) * remainder) % sIconWidth;
                            // Moving right by one slot only switches once the pointer is more than
                            // 5 units into the new slot. Example with 8 icons: choseBorder 1 and
                            // mouseX 66 give index 2 with offset 2, which is pulled back to 1.
                            // mouseX 70 (offset 6) keeps 2.
                            if (index - choseBorder == 1)
                            {
                                if (offset <= 5)
                                {
                                    index--;
                                }
                            }
                            else if (index - choseBorder == -1)
                            {
                                // Moving left by one slot keeps the old index while the remainder
                                // to the end of the computed slot is under 5. The first normal
                                // slot after the wide ones is measured with the wide width.
                                // Example with 5 icons: choseBorder 2 and mouseX 100 give index 1
                                // and offset 48; 52 - 48 = 4 < 5, so the index stays 2.
                                if ((mouseX - (sIconWidth + 1) * remainder) / sIconWidth == 0)
                                {
                                    if (sIconWidth + 1 - offset < 5)
                                    {
                                        index++;
                                    }
                                }
                                else if (sIconWidth - offset < 5)
                                {
                                    index++;
                                }
                            }
                        }
                        else
                        {
                            // Inside the wide slots, both the index and the offset use width
                            // sIconWidth + 1.
                            index = mouseX / (sIconWidth + 1);
                            offset = mouseX % (sIconWidth + 1);
                            if (index - choseBorder == 1)
                            {
                                if (offset <= 5)
                                {
                                    index--;
                                }
                            }
                            else if (index - choseBorder == -1 && sIconWidth + 1 - offset < 5)
                            {
                                index++;
                            }
                        }
                    }
                    else
                    {
                        // Even split: plain division by the slot width, with the same 5-unit
                        // hysteresis in both directions.
                        index = mouseX / sIconWidth;
                        offset = mouseX % sIconWidth;
                        if (index - choseBorder == 1)
                        {
                            if (offset <= 5)
                            {
                                index--;
                            }
                        }
                        else if (index - choseBorder == -1 && sIconWidth - offset < 5)
                        {
                            index++;
                        }
                    }
                    // Callers that index bordersList with this result first clamp it to
                    // iconList.Count - 1.
                    return index;
                }
                return -2;
            }
            catch (Exception ex)
            {
                return -2;
            }
        }
        /// <summary>
        /// 根据滑条位置切换选中图标
        /// </summary>
        /// <param name="mouseX">滑条位置</param>
        public void GetMouseX(int mouseX)
        {
            // Moves the highlight from the old icon to the one under the slide-bar position. It is
            // skipped during an edit (isEdit). Both indices are clamped to the current icon count,
            // because the list may have shrunk since choseBorder was set.
            try
            {
                int index = GetChoseBorderIndex(mouseX);
                if (choseBorder != index && !isEdit)
                {
                    if (choseBorder >= iconList.Count)
                        choseBorder = iconList.Count - 1;
                    // A negative choseBorder has no ball to reset: -2 means none, and -1 results
                    // from clamping against an empty list.
                    if (choseBorder >= 0)
                        IconReset(choseBorder);
                    choseBorder = index;
                    if (choseBorder >= iconList.Count)
                        choseBorder = iconList.Count - 1;
                    IconSelect(choseBorder);
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 初始化值
        /// </summary>
        public void InitAppValue()
        {
            // Returns all interaction state to its collapsed defaults. hideDa_Completed calls this
            // after every hide animation.
            try
            {
                isDragOver = false;
                choseBorder = -2;
                tempMouseEnable = 0;
                animating = false;
                isEdit = false;
                mouseX = 0;
                num = 1;
                trackingMouseMove = false;
                originalCanvasTop = 0;
                originalCanvasLeft = 0;
                originalMouseX = 0;
                originalMouseY = 0;
                dropIconIndex = -1;
                element = null;

                isDtmClick = false;
                timerHide = -1;
                isShow = false;
                isMoveAfterDown = 0;

                // A timer is replaced only if one already exists, and the old one is stopped first
                // so its pending tick cannot fire. The new timer has the same handler and interval
                // and starts stopped.
                if (dtm != null)
                {
                    dtm.Stop();
                    dtm = null;
                    dtm = new DispatcherTimer();
                    dtm.Tick += new EventHandler(dtm_Tick);
                    dtm.Interval = TimeSpan.FromMilliseconds(100); //0.1 seconds
                }
                if (tm != null)
                {
                    tm.Stop();
                    tm = null;
                    tm = new DispatcherTimer();
                    tm.Tick += new EventHandler(tm_Tick);
                    tm.Interval = TimeSpan.FromSeconds(5);//5 seconds
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 初始化UI
        /// </summary>
        public void InitAppForm()
        {
            // Startup work, run from Window_Loaded after dpiScale is known. It makes sure the icon
            // and config files exist, reads the UI scale and settings, offsets the canvas top, and
            // in hover mode draws the ellipse that raises the strip.
            try
            {
                // 初始化默认的图标快捷方式
                LDN.Lib.logic.Icon iconLogic = new LDN.Lib.logic.Icon();
                iconLogic.InitIconsConfigFile();
                Config configData = new Config();
                configData.InitConfigFile();
                OS os = new OS();
                uiScale = os.GetUIScale();
                // InitConfig must run before the ellipse decision, because it is what loads
                // isMouseEnable.
                InitConfig();
                //根据系统DPI进行偏移
                Canvas.SetTop(myCanvas, 105 * uiScale + 5);
                if (isMouseEnable)
                {
                    CreateElline();
                }
                // tm collapses the strip 5 seconds after it is started. dtm clears the
                // pending-launch flag 100 ms after a button-down. Both timers are created stopped.
                tm = new System.Windows.Threading.DispatcherTimer();
                tm.Tick += new EventHandler(tm_Tick);
                tm.Interval = TimeSpan.FromSeconds(5);//5秒后缩进菜单
                dtm = new System.Windows.Threading.DispatcherTimer();
                dtm.Tick += new EventHandler(dtm_Tick);
                dtm.Interval = TimeSpan.FromMilliseconds(100);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 初始化执行程序是否单实例启动
        /// </summary>
        private void InitIsAppStartedUp()
        {
            // Waits one second, then lists processes named DesktopNavigator. If two or more are
            // running, this instance asks the application to shut down.
            try
            {
                //将主进程延迟1秒杀死，1秒内打开的一键工具条进程会杀死。
                Thread.Sleep(1000);
                Process[] _process = Process.GetProcessesByName("DesktopNavigator");

                // The current process is included in the list, so a length above 1 means another
                // copy is running.
                if (_process.Length > 1)
                {
                    Application.Current.Shutdown();
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 初始化主窗体设置
        /// </summary>
        protected void InitConfig()
        {
            // Reads the launch dwell time and the hover mode from Config. It also records the
            // taskbar auto-hide state in autoHide, which GetMessage later compares with the live
            // state.
            try
            {
                //获取自动隐藏时长
                Config configData = new Config();
                launchDuration = configData.GetLaunchDuration();
                isMouseEnable = configData.GetIsMouseEnable();
                //判断任务栏是否自动隐藏
                barapi.appbardata abd = new barapi.appbardata();
                uint appBarState = barapi.SHAppBarMessage((uint)barapi.appbarmessages.getstate, ref abd);
                // autoHide is 1 when the autohide bit is clear (taskbar always shown) and 0 when
                // it is set.
                if ((appBarState & (uint)barapi.appbarstates.autohide) == 0)
                {
                    autoHide = 1;
                }
                else
                {
                    autoHide = 0;
                }
            }
            catch (Exception ex)
            {
            }

        }
        /// <summary>
        /// 初始化自定义图标信息
        /// </summary>
        protected void InitCustomIconList()
        {
            // Replaces iconList with the saved icons and keeps IconsCount equal to its length. The
            // slide-bar and drag arithmetic divide by IconsCount.
            try
            {
                LDN.Lib.logic.Icon iconLogic = new LDN.Lib.logic.Icon();
                iconList = iconLogic.GetCustomIcons();
                IconsCount = iconList.Count;
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 初始化菜单图
        /// </summary>
        /// <param name="isAnimate">是否有动画</param>
        /// <returns></returns>
        public Image InitAppPanel(bool isAnimate)
        {
            // Builds the background row: a left cap, a stretched middle image one slot per icon,
            // and a right cap, centred on the primary screen. Screen bounds are in physical pixels
            // and are divided by dpiScale to get WPF units. The middle image is returned so
            // PanelAnimate can widen it.
            try
            {
                // A throwaway BallControl supplies the ball width. Scaled by uiScale, it becomes
                // the slot width used by every layout formula here.
                borderControlWidth = new BallControl().ballCanvas.Width * uiScale;
                //定义承载图标的控件
                bordersWidth = borderControlWidth * iconList.Count;
                StackPanel spanelPano = new StackPanel();
                spanelPano.Orientation = Orientation.Horizontal;
                spanelPano.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                //定义菜单中间图标
                Image imgPano = new Image();
                // The width is rounded to a whole number. panelImageWidth keeps this rounded value
                // for placing the balls, the gap marker and the edit rectangle.
                imgPano.Width = Convert.ToInt32(bordersWidth);
                panelImageWidth = imgPano.Width;
                imgPano.Height = panelHeight * uiScale;
                imgPano.Stretch = System.Windows.Media.Stretch.Fill;
                //定义菜单左图
                Image imgLeft = new Image();
                imgLeft.Height = panelHeight * uiScale;
                imgLeft.Width = panelWidth;
                imgLeft.Stretch = System.Windows.Media.Stretch.Fill;
                //定义菜单右图
                Image imgRight = new Image();
                imgRight.Height = panelHeight * uiScale;
                imgRight.Width = panelWidth;
                imgRight.Stretch = System.Windows.Media.Stretch.Fill;

                //加载图片
                imgLeft.Source = new LDN.Lib.logic.Icon().GetBitmapImageFromDll(LDN.Lib.model.Icon.AppImage.leftPanel);
                imgRight.Source = new LDN.Lib.logic.Icon().GetBitmapImageFromDll(LDN.Lib.model.Icon.AppImage.rightPanel);
                imgPano.Source = new LDN.Lib.logic.Icon().GetBitmapImageFromDll(LDN.Lib.model.Icon.AppImage.panel);
                spanelPano.Children.Add(imgLeft);
                spanelPano.Children.Add(imgPano);
                spanelPano.Children.Add(imgRight);

                //承载菜单使用
                StackPanel sPanelPanoTop = new StackPanel();
                // The container is one slot wider than its content. Because the inner panel is
                // centred, this leaves half a slot on each side.
                sPanelPanoTop.Width = panelImageWidth + imgLeft.Width + imgRight.Width + (int)borderControlWidth;//菜单宽度
                sPanelPanoTop.Children.Add(spanelPano);
                myCanvas.Children.Add(sPanelPanoTop);
                //设置菜单显示位置
                Canvas.SetLeft(sPanelPanoTop, Convert.ToInt32(((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / dpiScale) - panelImageWidth) / 2 - panelWidth - borderControlWidth / 2));
                Canvas.SetTop(sPanelPanoTop, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / dpiScale - 32 * uiScale);
                // A negative z-index keeps the panel behind the balls and the ellipse.
                Panel.SetZIndex(sPanelPanoTop, -1);
                //规定左右图的拖动有效域
                imgLeft.PreviewDragOver += leftImage_PreviewDragOver;
                imgRight.PreviewDragOver += rightImage_PreviewDragOver;
                return imgPano;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// 初始化图标按钮
        /// </summary>
        /// <param name="iconList">图标信息</param>
        public void InitBorders(List<LDN.Lib.model.Icon> iconList)
        {
            try
            {
                // Each ball sits one slot minus one unit to the right of the previous one, so
                // neighbours overlap by one unit. Example: with the numbers above, the lefts are
                // 720, 779, 838 and so on.
                for (int i = 0; i < iconList.Count; i++)
                {
                    //生成单个图标
                    BallControl ballControl = CreateSingleBorder(iconList[i]);
                    Canvas.SetLeft(ballControl,
                        (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / dpiScale - panelImageWidth) / 2 //菜单居中
                        + i * (borderControlWidth - 1));
                    Canvas.SetTop(ballControl, (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / dpiScale) - 107 * uiScale);//根据系统DPI缩放
                    ballControl.MouseMove += ballControl_MouseMove;
                    ballControl.MouseEnter += borderControl_MouseEnter;
                    ballControl.MouseLeave += borderControl_MouseLeave;
                    ballControl.MouseLeftButtonUp += borderControl_MouseLeftButtonUp;
                    ballControl.MouseLeftButtonDown += borderControl_MouseLeftButtonDown;
                    ballControl.PreviewDragOver += borderControl_PreviewDragOver;
                    // The index is encoded in the name and parsed back by the mouse handlers (the
                    // text after the last 'r'). This format must stay in step with that parsing,
                    // and with the rebuilt balls in the button-up handler and ToHide.
                    ballControl.Name = string.Format("border{0}", i);
                    bordersList.Add(ballControl);
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 把图标和菜单加到Canvas上
        /// </summary>
        public void AddChildren()
        {
            try
            {
                // Balls are added in list order after the panel. Where they overlap, later balls
                // are drawn over earlier ones.
                foreach (BallControl item in bordersList)
                {
                    myCanvas.Children.Add(item);
                }
            }
            catch (Exception ex)
            {
            }
        }
        public BallControl CreateSingleBorder(LDN.Lib.model.Icon mIcon)
        {
            // Builds one ball from a saved icon: the empty frame image plus the image obtained
            // from the icon's Url. If any step throws, null is returned.
            try
            {
                BitmapImage front = new LDN.Lib.logic.Icon().GetBitmapImageFromDll(LDN.Lib.model.Icon.AppImage.singleIconNone);
                LDN.Lib.logic.Icon iconLogic = new LDN.Lib.logic.Icon();
                BitmapImage icon = iconLogic.GetIconImage(mIcon.Url, false);
                return CreateBorder(front, icon, mIcon);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        protected BallControl CreateBorder(BitmapImage biFront, BitmapImage biIcon, LDN.Lib.model.Icon icon)
        {
            // BorderFactory picks the ball type from IconTypeString, and Ldn gives the ball a
            // reference back to this window. The front and icon layers start visible and the back
            // layer hidden; IconReset and IconSelect keep that arrangement.
            try
            {
                DesktopNavigatorBorder bc = BorderFactory.CreateBorder(icon.IconTypeString);

                bc.lName.Content = icon.Name;
                bc.Ldn = this;
                bc.ChangeUIScale(this.uiScale);//缩放DPI

                bc.frontImg.Source = biFront;
                bc.iconImg.Source = biIcon;
                bc.frontImg.Opacity = 1;
                bc.iconImg.Opacity = 1;
                bc.backImg.Opacity = 0;
                bc.IconName = icon.Name;
                bc.Url = icon.Url;
                return bc;
            }
            catch (Exception ex)
            {
                return null;
            }

        }
        /// <summary>
        /// 添加快捷方式icon
        /// </summary>
        /// <param name="addIcon"></param>
        /// <returns></returns>
        public AddBallControl createAddBorder(LDN.Lib.model.Icon addIcon)
        {
            // Creates the floating ball shown in the gap during the insert animation. The icon
            // image is loaded only if the target still exists as a file or folder; otherwise the
            // ball shows only its background.
            try
            {
                LDN.Lib.logic.Icon iconLogic = new LDN.Lib.logic.Icon();
                AddBallControl addBall = new AddBallControl(this.uiScale);

                ImageBrush ib = new ImageBrush();
                ib.ImageSource = iconLogic.GetBitmapImageFromDll(LDN.Lib.model.Icon.AppImage.addSingleIcon);

                addBall.border.Background = ib;
                if (File.Exists(addIcon.Url) || Directory.Exists(addIcon.Url))
                {
                    addBall.img.Source = iconLogic.GetIconImage(addIcon.Url, false);
                }
                else
                {
                    addBall.img.Source = null;
                }
                return addBall;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// 创建下方横线
        /// </summary>
        public void CreateElline()
        {
            // Draws the thin orange bar that stands in for the collapsed strip in hover mode;
            // hovering over it or dragging onto it raises the strip. Its width covers every slot
            // plus both caps, so the icon list is reloaded first. The caller sets its top.
            try
            {
                elline = new Ellipse();
                elline.Height = 4;
                elline.Fill = Brushes.Orange;
                //初始化iconList
                InitCustomIconList();
                borderControlWidth = new BallControl().ballCanvas.Width * uiScale;
                //定义承载图标的控件
                bordersWidth = borderControlWidth * iconList.Count;
                elline.Width = bordersWidth + 2 * panelWidth;
                myCanvas.Children.Add(elline);
                Canvas.SetLeft(elline, ((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / dpiScale) - bordersWidth) / 2 - panelWidth);
                elline.Opacity = 1;
                elline.MouseEnter += elline_MouseEnter;
                elline.PreviewDragEnter += elline_PreviewDragEnter;
                // Z-index 101 places it above the balls and above a ball being dragged, which uses
                // 50.
                Panel.SetZIndex(elline, 101);
            }
            catch (Exception ex)
            {
            }
        }

        //显示缩进定时器
        private void dtm_Tick(object sender, EventArgs e)
        {
            // Single-shot: 100 ms after a button-down it stops itself and clears isDtmClick, which
            // cancels a launch that the dwell timer had marked as pending.
            try
            {
                if (dtm != null)
                {
                    dtm.Stop();
                }
                isDtmClick = false;
            }
            catch (Exception ex)
            {
            }
        }
        //隐藏缩进定时器
        private void tm_Tick(object sender, EventArgs e)
        {
            // Collapses the strip once 5 seconds pass without tm being stopped. Interaction
            // handlers stop tm and start it again when the pointer moves away.
            try
            {
                //停止隐藏菜单定时器
                if (tm != null)
                {
                    tm.Stop();
                }
                //缩进菜单
                ToHide();
                if (timerHide == 0)
                {
                    bordersList[choseBorder].Border_MouseLeave();
                }
                timerHide = 1;
            }
            catch (Exception ex)
            {
            }
        }

        private void launchTm_Tick(object sender, EventArgs e)
        {
            // Fires launchDuration ms after IconSelect armed it. With hover mode off, or with the
            // slide bar as input source, it stops itself, marks a launch as pending through
            // isDtmClick, and shows the trigger images on the chosen icon. The program itself is
            // started later by a slide-bar leave. In hover mode with the pointer as source, the
            // tick does nothing and the timer keeps running.
            try
            {
                if (!isMouseEnable || (isMouseEnable && tempMouseEnable == 1))
                {
                    if (launchTm != null)
                    {
                        launchTm.Stop();
                    }
                    isDtmClick = true;
                    if (bordersList.Count > 0)
                    {
                        if (choseBorder >= 0)
                            IconLaunch(choseBorder);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 消回定时器
        /// </summary>
        private void xhDt_Tick(object sender, EventArgs e)
        {
            // A delayed collapse 700 ms after a slide-bar leave that had no pending launch. It
            // runs once, then sets the field to null, so ParseWMIEventData only has to stop an
            // xhDt that is still waiting.
            try
            {
                //执行缩进操作
                if (xhDt != null)
                {
                    xhDt.Stop();
                }
                ToHide();
                if (timerHide == 0)
                {
                    bordersList[choseBorder].Border_MouseLeave();
                }
                timerHide = 1;
                xhDt = null;
            }
            catch (Exception ex)
            {
            }
        }
        //缩进显示控制
        private void borderControl_PreviewDragOver(object sender, DragEventArgs e)
        {
            // The first drag-over of an item on a ball switches to edit mode. It draws the drop
            // rectangle, stops the launch and collapse timers, and clears the highlight. Once the
            // rectangle is on top (z-index 1000), further drag-overs land on it, and isEdit keeps
            // this block from running again until edit mode ends.
            try
            {
                isDragOver = true;
                //中间区域控制
                try
                {
                    element = sender as FrameworkElement;
                    if (!isEdit)
                    {
                        isDtmClick = false;
                        isEdit = true;
                        //拉出缩进菜单
                        CreateEditDiv();
                        if (!isMouseEnable || (isMouseEnable && tempMouseEnable == 1))
                        {
                            if (this.launchTm != null)
                            {
                                this.launchTm.Stop();
                            }
                        }
                        if (tm != null)
                        {
                            //停止菜单隐藏定时器
                            tm.Stop();
                        }                        
                        if (choseBorder >= 0)
                        {
                            if (choseBorder >= iconList.Count)
                                choseBorder = iconList.Count - 1;
                            IconReset(choseBorder);
                        }

                    }
                }
                catch
                { }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 菜单的竖条指示图
        /// </summary>
        public void DisplayAddLine()
        {
            // Redraws the vertical marker at gap num, replacing any previous marker. Its left
            // follows the ball layout (one slot minus one unit per step), moved 2 units left.
            // Example: 720 + 2 * 59 - 2 = 836 for gap 2 with the layout numbers above.
            try
            {
                if (myCanvas.Children.Contains(addLine))
                {
                    myCanvas.Children.Remove(addLine);
                    addLine = null;
                }

                addLine = new Image();
                addLine.Source = new LDN.Lib.logic.Icon().GetBitmapImageFromDll(LDN.Lib.model.Icon.AppImage.posLine);
                addLine.Height = 43 * dpiScale * uiScale;
                addLine.Width = 6 * uiScale;
                addLine.Stretch = System.Windows.Media.Stretch.Fill;
                myCanvas.Children.Add(addLine);
                Canvas.SetLeft(addLine, ((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / dpiScale) - panelImageWidth) / 2 + num * (borderControlWidth - 1) - 2);
                Canvas.SetTop(addLine, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / dpiScale - 60 * uiScale);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Starts a possible click or drag on a ball, unless an animation is running. It records
        /// which ball was pressed, captures the mouse so move events keep arriving after the
        /// pointer leaves the ball, stores the start positions and starts dtm. isMoveAfterDown = 1
        /// means pressed but not yet dragged.
        /// </summary>
        private void borderControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!animating)
                {
                    if (!trackingMouseMove)
                    {
                        element = sender as FrameworkElement;
                        // Example: a ball named "border3" has its last 'r' at position 5, so
                        // Substring(6) yields "3".
                        dropIconIndex = Convert.ToInt32(element.Name.Substring(element.Name.LastIndexOf("r") + 1));
                        mousePosition = e.GetPosition(this.myCanvas);
                        // In hover mode (tempMouseEnable 2), a press shows the trigger images on
                        // the chosen ball straight away.
                        if (tempMouseEnable == 2 && dropIconIndex >= 0)
                        {
                            IconLaunch(dropIconIndex);
                        }
                        if (element != null)
                            element.CaptureMouse();

                        originalCanvasTop = Canvas.GetTop(element);
                        originalCanvasLeft = Canvas.GetLeft(element);
                        originalMouseX = e.GetPosition(this.myCanvas).X;
                        originalMouseY = e.GetPosition(this.myCanvas).Y;

                        if (dtm != null)
                        {
                            dtm.Start();
                        }
                    }
                    isMoveAfterDown = 1;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void ballControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Any pointer movement over a ball cancels a pending slide-bar launch. After a press,
            // moving beyond the 10-unit threshold turns it into a drag (isMoveAfterDown 2,
            // trackingMouseMove true) and resets the pressed ball's look.
            try
            {
                if (isDtmClick)
                {
                    isDtmClick = false;
                }
                if (isMoveAfterDown == 1)
                {
                    if (Math.Abs(originalMouseX - e.GetPosition(this.myCanvas).X) > 10
                    || (originalMouseY - e.GetPosition(this.myCanvas).Y) > 10)
                    {
                        trackingMouseMove = true;
                        isMoveAfterDown = 2;
                        if (dropIconIndex >= 0)
                        {
                            IconReset(dropIconIndex);
                        }
                    }
                }
                //图标拖动,以下为拖动的代码
                if (trackingMouseMove)
                {
                    //管理拖拽出去的功能
                    element = sender as FrameworkElement;
                    // While dragging, the ball follows the pointer, centred horizontally on it,
                    // and is raised to z-index 50 above its neighbours.
                    element.Cursor = System.Windows.Input.Cursors.Hand;
                    Panel.SetZIndex(element, 50);
                    double newCanvasLeft = e.GetPosition(this.myCanvas).X - (borderControlWidth) / 2;
                    double newCanvasTop = e.GetPosition(this.myCanvas).Y - (element.ActualHeight) / 1.5;//调整此代码可以解决多屏活动区域问题0.5->1.5
                    element.SetValue(Canvas.TopProperty, newCanvasTop);
                    element.SetValue(Canvas.LeftProperty, newCanvasLeft);
                    mousePosition = e.GetPosition(this.myCanvas);

                    //控表
                    double tlx = mousePosition.X - (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / dpiScale - bordersWidth) / 2;
                    num = 0;
                    if (bordersList.Count > 0)
                    {
                        if (tlx % (bordersWidth / IconsCount) < (bordersWidth / IconsCount / 2))
                        {
                            num = (int)tlx / (int)(bordersWidth / IconsCount);
                            if (num < 0)
                                num = 0;
                        }
                        else
                        {
                            num = (int)tlx / (int)(bordersWidth / IconsCount) + 1;
                            if (num > IconsCount)
                                num = IconsCount;
                        }
                    }

                    // A num beyond IconsCount can come from the left-half branch far to the right;
                    // it skips the marker update.
                    if (num <= IconsCount)
                    {
                        // idValue ends as the last index that is not the dragged ball, and that
                        // ball's top serves as the row's top. Above it the marker is removed;
                        // level with or below it the marker is drawn at gap num.
                        int idValue = 0;
                        for (int i = 0; i < bordersList.Count; i++)
                        {
                            if (i != dropIconIndex)
                            {
                                idValue = i;
                            }

                        }
                        if (e.GetPosition(this.myCanvas).Y < Canvas.GetTop(bordersList[idValue]))
                        {
                            if (myCanvas.Children.Contains(addLine))
                            {
                                myCanvas.Children.Remove(addLine);
                                addLine = null;
                            }
                        }
                        else
                        {
                            DisplayAddLine();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        private void borderControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Completes a press. Without movement, and with the slide bar not the source, it is a
            // click: timers stop, the chosen ball's StartUp runs, and the collapse timer restarts.
            // After a drag, the drop point decides between removing the icon and moving it.
            try
            {
                if (isMoveAfterDown == 1 && tempMouseEnable != 1)
                {
                    trackingMouseMove = false;
                    isMoveAfterDown = 0;
                    if (dtm != null)
                    {
                        dtm.Stop();
                    }
                    if (tm != null)
                    {
                        tm.Stop();
                    }
                    // StartUp has its own try, so an unusable choseBorder such as -2 does not skip
                    // the tm restart that follows.
                    try
                    {
                        ((DesktopNavigatorBorder)bordersList[choseBorder]).StartUp();
                    }
                    catch
                    { }
                    if (tm != null)
                    {
                        tm.Start();
                    }
                }
                else
                {
                    if (myCanvas.Children.Contains(addLine))
                    {
                        myCanvas.Children.Remove(addLine);
                        addLine = null;
                    }
                    //执行图标删除，图标右移
                    if (trackingMouseMove)
                    {
                        trackingMouseMove = false;
                        element = sender as FrameworkElement;
                        element.ReleaseMouseCapture();
                        // The drop counts as off the strip when the pointer is above the strip
                        // band, below the screen, or past either end of the row plus caps. The
                        // margins include where the ball was grabbed, measured from its position
                        // under the pointer.
                        if (mousePosition.Y < System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / dpiScale - 90 - (((BallControl)sender).ActualHeight - e.GetPosition(((BallControl)sender)).Y) || mousePosition.X < (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / dpiScale - bordersWidth) / 2 - panelWidth - (((BallControl)sender).ActualWidth - e.GetPosition(((BallControl)sender)).X) || mousePosition.X > (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / dpiScale + bordersWidth) / 2 + panelWidth + e.GetPosition(((BallControl)sender)).Y || mousePosition.Y > System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / dpiScale + e.GetPosition(((BallControl)sender)).Y)
                        {
                            // The burst animation plays on the old ball while the removal is
                            // written to the store. explodeDa_Completed then rebuilds the strip
                            // without that icon.
                            if (dropIconIndex >= 0)
                            {
                                BallExplode(bordersList[dropIconIndex]);
                            }
                            //需要删除的图标
                            LDN.Lib.logic.Icon iconLogic = new LDN.Lib.logic.Icon();
                            iconLogic.RemoveCustomIcon(dropIconIndex);
                        }
                        else
                        {
                            //先移除，后添加
                            myCanvas.Children.Remove(bordersList[dropIconIndex]);
                            bordersList.RemoveAt(dropIconIndex);
                            BallControl ballControl = CreateSingleBorder(iconList[dropIconIndex]);
                            Canvas.SetLeft(ballControl,
                                           (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / dpiScale - panelImageWidth) / 2 + dropIconIndex * (borderControlWidth - 1));
                            Canvas.SetTop(ballControl, (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / dpiScale) - 107 * uiScale);//根据系统DPI缩放
                            ballControl.MouseMove += ballControl_MouseMove;
                            ballControl.MouseEnter += borderControl_MouseEnter;
                            ballControl.MouseLeave += borderControl_MouseLeave;
                            ballControl.MouseLeftButtonUp += borderControl_MouseLeftButtonUp;
                            ballControl.MouseLeftButtonDown += borderControl_MouseLeftButtonDown;
                            ballControl.PreviewDragOver += borderControl_PreviewDragOver;
                            ballControl.Name = string.Format("border{0}", dropIconIndex);
                            bordersList.Insert(dropIconIndex, ballControl);
                            myCanvas.Children.Add(ballControl);
                            // In hover mode, the rebuilt ball is highlighted again because the
                            // pointer is still over the strip.
                            if (tempMouseEnable == 2)
                            {
                                IconSelect(dropIconIndex);
                            }
                            //判断拖动位置和添加位置是否相邻
                            if (dropIconIndex == num || dropIconIndex == num - 1)
                            {
                                element.SetValue(Canvas.TopProperty, originalCanvasTop);
                                element.SetValue(Canvas.LeftProperty, originalCanvasLeft);
                                mousePosition.X = mousePosition.Y = 0;
                                element.Cursor = null;

                                dropIconIndex = -1;
                                isMoveAfterDown = 0;
                                return;
                            }
                            // Removing the icon shifts every later gap left by one. Example:
                            // moving icon 1 to gap 4 (after icon 3) becomes gap 3 once icon 1 is
                            // gone.
                            if (dropIconIndex < num - 1)
                            {
                                num--;
                            }

                            // Order matters: the icon is read before it is removed, the store and
                            // strip are rebuilt without it, and PanelAnimate then saves it at num.
                            LDN.Lib.model.Icon icon = iconList[dropIconIndex];
                            LDN.Lib.logic.Icon iconLogic = new LDN.Lib.logic.Icon();
                            iconLogic.RemoveCustomIcon(dropIconIndex);

                            ResetCustomIcons();

                            AddBallControl abc = createAddBorder(icon);
                            PanelAnimate(abc, icon);
                        }
                        mousePosition.X = mousePosition.Y = 0;
                        element.Cursor = null;
                    }
                }
                // Both paths end with no drag in progress and no pressed ball.
                dropIconIndex = -1;
                isMoveAfterDown = 0;
            }
            catch (Exception ex)
            {
            }
        }
        //离开图标的时候执行缩回操作
        private void borderControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Pointer leaving a ball. With hover mode off or the slide bar as source, it only ends
            // an edit that began on enter, reselects the chosen icon and restarts the collapse
            // timer. In hover mode it resets the ball being left, clears the selection and
            // restarts the 5-second collapse.
            try
            {
                if (!isMouseEnable || (isMouseEnable && tempMouseEnable == 1))
                {
                    if (isEdit)
                    {
                        isEdit = false;
                        if (choseBorder >= 0)
                        {
                            if (choseBorder >= iconList.Count)
                                choseBorder = iconList.Count - 1;
                            IconSelect(choseBorder);
                            if (tm != null)
                            {
                                tm.Start();
                            }
                        }
                    }
                }
                else
                {
                    if (tm != null)
                    {
                        tm.Stop();
                    }
                    element = sender as FrameworkElement;
                    // The index comes from the ball's name in the same way as on button-down.
                    choseBorder = Convert.ToInt32(element.Name.Substring(element.Name.LastIndexOf("r") + 1));


                    if (choseBorder >= iconList.Count)
                        choseBorder = iconList.Count - 1;
                    IconReset(choseBorder);

                    choseBorder = -2;
                    //计时器，一定时间后消失
                    if (tm != null)
                    {
                        tm.Start();
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        //鼠标移动到图标上进行方法区域的缩进操作
        private void borderControl_MouseEnter(object sender, MouseEventArgs e)
        {

            // Pointer entering a ball. With hover mode off or the slide bar as source, it enters
            // edit mode, which makes GetMouseX ignore slide-bar moves, stops the launch and
            // collapse timers and clears the highlight. In hover mode it marks the pointer as
            // source, takes the ball's index from its name and, once the strip is fully shown,
            // highlights that ball.
            try
            {
                if (!isMouseEnable || (isMouseEnable && tempMouseEnable == 1))
                {
                    if (!isEdit && !animating)
                    {
                        isEdit = true;
                        isDtmClick = false;
                        if (this.launchTm != null)
                        {
                            this.launchTm.Stop();
                        }
                        if (tm != null)
                        {
                            //停止菜单隐藏定时器
                            tm.Stop();
                        }                        
                        if (choseBorder >= 0)
                        {
                            if (choseBorder >= iconList.Count)
                                choseBorder = iconList.Count - 1;
                            IconReset(choseBorder);
                        }
                    }
                }
                else
                {
                    tempMouseEnable = 2;
                    element = sender as FrameworkElement;
                    choseBorder = Convert.ToInt32(element.Name.Substring(element.Name.LastIndexOf("r") + 1));

                    if (isShow)
                    {
                        if (tm != null)
                        {
                            //停止菜单隐藏定时器
                            tm.Stop();
                        }                        
                        if (choseBorder >= 0)
                        {
                            if (choseBorder >= iconList.Count)
                                choseBorder = iconList.Count - 1;
                            IconSelect(choseBorder);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 鼠标离开菜单框触发隐藏UI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            // In hover mode with the pointer as source, leaving the window collapses the strip,
            // unless an animation is running, and clears the selection.
            try
            {
                if (isMouseEnable && tempMouseEnable == 2 && !animating)
                {
                    isEdit = false;
                    //执行缩进操作
                    if (tm != null)
                    {
                        tm.Stop();
                    }
                    ToHide();
                    if (timerHide == 0 && tm != null)
                    {
                        tm.Start();
                    }
                    choseBorder = -2;
                }
            }
            catch (Exception ex)
            {
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // dpiScale is the X scale of the device transform, for example 1.25 at 120 DPI. It
            // must be set before InitAppForm, whose layout divides screen pixels by it. The
            // message hook is attached last, once the window handle exists.
            try
            {
                PresentationSource source = PresentationSource.FromVisual(System.Windows.Application.Current.MainWindow);
                Matrix m = source.CompositionTarget.TransformToDevice;
                dpiScale = m.M11;
                InitAppForm();
                if (elline != null)
                {
                    // The ellipse is placed relative to the working area, which is the screen
                    // minus the taskbar.
                    Canvas.SetTop(elline, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height / dpiScale - 107 * uiScale);
                }
                helper = new WindowInteropHelper(this);
                IntPtr hwndPtr = helper.Handle;
                System.Windows.Interop.HwndSourceHook MainWindowHook = new System.Windows.Interop.HwndSourceHook(GetMessage);

                HwndSource source1 = HwndSource.FromHwnd(hwndPtr);
                source1.AddHook(MainWindowHook);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 添加快捷方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void border_PreviewDrop(object sender, DragEventArgs e)
        {
            // Adds a dropped file or folder as a new icon at gap num, the value
            // rect_PreviewDragOver last set. Nothing is added when 8 icons already exist or when
            // the path is already saved.
            try
            {
                if (myCanvas.Children.Contains(addLine))
                {
                    myCanvas.Children.Remove(addLine);
                    addLine = null;
                }
                LDN.Lib.logic.Icon iconLogic = new LDN.Lib.logic.Icon();
                bool isRepeat = iconLogic.GetIconIsRepeat(GetSingleFilePath(e));
                if (iconList.Count >= 8 || isRepeat)
                    return;
                isDragOver = false;
                e.Handled = true;
                string path = GetSingleFilePath(e);
                if (path == null)
                    return;
                FileInfo file = new FileInfo(path);
                DirectoryInfo dir = new DirectoryInfo(path);
                LDN.Lib.model.Icon addIcon = new LDN.Lib.model.Icon();
                string filePath = string.Empty;
                string fileName = string.Empty;
                //是文件类
                if (file.Exists)
                {
                    filePath = file.FullName;
                    // A file's name loses everything from its last dot onward: app.exe becomes
                    // app, and a name with no dot is kept whole.
                    fileName = file.FullName.Substring(file.FullName.LastIndexOf("\\") + 1);
                    if (fileName.LastIndexOf(".") != -1)
                    {
                        fileName = fileName.Substring(0, fileName.LastIndexOf("."));
                    }
                }//是文件夹类
                if (dir.Exists)
                {
                    // A drive root such as D:\ has no folder name, so the whole path is used.
                    // Other folders use their last path segment.
                    if (dir.FullName.Substring(dir.FullName.Length - 2) == ":\\")
                    {
                        fileName = dir.FullName;
                    }
                    else
                    {
                        fileName = dir.FullName.Substring(dir.FullName.LastIndexOf("\\") + 1);
                    }
                    filePath = dir.FullName;
                }
                // The factory key that CreateBorder hands to BorderFactory when the ball is built.
                addIcon.IconTypeString = "DesktopNavigatorBorderApp";
                addIcon.Name = fileName;
                addIcon.Url = filePath;
                AddBallControl abc = createAddBorder(addIcon);
                PanelAnimate(abc, addIcon);
            }
            catch (Exception ex)
            {
            }
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            // Closing the window puts the slide bar into NOTACTIVE through CloseApp.
            try
            {
                CloseApp();
            }
            catch (Exception ex)
            {
            }
        }
        private void elline_PreviewDragEnter(object sender, DragEventArgs e)
        {
            // Dragging an item onto the ellipse raises the strip so the item can be dropped on it.
            // The pointer becomes the input source, and any pending click flag and collapse are
            // cancelled.
            try
            {
                tempMouseEnable = 2;

                isDtmClick = false;
                if (tm != null)
                {
                    tm.Stop();
                }
                ToShow();
            }
            catch (Exception ex)
            {
            }
        }
        private void elline_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering over the ellipse raises the strip in the same way as dragging onto it.
            try
            {
                tempMouseEnable = 2;

                isDtmClick = false;
                if (tm != null)
                {
                    tm.Stop();
                }
                ToShow();
            }
            catch (Exception ex)
            {
            }
        }
        private void rightImage_PreviewDragOver(object sender, DragEventArgs e)
        {
            try
            {
                #region
                // Same edit-mode switch as the ball drag-over handler, for the right cap.
                isDragOver = true;
                element = sender as FrameworkElement;
                if (!isEdit)
                {
                    isDtmClick = false;

                    isEdit = true;
                    CreateEditDiv();
                    if (!isMouseEnable || (isMouseEnable && tempMouseEnable == 1))
                    {
                        if (this.launchTm != null)
                        {
                            this.launchTm.Stop();
                        }
                    }
                    if (tm != null)
                    {
                        tm.Stop();
                    }
                    if (choseBorder >= 0)
                    {
                        if (choseBorder >= iconList.Count)
                            choseBorder = iconList.Count - 1;
                        IconReset(choseBorder);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
            }
        }
        private void leftImage_PreviewDragOver(object sender, DragEventArgs e)
        {
            try
            {
                try
                {
                    // Same edit-mode switch as the ball drag-over handler, for the left cap.
                    isDragOver = true;
                    element = sender as FrameworkElement;
                    if (!isEdit)
                    {
                        isDtmClick = false;
                        isEdit = true;
                        CreateEditDiv();
                        if (!isMouseEnable || (isMouseEnable && tempMouseEnable == 1))
                        {
                            if (this.launchTm != null)
                            {
                                this.launchTm.Stop();
                            }
                        }
                        if (tm != null)
                        {
                            //停止菜单隐藏定时器
                            tm.Stop();
                        }                        
                        if (choseBorder >= 0)
                        {
                            if (choseBorder >= iconList.Count)
                                choseBorder = iconList.Count - 1;
                            IconReset(choseBorder);
                        }
                    }
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 添加对象时出现的背景矩形
        /// </summary>
        public void CreateEditDiv()
        {
            try
            {
                // Covers the whole strip (icon row plus both caps) with a nearly transparent
                // rectangle at z-index 1000. Every later drag-over lands on it, so
                // rect_PreviewDragOver can work out the gap. Its height comes from a ball scaled
                // by dpiScale.
                rect = new Rectangle();
                rect.Width = panelImageWidth + panelWidth * 2;
                BallControl bc = new BallControl();
                bc.ChangeUIScale(dpiScale);//菜单对应比
                rect.Height = bc.ballCanvas.Height;
                Color color = new Color();
                color.A = 1;
                color.B = 255;
                color.G = 255;
                color.R = 255;
                rect.Fill = new SolidColorBrush(color);
                Canvas.SetLeft(rect, Convert.ToInt32((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / dpiScale - rect.Width) / 2));



                // The bottom is aligned with the screen's lower edge, then moved down 5 units.
                Canvas.SetTop(rect, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / dpiScale - rect.Height + 5);
                myCanvas.Children.Add(rect);
                Panel.SetZIndex(rect, 1000);
                rect.PreviewDragOver += rect_PreviewDragOver;
                rect.PreviewDragLeave += rect_PreviewDragLeave;
            }
            catch (Exception ex)
            {
            }
        }
        private void rect_PreviewDragOver(object sender, DragEventArgs e)
        {
            try
            {
                // Accepts the drag as a copy only for a single existing file or folder that is not
                // yet saved, while fewer than 8 icons exist; anything else gets the no-drop
                // effect. Marking the event handled keeps the chosen effect from being overridden
                // further along the route.
                isEdit = true;
                LDN.Lib.logic.Icon iconLogic = new LDN.Lib.logic.Icon();
                try
                {
                    element = sender as FrameworkElement;
                    if (GetSingleFilePath(e) != null && iconList.Count < 8)
                    {
                        bool isRepeat = iconLogic.GetIconIsRepeat(GetSingleFilePath(e));
                        if (!isRepeat)
                        {
                            e.Effects = DragDropEffects.Copy;
                            Point mouseGoal = e.GetPosition(element);
                            num = 0;
                            // The inner width is split into half-slots, and the gap is the slot
                            // edge nearest the pointer. Example: 4 icons over 240 units with
                            // 29-unit caps give ballWidth 30. X below 59 gives gap 0, X from 239
                            // gives gap 4, and X 150 gives (150 - 29 - 30) / 60 + 1 = 2.
                            double rectWidth = element.Width - 2 * panelWidth;
                            double ballWidth = rectWidth / (iconList.Count * 2);
                            if (mouseGoal.X < panelWidth + ballWidth)
                            {
                                num = 0;
                            }
                            else if (mouseGoal.X >= element.Width - panelWidth - ballWidth)
                            {
                                num = iconList.Count;
                            }
                            else
                            {
                                num = (int)((mouseGoal.X - panelWidth - ballWidth) / (ballWidth * 2)) + 1;
                                // Results from the middle branch are capped at IconsCount - 1,
                                // which leaves the last gap to the branch above.
                                if (num >= iconList.Count)
                                {
                                    num = IconsCount - 1;
                                }
                            }
                            DisplayAddLine();
                        }
                        else
                        {
                            e.Effects = DragDropEffects.None;
                        }
                    }
                    else
                    {
                        e.Effects = DragDropEffects.None;
                    }
                    e.Handled = true;
                }
                catch
                {

                }

            }
            catch (Exception ex)
            {
            }
        }
        private void rect_PreviewDragLeave(object sender, DragEventArgs e)
        {
            // Ends edit mode when the drag leaves the rectangle: the rectangle and marker are
            // removed. If an item had been dragged over the strip, the highlight comes back (hover
            // off or slide-bar source) or the strip collapses (pointer source in hover mode). The
            // collapse timer restarts, and with hover off or slide-bar source the launch timer
            // restarts too.
            try
            {
                if (myCanvas.Children.Contains(rect))
                {
                    myCanvas.Children.Remove(rect);
                    rect = null;
                }
                if (isEdit)
                {
                    isEdit = false;
                    try
                    {
                        if (myCanvas.Children.Contains(addLine))
                        {
                            myCanvas.Children.Remove(addLine);
                            addLine = null;
                        }
                        if (isDragOver)
                        {
                            if (!isMouseEnable || ((tempMouseEnable == 1) && isMouseEnable))
                            {
                                if (choseBorder >= 0)
                                {
                                    if (choseBorder >= iconList.Count)
                                        choseBorder = iconList.Count - 1;
                                    IconSelect(choseBorder);
                                }
                            }
                            if (isMouseEnable && tempMouseEnable == 2)
                            {
                                isEdit = false;
                                if (tm != null)
                                {
                                    tm.Stop();
                                }
                                ToHide();
                                if (timerHide == 0 && tm != null)
                                {
                                    tm.Start();
                                }
                                choseBorder = -2;
                            }
                            tempMouseEnable = 0;
                        }
                        isDragOver = false;
                    }
                    catch
                    {

                    }
                    if (tm != null)
                    {
                        tm.Start();
                    }
                    if (!isMouseEnable || (isMouseEnable && tempMouseEnable == 1))
                    {
                        if (this.launchTm != null)
                        {
                            this.launchTm.Start();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 添加一个按钮后的动画
        /// </summary>
        /// <param name="abc">添加对象</param>
        /// <param name="addIcon">添加对象的</param>
        public void PanelAnimate(AddBallControl abc, LDN.Lib.model.Icon addIcon)
        {
            // Opens a gap at num for a new icon. The current icons are rebuilt into a left stack
            // (indices below num) and a right stack, the panel is redrawn and the add ball placed
            // in the gap. Over 300 ms the stacks slide half a slot apart and the middle image
            // widens by one slot. The icon is saved at num before the animation starts, and
            // leftDa_Completed rebuilds the strip from the store.
            try
            {
                StackPanel spanelLeft = new StackPanel();
                StackPanel spanelRight = new StackPanel();
                spanelLeft.Orientation = Orientation.Horizontal;
                spanelRight.Orientation = Orientation.Horizontal;
                //分左右
                for (int i = 0; i < bordersList.Count; i++)
                {
                    if (i < num)
                    {
                        spanelLeft.Children.Add(CreateSingleBorder(iconList[i]));
                    }
                    else
                    {
                        spanelRight.Children.Add(CreateSingleBorder(iconList[i]));
                    }
                }

                //清除控件
                myCanvas.Children.Clear();
                // With no existing balls, gap 0 is the only position.
                if (bordersList.Count == 0)
                {
                    num = 0;
                }
                Image imgPano = InitAppPanel(true);
                myCanvas.Children.Add(spanelLeft);
                myCanvas.Children.Add(spanelRight);
                myCanvas.Children.Add(abc);
                Canvas.SetLeft(spanelLeft, ((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / dpiScale) - bordersWidth) / 2);
                Canvas.SetLeft(spanelRight, ((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / dpiScale) - bordersWidth) / 2 + borderControlWidth * num);
                Canvas.SetTop(spanelLeft, (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / dpiScale) - 107 * uiScale);
                Canvas.SetTop(spanelRight, (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / dpiScale) - 107 * uiScale);
                // The add ball is one slot wide and centred on gap num. Example: a 480-unit row on
                // a 1920-unit screen with 60-unit slots and num 2 gives (1920 - 480 - 60) / 2 +
                // 120 = 810.
                Canvas.SetLeft(abc, ((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / dpiScale) - bordersWidth - borderControlWidth) / 2 + borderControlWidth * num);
                Canvas.SetTop(abc, (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / dpiScale) - 70 * uiScale);

                //定义数据-1间距移动-1间距
                int leftX = (int)(-(borderControlWidth) / 2);
                int rightX = (int)((borderControlWidth) / 2);
                double panoWidth = panelImageWidth + (int)borderControlWidth;


                DoubleAnimation leftDa = new DoubleAnimation
                {
                    To = leftX,
                    Duration = new Duration(TimeSpan.FromMilliseconds(300))
                };
                DoubleAnimation rightDa = new DoubleAnimation
                {
                    To = rightX,
                    Duration = new Duration(TimeSpan.FromMilliseconds(300))
                };
                DoubleAnimation panoDa = new DoubleAnimation
                {
                    To = panoWidth,
                    Duration = new Duration(TimeSpan.FromMilliseconds(300))
                };
                TranslateTransform ttleft = new TranslateTransform(0, 0);
                TranslateTransform ttright = new TranslateTransform(0, 0);
                spanelLeft.RenderTransform = ttleft;
                spanelRight.RenderTransform = ttright;

                leftDa.Completed += leftDa_Completed;

                LDN.Lib.logic.Icon iconLogic = new LDN.Lib.logic.Icon();
                iconLogic.AddCustomIcon(addIcon, num);


                ttleft.BeginAnimation(TranslateTransform.XProperty, leftDa);
                // While animating is true, ToShow and button-downs do nothing. leftDa_Completed
                // sets it back to false.
                animating = true;
                ttright.BeginAnimation(TranslateTransform.XProperty, rightDa);
                imgPano.BeginAnimation(Image.WidthProperty, panoDa);
            }
            catch (Exception ex)
            {
            }
        }

        private void leftDa_Completed(object sender, EventArgs e)
        {
            try
            {
                // When the slide ends, the strip is rebuilt from the store, which now holds the
                // new icon. Edit mode ends, the chosen icon is reselected, and in hover mode with
                // the pointer as source the collapse timer starts.
                ResetCustomIcons();
                if (isEdit)
                {
                    isEdit = false;
                    if (choseBorder >= 0)
                    {
                        if (choseBorder >= iconList.Count)
                            choseBorder = iconList.Count - 1;
                        IconSelect(choseBorder);
                        if (isMouseEnable && tempMouseEnable == 2)
                        {
                            if (tm != null)
                            {
                                tm.Start();
                            }
                        }
                    }
                }
                animating = false;
            }
            catch (Exception ex)
            {
            }

        }
        /// <summary>
        ///移除动画
        /// </summary>
        /// <param name="ballC"></param>
        public void BallExplode(BallControl ballC)
        {
            try
            {
                // Hides the icon, swaps in the removal frame and fades it to full opacity over 25
                // ms. With AutoReverse the animation plays back again, so Completed fires after
                // about 50 ms. The ball is looked up through dropIconIndex.
                bordersList[dropIconIndex].iconImg.Opacity = 0;
                bordersList[dropIconIndex].frontImg.Source = new LDN.Lib.logic.Icon().GetBitmapImageFromDll(LDN.Lib.model.Icon.AppImage.singleIconRemove5);
                DoubleAnimation explodeDa = new DoubleAnimation
                {
                    To = 1.0,
                    Duration = new Duration(TimeSpan.FromMilliseconds(25))
                };
                explodeDa.Completed += explodeDa_Completed;
                explodeDa.AutoReverse = true;
                bordersList[dropIconIndex].frontImg.BeginAnimation(Image.OpacityProperty, explodeDa);
            }
            catch (Exception ex)
            {
            }
        }

        private void explodeDa_Completed(object sender, EventArgs e)
        {
            try
            {
                // Rebuilds the strip without the removed icon. In hover mode, unless the slide bar
                // is the source, the strip then collapses and the selection and source are
                // cleared.
                ResetCustomIcons();
                if (isMouseEnable && tempMouseEnable != 1)
                {
                    isEdit = false;
                    if (tm != null)
                    {
                        tm.Stop();
                    }
                    ToHide();
                    if (timerHide == 0 && tm != null)
                    {
                        tm.Start();
                    }
                    choseBorder = -2;
                    tempMouseEnable = 0;
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 图标复原
        /// </summary>
        /// <param name="borderIndex"></param>
        public void IconReset(int borderIndex)
        {
            try
            {
                // Returns a ball to its plain look: empty frame and hidden back layer. With hover
                // off, or when the pointer is not the source, it also stops the launch timer, so
                // deselecting cancels a pending launch.
                if (bordersList.Count > 0)
                {
                    if (!isMouseEnable || (isMouseEnable && tempMouseEnable != 2))
                    {
                        if (this.launchTm != null)
                        {
                            this.launchTm.Stop();
                        }
                    }
                    bordersList[borderIndex].frontImg.Source = new LDN.Lib.logic.Icon().GetBitmapImageFromDll(LDN.Lib.model.Icon.AppImage.singleIconNone);
                    bordersList[borderIndex].backImg.Source = null;
                    bordersList[borderIndex].backImg.Opacity = 0;
                    bordersList[borderIndex].Border_MouseLeave();
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 图标选择
        /// </summary>
        /// <param name="borderIndex"></param>
        public void IconSelect(int borderIndex)
        {
            try
            {
                // Highlights a ball and arms the dwell timer, creating it on first use with
                // launchDuration. Stop followed by Start restarts the full interval. In hover mode
                // with the pointer as source, no timer is armed.
                if (bordersList.Count > 0)
                {
                    if (!isMouseEnable || (isMouseEnable && tempMouseEnable != 2))
                    {
                        if (this.launchTm == null)
                        {
                            launchTm = new DispatcherTimer();
                            launchTm.Interval = TimeSpan.FromMilliseconds(launchDuration);
                            launchTm.Tick += new EventHandler(launchTm_Tick);
                        }
                        if (this.launchTm != null)
                        {
                            this.launchTm.Stop();
                            this.launchTm.Start();
                        }
                    }
                    bordersList[borderIndex].frontImg.Source = new LDN.Lib.logic.Icon().GetBitmapImageFromDll(LDN.Lib.model.Icon.AppImage.singleIconSelect);
                    bordersList[borderIndex].backImg.Source = null;
                    bordersList[borderIndex].backImg.Opacity = 0;
                    bordersList[borderIndex].Border_MouseEnter();
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 图标启动
        /// </summary>
        /// <param name="borderIndex"></param>
        public void IconLaunch(int borderIndex)
        {
            try
            {
                // Shows the trigger frame and back glow on bordersList[choseBorder]. With hover
                // off, or when the pointer is not the source, the launch timer is dropped so
                // IconSelect creates a fresh one next time.
                if (!isMouseEnable || (isMouseEnable && tempMouseEnable != 2))
                {
                    if (this.launchTm != null)
                    {
                        this.launchTm.Stop();
                    }
                    launchTm = null;
                }
                bordersList[choseBorder].frontImg.Source = new LDN.Lib.logic.Icon().GetBitmapImageFromDll(LDN.Lib.model.Icon.AppImage.singleIconTrigger);
                bordersList[choseBorder].backImg.Source = new LDN.Lib.logic.Icon().GetBitmapImageFromDll(LDN.Lib.model.Icon.AppImage.singleIconTriggerBack);
                bordersList[choseBorder].backImg.Opacity = 1;
                bordersList[choseBorder].Border_MouseEnter();
            }
            catch (Exception ex)
            {
            }
        }
        public void ResetCustomIcons()
        {
            try
            {
                // Rebuilds the canvas contents from the store: clear the canvas and the ball list,
                // reload the icons, redraw the panel, then recreate and add the balls. Clearing
                // and refilling in this order keeps each bordersList index equal to its iconList
                // index.
                this.InvalidateArrange();
                //清除控件
                myCanvas.Children.Clear();
                bordersList.Clear();
                InitCustomIconList();
                InitAppPanel(false);
                InitBorders(iconList);
                AddChildren();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 隐藏菜单
        /// </summary>
        public void ToHide()
        {
            try
            {
                // Starts the collapse. It clears the highlight, puts back a ball that was in the
                // middle of a drag, and animates the canvas top down over hideDuration. animating
                // stays true until hideDa_Completed resets the state.
                this.Topmost = false;
                animating = true;
                isDragOver = false;
                isShow = false;
                if (choseBorder >= 0)
                {
                    if (choseBorder >= iconList.Count)
                        choseBorder = iconList.Count - 1;
                    IconReset(choseBorder);
                }
                //图标移动时复位
                if (dropIconIndex != -1)
                {
                    myCanvas.Children.Remove(bordersList[dropIconIndex]);
                    bordersList.RemoveAt(dropIconIndex);
                    BallControl ballControl = CreateSingleBorder(iconList[dropIconIndex]);
                    Canvas.SetLeft(ballControl,
                                   (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / dpiScale - panelImageWidth) / 2 + dropIconIndex * (borderControlWidth - 1));
                    Canvas.SetTop(ballControl, (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / dpiScale) - 107 * uiScale);//根据系统DPI缩放
                    ballControl.MouseMove += ballControl_MouseMove;
                    ballControl.MouseEnter += borderControl_MouseEnter;
                    ballControl.MouseLeave += borderControl_MouseLeave;
                    ballControl.MouseLeftButtonUp += borderControl_MouseLeftButtonUp;
                    ballControl.MouseLeftButtonDown += borderControl_MouseLeftButtonDown;
                    ballControl.PreviewDragOver += borderControl_PreviewDragOver;
                    ballControl.Name = string.Format("border{0}", dropIconIndex);
                    bordersList.Insert(dropIconIndex, ballControl);
                    myCanvas.Children.Add(ballControl);
                    //避免reset custom icons后，拖动位置消失
                    mousePosition.X = mousePosition.Y = 0;
                    element.Cursor = null;

                    dropIconIndex = -1;
                }

                DoubleAnimation iconAnimation = new DoubleAnimation();
                iconAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(hideDuration));
                {
                    // Taskbar height is screen height minus working-area height, in WPF units.
                    // Example: 1080 and 1040 pixels at dpiScale 1 give 40, so at uiScale 1 the
                    // target top is 121 - 40 + 5 = 86.
                    int taskbarHeight = Convert.ToInt32(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / dpiScale - System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height / dpiScale);//任务栏的高度
                    iconAnimation.To = 121 * uiScale - taskbarHeight + 5;
                    iconAnimation.Completed += new EventHandler(hideDa_Completed);
                    myCanvas.BeginAnimation(Canvas.TopProperty, iconAnimation);
                    trackingMouseMove = false;
                    timerHide = 1;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void hideDa_Completed(object sender, EventArgs e)
        {
            try
            {
                // Once the collapse ends, the canvas is emptied. In hover mode the ellipse is
                // redrawn only when the canvas top equals the hidden position computed the same
                // way. All state then returns to its defaults.
                this.Activate();
                myCanvas.Children.Clear();
                try
                {
                    if (isMouseEnable)
                    {
                        System.Drawing.Rectangle r = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                        int taskbarHeight = Convert.ToInt32(r.Height / dpiScale - System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height / dpiScale);//任务栏的高度
                        if (Canvas.GetTop(myCanvas) == (121 * uiScale - taskbarHeight + 5))
                        {
                            CreateElline();
                            Canvas.SetTop(elline, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / dpiScale - 123 * uiScale);//根据DPI缩放
                        }
                    }
                    isMoveAfterDown = 0;
                    isShow = false;
                    tempMouseEnable = 0;
                    InitAppValue();
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 显示菜单
        /// </summary>
        public void ToShow()
        {
            try
            {
                // Does nothing while any animation runs. Setting Topmost on and then off brings
                // the window to the front once without leaving it topmost. ShowTop rebuilds the
                // strip, the canvas top is animated to minus the taskbar height, and
                // toShowDa_Completed applies the selection.
                if (!animating)
                {
                    //是否有合并菜单指令
                    isLeaveWhileShow = false;
                    //窗体遮挡
                    this.Topmost = true;
                    this.Topmost = false;
                    if (tm != null)
                    {
                        tm.Stop();
                    }
                    ShowTop();
                    animating = true;
                    DoubleAnimation iconAnimation = new DoubleAnimation();
                    iconAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(hideDuration));
                    int taskbarHeight = Convert.ToInt32(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / dpiScale - System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height / dpiScale);//任务栏的高度
                    iconAnimation.To = -taskbarHeight;
                    iconAnimation.Completed += new EventHandler(toShowDa_Completed);
                    myCanvas.BeginAnimation(Canvas.TopProperty, iconAnimation);
                    timerHide = 0;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void toShowDa_Completed(object sender, EventArgs e)
        {
            try
            {
                // If the slide bar was left during the rise, the strip collapses at once.
                // Otherwise, with hover off or slide-bar source, the icon under the last slide-bar
                // position is selected. With the pointer as source, the icon it entered is
                // selected and the collapse timer starts.
                isShow = true;
                animating = false;
                if (isLeaveWhileShow)
                {
                    isLeaveWhileShow = false;
                    isDtmClick = false;
                    tempMouseEnable = 0;
                    if (tm != null)
                    {
                        tm.Stop();
                    }
                    if (choseBorder >= 0)
                    {
                        IconReset(choseBorder);
                    }
                    ToHide();
                    choseBorder = -2;
                }
                else
                {
                    if (!isMouseEnable || (tempMouseEnable == 1 && isMouseEnable))
                    {
                        if (bordersList.Count > 0)
                        {

                            if (choseBorder >= 0 && choseBorder < iconList.Count)
                                IconReset(choseBorder);
                            choseBorder = GetChoseBorderIndex(mouseX);

                            // Only a non-negative index is selected.
                            if (choseBorder != -2 && choseBorder != -1)
                            {
                                if (choseBorder >= iconList.Count)
                                    choseBorder = iconList.Count - 1;
                                IconSelect(choseBorder);
                            }
                        }
                    }
                    else
                    {
                        if (bordersList.Count > 0)
                        {
                            if (choseBorder != -2 && choseBorder != -1)
                            {
                                if (choseBorder >= iconList.Count)
                                    choseBorder = iconList.Count - 1;
                                IconSelect(choseBorder);
                            }
                        }
                    }
                    if (isMouseEnable && tempMouseEnable == 2)
                    {
                        if (tm != null)
                        {
                            tm.Start();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 显示上侧菜单
        /// </summary>
        public void ShowTop()
        {
            // Rebuilds everything for a new show. It re-reads the UI scale, settings and icons so
            // that changes since the last show take effect. The canvas clear also removes the
            // ellipse, and tm and dtm are replaced with new stopped timers.
            try
            {
                //清除控件
                myCanvas.Children.Clear();
                bordersList.Clear();
                OS os = new OS();
                uiScale = os.GetUIScale();
                InitConfig();
                //自定义图标的重新加载，放在ShowTop()函数中
                InitCustomIconList();
                InitAppPanel(false);
                InitBorders(iconList);
                AddChildren();

                tm = new System.Windows.Threading.DispatcherTimer();
                tm.Tick += new EventHandler(tm_Tick);
                tm.Interval = TimeSpan.FromSeconds(5);//5秒后缩进菜单
                dtm = new System.Windows.Threading.DispatcherTimer();
                dtm.Tick += new EventHandler(dtm_Tick);
                dtm.Interval = TimeSpan.FromMilliseconds(100);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 取出单个文件
        /// </summary>
        /// <param name="e">拖动事件</param>
        /// <returns>路径</returns>
        private string GetSingleFilePath(DragEventArgs e)
        {
            // Returns the dropped path only when the drag carries exactly one item that exists as
            // a file or folder; otherwise it returns null. Callers treat null as not droppable.
            try
            {
                // 获取文件拖拽的文件数据
                if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
                {
                    // 拖拽文件的绝对路径字符数,本来正常的情况下是一个数组，但现在被限制了，只能拖拽一个文件，所以是 Length == 1;

                    // 文件拖拽的检验
                    string[] files = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                    if (files.Length == 1)
                    {
                        if (System.IO.File.Exists(files[0]))
                        {
                            return files[0];
                        }
                        if (System.IO.Directory.Exists(files[0]))
                        {
                            return files[0];
                        }
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public void CloseApp()
        {
            // Called from Window_Closed and ExceptionTreatment. If a slide bar was created, its
            // state is set to NOTACTIVE.
            try
            {
                if (null != slideBar)
                {
                    slideBar.SetSlideBarStatus((byte)SlideBarState.NOTACTIVE, 32);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 异常处理
        /// </summary>
        public void ExceptionTreatment()
        {
            try
            {
                CloseApp();
            }
            catch
            {
            }
        }
        public void ParseWMIEventData(SlideBar.SlideBarData sbData)
        {
            // While the pointer is the input source in hover mode, slide-bar events are ignored.
            if (tempMouseEnable == 2)
            {
                return;
            }
            try
            {
                // Each action runs synchronously on the window's dispatcher at Send priority.
                // Whichever thread raises the event, the shared state fields are therefore read
                // and written on the UI thread.
                switch ((SlideBar.SlideBarAction)sbData.bAction)
                {
                    // Arrival cancels a leave recorded during a show and any delayed collapse, and
                    // marks the slide bar as the source. It drops a pending launch if the finger
                    // is over a different icon, and raises the strip if it is down.
                    case SlideBar.SlideBarAction.SLIDEBAR_ARRIVE:
                        Dispatcher.Invoke(DispatcherPriority.Send, new ThreadStart(delegate
                        {
                            if (isLeaveWhileShow)
                            {
                                isLeaveWhileShow = false;
                            }
                            if (xhDt != null)
                            {
                                xhDt.Stop();
                                xhDt = null;
                            }
                            tempMouseEnable = 1;
                            if (bordersList.Count > 0)
                            {
                                mouseX = sbData.bPosition;
                                int xNum = GetChoseBorderIndex(mouseX);
                                if (isDtmClick && choseBorder != xNum)
                                {
                                    isDtmClick = false;
                                }
                                if (choseBorder != xNum)
                                {
                                    if (this.launchTm != null)
                                    {
                                        this.launchTm.Stop();
                                    }
                                }
                            }
                            if (tm != null)
                            {
                                tm.Stop();
                            }
                            if (!isShow && !animating)
                            {
                                ToShow();
                            }
                        }));
                        break;
                    // Move raises the strip if it is down, as on arrival. Once the strip is shown,
                    // it follows the position and moves the highlight through GetMouseX. The
                    // collapse timer stays stopped while the finger is on the bar.
                    case SlideBar.SlideBarAction.SLIDEBAR_MOVE:
                        Dispatcher.Invoke(DispatcherPriority.Send, new ThreadStart(delegate
                        {
                            if (!isShow && !animating)
                            {
                                if (xhDt != null)
                                {
                                    xhDt.Stop();
                                    xhDt = null;
                                }
                                tempMouseEnable = 1;
                                if (bordersList.Count > 0)
                                {
                                    mouseX = sbData.bPosition;
                                    int xNum = GetChoseBorderIndex(mouseX);
                                    if (isDtmClick && choseBorder != xNum)
                                    {
                                        isDtmClick = false;
                                    }
                                    if (choseBorder != xNum)
                                    {
                                        if (this.launchTm != null)
                                        {
                                            this.launchTm.Stop();
                                        }
                                    }
                                }
                                if (tm != null)
                                {
                                    tm.Stop();
                                }
                                ToShow();
                            }
                            tempMouseEnable = 1;
                            mouseX = sbData.bPosition;
                            if (bordersList.Count > 0)
                            {
                                int xNum = GetChoseBorderIndex(mouseX);
                                if (isDtmClick && choseBorder != xNum)
                                {
                                    isDtmClick = false;
                                }
                            }
                            if (!isEdit)
                            {
                                if (tm != null)
                                {
                                    //停止菜单隐藏定时器
                                    tm.Stop();
                                }
                            }

                            if (isShow)
                            {
                                GetMouseX(mouseX);
                                if (tm != null)
                                {
                                    tm.Stop();
                                }
                            }
                        }));
                        break;
                    // During an animation, leave only sets isLeaveWhileShow for
                    // toShowDa_Completed. With the strip shown, a pending launch (isDtmClick) runs
                    // the chosen icon's StartUp unless an edit is in progress; without one, a 700
                    // ms delayed collapse is scheduled. Either way the strip then collapses and
                    // the selection is cleared.
                    case SlideBar.SlideBarAction.SLIDEBAR_LEAVE:
                        Dispatcher.Invoke(DispatcherPriority.Send, new ThreadStart(delegate
                        {
                            if (animating)
                            {
                                isLeaveWhileShow = true;
                            }
                            if (isShow)
                            {
                                if (!animating)
                                {
                                    //单击判断
                                    if (isDtmClick)
                                    {
                                        isDtmClick = false;
                                        if (this.launchTm != null)
                                        {
                                            this.launchTm.Stop();
                                        }
                                        if (tm != null)
                                        {
                                            tm.Stop();
                                        }
                                        // If picking or starting the icon throws, for example with
                                        // choseBorder at -2, the catch collapses the strip and
                                        // clears the selection instead.
                                        try
                                        {
                                            if (choseBorder >= iconList.Count)
                                                choseBorder = iconList.Count - 1;
                                            trackingMouseMove = false;
                                            if (!isEdit)
                                            {
                                                ((DesktopNavigatorBorder)bordersList[choseBorder]).StartUp();
                                            }
                                            if (choseBorder >= 0)
                                                IconReset(choseBorder);
                                        }
                                        catch
                                        {
                                            if (tm != null)
                                            {
                                                tm.Start();
                                            }
                                            isDtmClick = false;
                                            tempMouseEnable = 0;
                                            if (tm != null)
                                            {
                                                tm.Stop();
                                            }
                                            if (choseBorder >= 0)
                                                IconReset(choseBorder);
                                            ToHide();
                                            if (timerHide == 0 && tm != null)
                                            {
                                                tm.Start();
                                            }
                                            choseBorder = -2;
                                        }
                                        if (tm != null)
                                        {
                                            tm.Start();
                                        }
                                        isDtmClick = false;
                                        tempMouseEnable = 0;
                                    }
                                    else
                                    {
                                        //停止启动计时器
                                        if (this.launchTm != null)
                                        {
                                            this.launchTm.Stop();
                                        }
                                        if (tm != null)
                                        {
                                            tm.Stop();
                                            tm.Start();
                                        }
                                        xhDt = new DispatcherTimer();
                                        xhDt.Interval = TimeSpan.FromMilliseconds(700);
                                        xhDt.Tick += new EventHandler(xhDt_Tick);
                                        if (xhDt != null)
                                        {
                                            xhDt.Start();
                                        }
                                        if (choseBorder >= 0)
                                            IconReset(choseBorder);
                                    }
                                    isEdit = false;
                                    if (tm != null)
                                    {
                                        tm.Stop();
                                    }
                                    ToHide();
                                    if (timerHide == 0 && tm != null)
                                    {
                                        tm.Start();
                                    }
                                    choseBorder = -2;
                                }
                            }
                            else
                            {
                                if (tm != null)
                                {
                                    tm.Stop();
                                }
                            }

                        }));
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors from handling an action are shown to the user in a message box.
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Two ints, X then Y, laid out in sequence like a Win32 POINT.
        /// </summary>
        public struct POINT
        {
            public POINT(int x, int y)
            {
                this.X = x;
                this.Y = y;
            }

            public int X;
            public int Y;
        }
    }
}
