/// <summary>
/// 启动器
/// </summary>
public class OGPStarter
{
}
