using System;

/// <summary>
/// 单例模式泛型父类
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class Singleton<T> where T : new()
{
    static T single = default(T);
    /// <summary>
    /// 单例
    /// </summary>
    public static T Ins
    {
        get
        {
            return Check();
        }
    }
    /// <summary>
    /// 检查
    /// </summary>
    /// <returns></returns>
    static T Check()
    {
        if (single == null)
        {
            single = Make();
        }
        return single;
    }
    /// <summary>
    /// 创建
    /// </summary>
    /// <returns></returns>
    static T Make()
    {
        return Activator.CreateInstance<T>();
    }
}
