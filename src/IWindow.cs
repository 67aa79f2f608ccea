/// <summary>
/// 窗口接口
/// </summary>
public interface IWindow
{
    /// <summary>
    /// 显示
    /// </summary>
    void Appear();
    /// <summary>
    /// 隐藏
    /// </summary>
    void Disappear();
}
