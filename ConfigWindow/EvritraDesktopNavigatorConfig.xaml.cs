/*
 * A settings window for a separate navigator process. It keeps an XML settings file in the user's
 * application-data folder, shows the light and mouse options as check boxes, and lets the user
 * start or stop that process. On load, InitConfigFile creates or repairs the file and writes the
 * system language into it. The window then reads the file and the slide-bar status into fields,
 * ControlLoad copies them to the check boxes, and InitLanguage loads the localized labels. A 100
 * ms timer polls the process list and swaps the on and off buttons to match. OK and Restore
 * Default write the file, pass changes on through the slide-bar object and through window messages
 * sent to the navigator's window, found by its title, and then close.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;


namespace ConfigWindow
{
    public partial class Window1 : Window
    {

        /// <summary>
        /// Every caller passes a null class name, so the match is by window title alone;
        /// IntPtr.Zero comes back when no such window exists, and each caller checks for that
        /// before sending.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);

        [DllImport("User32.dll", EntryPoint = "FindWindowEx")]
        private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        /// <summary>
        /// Used to deliver the custom Message ids to the navigator's window; SendMessage waits
        /// until the target window has handled the message.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wparm, IntPtr lparm, ref bool handle);


        /// <summary>
        /// Returns the system default locale id as an integer, which GetLanguage turns into one of
        /// the language names that InitCiRm understands.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "GetSystemDefaultLCID")]
        private static extern Int32 GetSystemDefaultLCID();


       

        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that pumps messages, here the WPF UI
        /// thread, so timer1_Tick can touch the buttons directly.
        /// </summary>
        System.Windows.Forms.Timer timer1 = new System.Windows.Forms.Timer();

        /// <summary>
        /// Every read and write of the settings goes through this one path, under the roaming
        /// application-data folder.
        /// </summary>
        public string xmlPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\LenovoDesktopNavigator\DesktopNavigatorConfig.ldn";
        private string launchtime = "";
        /// <summary>
        /// Holds "0" or "1" as read at load; btnOK_Click compares the check box against it so it
        /// only rewrites the mouse node and sends the message when the setting actually changed.
        /// </summary>
        private string mouseState = "";
        private bool isMouseEnable = false;
        /// <summary>
        /// Set from the slide-bar status in Window_Loaded, not from the file's light node.
        /// </summary>
        private bool isOpenLight = false;
        private string language = "";
        /// <summary>
        /// Starts as the invariant culture and is replaced by InitCiRm when the configured language
        /// matches a known name.
        /// </summary>
        public CultureInfo ci = new CultureInfo("");
        private Assembly assembly = Assembly.GetExecutingAssembly();
        /// <summary>
        /// Stays null until InitCiRm matches a language name; ReadResources relies on it being set.
        /// </summary>
        public System.Resources.ResourceManager rm;
        /// <summary>
        /// While true, the handlers that start or stop the navigator process do nothing; the code
        /// sets it around its own control updates.
        /// </summary>
        private bool isLoad = false;

        public SBarHook.SlideBar slideBar;
        /// <summary>
        /// Message ids passed to SendMessage for the navigator's window; the mouse message carries
        /// the new mouse state in wParam (1 or zero).
        /// </summary>
        public class Message
        {
            public const int WM_USER = 0x400;
            public const int WM_SLIDEBAR_MOUSE = 0x1407;
            public const int WM_LDN_CLOSE = 0x1408;
        }
        public Window1()
        {
            InitializeComponent();

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            // Runs first so the file exists and its language node already holds the current system
            // language before anything reads it.
            InitConfigFile();
           // Created before the try block below, because GetSlideBarStatus is called on it there.
           slideBar = new SBarHook.SlideBar(false);


            // The timer keeps ticking for the window's lifetime; each tick rechecks the process
            // list and resets isLoad to false.
            timer1.Enabled = true;

            timer1.Tick += new EventHandler(timer1_Tick);

            timer1.Interval = 100;

            timer1.Start();

            // Sets the starting button state at once, before the first tick corrects it 100 ms
            // later.
            Process[] p = Process.GetProcessesByName("DesktopNavigator");
            if (p.Length > 0)
            {
                isLoad = true;
                offButton.Visibility = System.Windows.Visibility.Visible;
                offButton.IsEnabled = true;

            }
            else
            {
                isLoad = true;
                onButton.Visibility = System.Windows.Visibility.Visible;

                offButton.IsEnabled = true;
            }

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                // Any failure in here (missing file or node, slide-bar error) is swallowed, which
                // leaves isLoad true and the check boxes at their XAML defaults until the first
                // timer tick.
                doc.Load(xmlPath);
                XmlElement root = doc.DocumentElement;
                XmlNode node = root.SelectSingleNode("//language");
                language = node.InnerText;
                launchtime = root.SelectSingleNode("//launchDuration").InnerText;
                byte light = 0;
                // The light check box reflects the slide-bar's live status: any non-zero byte
                // counts as on.
                slideBar.GetSlideBarStatus(1, ref light);

                if (light > 0)
                {
                    isOpenLight = true;
                }
                else
                {
                    isOpenLight = false;
                }
 

                // Anything other than exactly "1" in the mouse node counts as disabled and is
                // recorded as "0".
                if (root.SelectSingleNode("//mouse").InnerText == "1")
                {
                    isMouseEnable = true;
                    mouseState = "1";
                }
                else
                {
                    isMouseEnable = false;
                    mouseState = "0";
                }

                // Runs with isLoad still true, so check-box events raised while setting IsChecked
                // cannot start or stop the process.
                ControlLoad();
                isLoad = false;

            }
            catch (Exception)
            { }
            // Called outside the try, so the labels are localized even when reading the settings
            // above failed.
            InitLanguage();

        }

        /// <summary>
        /// Every 100 ms, makes the visible button match reality: off when a process with this name
        /// runs, on otherwise. isLoad is held true during the swap and cleared at the end.
        /// </summary>
        void timer1_Tick(object sender, EventArgs e)
        {
            Process[] p = Process.GetProcessesByName("DesktopNavigator");
            if (p.Length > 0)
            {
                isLoad = true;
                offButton.IsEnabled = true;
                offButton.Visibility = System.Windows.Visibility.Visible;

                onButton.IsEnabled = false;
                onButton.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                isLoad = true;
                onButton.Visibility = System.Windows.Visibility.Visible;

                onButton.IsEnabled = true;

                offButton.Visibility = System.Windows.Visibility.Hidden;
                offButton.IsEnabled = false;

            }

            isLoad = false;
        }




        /// <summary>
        /// Copies the fields that Window_Loaded filled into the two check boxes; it does not read
        /// the file itself.
        /// </summary>
        public void ControlLoad()
        {
            if (isOpenLight)
            {
                cbLight.IsChecked = true;
            }
            else
            {
                cbLight.IsChecked = false;
            }
            if (isMouseEnable)
            {
                cbMouse.IsChecked = true;
            }
            else
            {
                cbMouse.IsChecked = false;
            }

        }

        /// <summary>
        /// Resets the file to fixed defaults: language "Chinese", light "1", mouse "0" and
        /// launchDuration "1000". The language value is overwritten again by InitConfigFile the
        /// next time the window loads. Any exception leaves the file unsaved and the window open,
        /// though calls already made before the failure stay in effect.
        /// </summary>
        private void btnRestoreDefault_Click(object sender, RoutedEventArgs e)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(xmlPath);
                XmlElement root = doc.DocumentElement;
                XmlNode node = root.SelectSingleNode("//language");
                node.InnerText = "Chinese";
                XmlNode lightNode = root.SelectSingleNode("//light");
                lightNode.InnerText = "1";

                XmlNode mouseNode = root.SelectSingleNode("//mouse");
                mouseNode.InnerText = "0";

                // Without the "//" prefix this finds only a direct child of the root, which is
                // where InitConfigFile places the node.
                XmlNode launchDurationNode = root.SelectSingleNode("launchDuration");
                launchDurationNode.InnerText = "1000";
                // Tells a running navigator to turn the mouse setting off (wParam zero), matching
                // the "0" just written.
                IntPtr hwnd = FindWindow(null, "EvritraDesktopNavigator");
                if (!hwnd.Equals(IntPtr.Zero))
                {
                    bool handle = true;
                    SendMessage(hwnd, Message.WM_SLIDEBAR_MOUSE, IntPtr.Zero, IntPtr.Zero, ref handle);
                }
                // Turns the light on, matching the "1" written above.
                slideBar.SetSlideBarStatus(1, 1);
                // Saved only after all node edits succeed, so a missing node aborts without
                // writing a partial file.
                doc.Save(xmlPath);
                Close();
            }
            catch (Exception) { }



        }

        /// <summary>
        /// Writes the check-box state back to the file and applies it live, then closes. The window
        /// stays open if anything throws, for example when a node is missing.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(xmlPath);
                XmlElement root = doc.DocumentElement;
                // The light setting is written and applied every time, whether or not it changed.
                if (cbLight.IsChecked == true)
                {
                    root.SelectSingleNode("//light").InnerText = "1";
                    slideBar.SetSlideBarStatus(1, 1);
                }
                else
                {
                    root.SelectSingleNode("//light").InnerText = "0";
                    slideBar.SetSlideBarStatus(1, 0);
                }

                if (cbMouse.IsChecked == true)
                {
                    // Example: the file had mouse "0" and the user checked the box; the node
                    // becomes "1" and wParam 1 is sent. If the file already had "1", nothing is
                    // written or sent.
                    if (mouseState == "0")
                    {
                        root.SelectSingleNode("//mouse").InnerText = "1";
                        IntPtr hwnd = FindWindow(null, "EvritraDesktopNavigator");
                        if (!hwnd.Equals(IntPtr.Zero))
                        {
                            bool handle = true;
                            SendMessage(hwnd, Message.WM_SLIDEBAR_MOUSE, new IntPtr(1), IntPtr.Zero, ref handle);
                        }
                    }
                }
                else
                {
                    if (mouseState == "1")
                    {
                        root.SelectSingleNode("//mouse").InnerText = "0";
                        IntPtr hwnd = FindWindow(null, "EvritraDesktopNavigator");
                        if (!hwnd.Equals(IntPtr.Zero))
                        {
                            bool handle = true;
                            SendMessage(hwnd, Message.WM_SLIDEBAR_MOUSE, IntPtr.Zero, IntPtr.Zero, ref handle);
                        }
                    }
                }
                // Only reached if every step above succeeded.
                doc.Save(xmlPath);
                Close();
            }
            catch (Exception) { }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Reads the language node's first child, its text node, and uses it to choose the culture
        /// and resource set before filling in the labels. An empty node or an unknown name throws
        /// inside the try and leaves the XAML labels unchanged.
        /// </summary>
        public void InitLanguage()
        {
            string configLanguage;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(xmlPath);
                XmlElement root = doc.DocumentElement;
                XmlNode node = root.SelectSingleNode("//language");
                XmlNode node1 = node.ChildNodes[0];
                configLanguage = node1.InnerText;
                InitCiRm(configLanguage);
                ReadResources();
            }
            catch (Exception) { }

        }

 

        /// <summary>
        /// Maps a language name from GetLanguage to a culture and the base name of an embedded
        /// resource set; for example "Chinese(Traditional)" gives zh-CHT and
        /// ConfigWindow.ComplexChinese. The checks are independent ifs and at most one can match.
        /// An unknown name leaves ci and rm as they were.
        /// </summary>
        public void InitCiRm(string language)
        {
            if (language == "Chinese")
            {
                ci = new CultureInfo("zh-CN");
                rm = new System.Resources.ResourceManager("ConfigWindow.Chinese", Assembly.GetExecutingAssembly());
            }
            if (language == "Chinese(Traditional)")
            {
                ci = new CultureInfo("zh-CHT");
                rm = new System.Resources.ResourceManager("ConfigWindow.ComplexChinese", Assembly.GetExecutingAssembly());
            }
            if (language == "English")
            {
                ci = new CultureInfo("en");
                rm = new System.Resources.ResourceManager("ConfigWindow.English", Assembly.GetExecutingAssembly());
            }
            if (language == "French")
            {
                ci = new CultureInfo("fr");
                rm = new System.Resources.ResourceManager("ConfigWindow.French", Assembly.GetExecutingAssembly());
            }
            if (language == "German")
            {
                ci = new CultureInfo("de");
                rm = new System.Resources.ResourceManager("ConfigWindow.German", Assembly.GetExecutingAssembly());
            }
            if (language == "Spanish")
            {
                ci = new CultureInfo("es");
                rm = new System.Resources.ResourceManager("ConfigWindow.Spanish", Assembly.GetExecutingAssembly());
            }
            if (language == "Italian")
            {
                ci = new CultureInfo("it");
                rm = new System.Resources.ResourceManager("ConfigWindow.Italian", Assembly.GetExecutingAssembly());
            }
            if (language == "Japanese")
            {
                ci = new CultureInfo("ja");
                rm = new System.Resources.ResourceManager("ConfigWindow.Japanese", Assembly.GetExecutingAssembly());
            }
            if (language == "Korean")
            {
                ci = new CultureInfo("ko");
                rm = new System.Resources.ResourceManager("ConfigWindow.Korean", Assembly.GetExecutingAssembly());
            }
            if (language == "Russian")
            {
                ci = new CultureInfo("ru");
                rm = new System.Resources.ResourceManager("ConfigWindow.Russian", Assembly.GetExecutingAssembly());
            }
            if (language == "Portuguese")
            {
                ci = new CultureInfo("pt");
                rm = new System.Resources.ResourceManager("ConfigWindow.Portuguese", Assembly.GetExecutingAssembly());
            }
            if (language == "Brazilian-Portuguese")
            {
                ci = new CultureInfo("pt-BR");
                rm = new System.Resources.ResourceManager("ConfigWindow.Brazilian-Portuguese", Assembly.GetExecutingAssembly());
            }
            if (language == "Dutch")
            {
                ci = new CultureInfo("nl");
                rm = new System.Resources.ResourceManager("ConfigWindow.Dutch", Assembly.GetExecutingAssembly());
            }
            if (language == "Czech")
            {
                ci = new CultureInfo("cs");
                rm = new System.Resources.ResourceManager("ConfigWindow.Czech", Assembly.GetExecutingAssembly());
            }
            if (language == "Danish")
            {
                ci = new CultureInfo("da");
                rm = new System.Resources.ResourceManager("ConfigWindow.Danish", Assembly.GetExecutingAssembly());
            }
            if (language == "Greek")
            {
                ci = new CultureInfo("el");
                rm = new System.Resources.ResourceManager("ConfigWindow.Greek", Assembly.GetExecutingAssembly());
            }
            if (language == "Hungarian")
            {
                ci = new CultureInfo("hu");
                rm = new System.Resources.ResourceManager("ConfigWindow.Hungarian", Assembly.GetExecutingAssembly());
            }
            if (language == "Norwegian")
            {
                ci = new CultureInfo("no");
                rm = new System.Resources.ResourceManager("ConfigWindow.Norwegian", Assembly.GetExecutingAssembly());
            }
            if (language == "Swedish")
            {
                ci = new CultureInfo("sv");
                rm = new System.Resources.ResourceManager("ConfigWindow.Swedish", Assembly.GetExecutingAssembly());
            }
            if (language == "Turkish")
            {
                ci = new CultureInfo("tr");
                rm = new System.Resources.ResourceManager("ConfigWindow.Turkish", Assembly.GetExecutingAssembly());
            }
            if (language == "Finnish")
            {
                ci = new CultureInfo("fi");
                rm = new System.Resources.ResourceManager("ConfigWindow.Finnish", Assembly.GetExecutingAssembly());
            }
            if (language == "Polish")
            {
                ci = new CultureInfo("pl");
                rm = new System.Resources.ResourceManager("ConfigWindow.Polish", Assembly.GetExecutingAssembly());
            }
        }

        /// <summary>
        /// Looks up each control's label by its control name as the key, using ci; if rm is still
        /// null this throws a NullReferenceException, which InitLanguage catches.
        /// </summary>
        public void ReadResources()
        {
            cbLight.Content = rm.GetString("cbLight", ci);
            btnCancel.Content = rm.GetString("btnCancel", ci);
            btnOK.Content = rm.GetString("btnOK", ci);
            btnRestoreDefault.Content = rm.GetString("btnRestoreDefault", ci);
            cbMouse.Content = rm.GetString("cbMouse", ci);


        }

        private void cmbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

       

        /// <summary>
        /// Launches the navigator executable from this program's startup folder, unless isLoad
        /// shows the change came from code.
        /// </summary>
        private void checkBox1_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!isLoad)
                {
                    ProcessStartInfo psi = new ProcessStartInfo();
                    psi.FileName = System.Windows.Forms.Application.StartupPath + "\\DesktopNavigator.exe";
                    psi.WorkingDirectory = System.Windows.Forms.Application.StartupPath;
                    Process.Start(psi);
                }

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Asks a running navigator window to close with the close message; it does nothing while
        /// isLoad is set or when no window has that title.
        /// </summary>
        private void isStart_Unchecked(object sender, RoutedEventArgs e)
        {
            WinTaskBar w = new WinTaskBar();
            try
            {
                if (!isLoad)
                {
                    IntPtr hwnd = FindWindow(null, "EvritraDesktopNavigator");
                    if (!hwnd.Equals(IntPtr.Zero))
                    {
                        bool handle = true;
                        SendMessage(hwnd, Message.WM_LDN_CLOSE, IntPtr.Zero, IntPtr.Zero, ref handle);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }

        /// <summary>
        /// Makes sure a well-formed settings file exists and refreshes its language from the system
        /// on every call.
        /// </summary>
        public void InitConfigFile()
        {

            if (File.Exists(xmlPath))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                try
                {
                    // A file that fails to parse is handled in the catch below; after it is
                    // deleted, the recursive call finds no file and takes the else branch.
                    doc.Load(xmlPath);
                }
                catch (Exception)
                {
                    //a corrupt file is written anew with the defaults
                    File.Delete(xmlPath);
                    InitConfigFile();
                    return;
                }
                XmlElement root = doc.DocumentElement;
                // Appends a language node to the root when it is missing, so later lookups of that
                // node succeed.
                XmlNode node = root.SelectSingleNode("//language") ?? root.AppendChild(doc.CreateElement("language"));
                // The system language always replaces whatever language was stored, including the
                // value written by Restore Default.
                node.InnerText = GetLanguage();
                doc.Save(xmlPath);
            }
            else
            {
                // A fresh file gets light "1", the system language, mouse "0" and launchDuration
                // "1000" under a single root element.
                XmlDocument doc = new XmlDocument();
                XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(xmldecl);

                XmlElement root = doc.CreateElement("DesktopNavigator");
                doc.AppendChild(root);

                XmlElement light = doc.CreateElement("light");
                light.InnerText = "1";
                XmlElement language = doc.CreateElement("language");
                language.InnerText = GetLanguage();
                XmlElement mouse = doc.CreateElement("mouse");
                mouse.InnerText = "0";
                XmlElement launchDuration = doc.CreateElement("launchDuration");
                launchDuration.InnerText = "1000";
                root.AppendChild(light);
                root.AppendChild(language);
                root.AppendChild(mouse);
                root.AppendChild(launchDuration);

                // The folder must exist before Save, or writing the new file would fail.
                if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\LenovoDesktopNavigator"))
                {
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\LenovoDesktopNavigator");
                }
                doc.Save(xmlPath);


            }
        }

        public string GetLanguage()
        {
            //LANGID
            //0x0404 Chinese (Traditional)
            //0x0804 Chinese (Simplified)
            //0x0409 English
            string languageID = GetSystemDefaultLCID().ToString();
            // Any locale id not listed below keeps this English default.
            string language = "English";

            if (languageID == "2052")
            {
                language = "Chinese";
            }
            else if (languageID == "1028" || languageID == "3076")
            {
                // Two locale ids map to traditional Chinese; for example 3076 gives
                // "Chinese(Traditional)", which InitCiRm turns into zh-CHT.
                language = "Chinese(Traditional)";
            }
            else if (languageID == "1033")
            {
                language = "English";
            }
            else if (languageID == "1036")
            {
                language = "French";
            }
            else if (languageID == "1031")
            {
                language = "German";
            }
            else if (languageID == "3082")
            {
                language = "Spanish";
            }
            else if (languageID == "1040")
            {
                language = "Italian";
            }
            else if (languageID == "1041")
            {
                language = "Japanese";
            }
            else if (languageID == "1042")
            {
                language = "Korean";
            }
            else if (languageID == "1049")
            {
                language = "Russian";
            }
            else if (languageID == "2070")
            {
                language = "Portuguese";
            }
            else if (languageID == "1046")
            {
                language = "Brazilian-Portuguese";
            }
            else if (languageID == "1043")
            {
                language = "Dutch";
            }
            else if (languageID == "1029")
            {
                language = "Czech";
            }
            else if (languageID == "1030")
            {
                language = "Danish";
            }
            else if (languageID == "1032")
            {
                language = "Greek";
            }
            else if (languageID == "1038")
            {
                language = "Hungarian";
            }
            else if (languageID == "2068" || languageID == "1044")
            {
                // Both Norwegian locale ids, 2068 and 1044, map to the same name.
                language = "Norwegian";
            }
            else if (languageID == "1053")
            {
                language = "Swedish";
            }
            else if (languageID == "1055")
            {
                language = "Turkish";
            }
            else if (languageID == "1035")
            {
                language = "Finnish";
            }
            else if (languageID == "1045")
            {
                language = "Polish";
            }
            return language;
        }

        /// <summary>
        /// Stops the navigator by sending the close message to its window, then sets the slide-bar
        /// status and hides the off button. If the process keeps running, the next timer tick shows
        /// the off button again.
        /// </summary>
        private void CloseApp(object sender, System.Windows.RoutedEventArgs e)
        {
            WinTaskBar w = new WinTaskBar();
            try
            {
                if (!isLoad)
                {
                    IntPtr hwnd = FindWindow(null, "EvritraDesktopNavigator");
                    if (!hwnd.Equals(IntPtr.Zero))
                    {
                        bool handle = true;
                        SendMessage(hwnd, Message.WM_LDN_CLOSE, IntPtr.Zero, IntPtr.Zero, ref handle);
                        // The status change is made only when the window was found and the message
                        // was sent.
                        slideBar.SetSlideBarStatus((byte)SBarHook.SlideBarState.NOTACTIVE, 32);
                    }
                    offButton.Visibility = System.Windows.Visibility.Hidden;
                    offButton.IsEnabled = false;

                }


            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Starts the navigator from this program's startup folder and swaps the buttons straight
        /// away, without waiting for the process to appear. The timer then matches the buttons to
        /// the real process list on its next tick.
        /// </summary>
        private void StartApp(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (!isLoad)
                {
                    ProcessStartInfo psi = new ProcessStartInfo();
                    psi.FileName = System.Windows.Forms.Application.StartupPath + "\\DesktopNavigator.exe";
                    psi.WorkingDirectory = System.Windows.Forms.Application.StartupPath;
                    Process.Start(psi);

                    // If the start did not produce a running process, the next tick swaps the
                    // buttons back.
                    offButton.IsEnabled = true;
                    offButton.Visibility = System.Windows.Visibility.Visible;

                    onButton.IsEnabled = false;
                    onButton.Visibility = System.Windows.Visibility.Hidden;

                }

            }
            catch (Exception)
            {
            }
        }
    }
}
