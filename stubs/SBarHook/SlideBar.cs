// Stand-in for SBarHook, the driver library of the Lenovo touch slide bar (a device these machines lack).
// It holds only the members the settings window and the navigator call; no device is here, so nothing raises sbArriveEvent.
using System.Collections.Generic;

namespace SBarHook
{
    /// <summary>
    /// 滑条事件委托
    /// </summary>
    /// <param name="sbData">滑条数据</param>
    public delegate void SlideBarEventHandler(SlideBar.SlideBarData sbData);

    /// <summary>
    /// 滑条状态
    /// </summary>
    public enum SlideBarState
    {
        NOTACTIVE = 1
    }

    /// <summary>
    /// 触摸滑条
    /// </summary>
    public class SlideBar
    {
        /// <summary>
        /// 滑条数据
        /// </summary>
        public class SlideBarData
        {
            public byte bAction;
            public byte bPosition;
        }

        /// <summary>
        /// 滑条动作
        /// </summary>
        public enum SlideBarAction
        {
            SLIDEBAR_ARRIVE,
            SLIDEBAR_MOVE,
            SLIDEBAR_LEAVE
        }

        /// <summary>
        /// 滑条触摸事件
        /// </summary>
        public event SlideBarEventHandler sbArriveEvent;

        private Dictionary<byte, byte> status = new Dictionary<byte, byte>();

        public SlideBar(bool isHook)
        {
        }

        public void GetSlideBarStatus(byte type, ref byte value)
        {
            status.TryGetValue(type, out value);
        }

        public void SetSlideBarStatus(byte type, byte value)
        {
            status[type] = value;
        }
    }
}
