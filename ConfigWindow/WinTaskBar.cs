namespace ConfigWindow
{
    /// <summary>
    /// 任务栏
    /// </summary>
    public class WinTaskBar
    {
    }
}
