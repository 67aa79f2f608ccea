using System;
using System.Collections.Generic;

/// <summary>
/// 解压任务
/// </summary>
public class UnpackQuest
{
    public string name;
    /// <summary>
    /// 压缩包
    /// </summary>
    public string targetFile;
    /// <summary>
    /// 解压目录
    /// </summary>
    public string targetFolder;
    /// <summary>
    /// 开始、完成提示
    /// </summary>
    public List<string> Tips;
    public Action<string> TipsMsg;
    public Action<Progress> ProgressMsg;
    public Action EndMsg;
}
