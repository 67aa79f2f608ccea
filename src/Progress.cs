using System;

/// <summary>
/// 进度
/// </summary>
public class Progress
{
    /// <summary>
    /// 文件总长度
    /// </summary>
    public long Sum = 0;
    /// <summary>
    /// 当前长度
    /// </summary>
    public long Current = 0;
    /// <summary>
    /// 最大值
    /// </summary>
    public long Max = 100;

    public void Clear()
    {
        Sum = 0;
        Current = 0;
        Max = 100;
    }

    /// <summary>
    /// Shows a full bar: Current equals Max at 100, and Sum is reset.
    /// </summary>
    public void Maximum()
    {
        Sum = 0;
        Current = 100;
        Max = 100;
    }
}
