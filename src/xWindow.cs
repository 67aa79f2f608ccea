/*
 * Keeps one window per type in a dictionary, loading and showing it on the first Open of that type
 * and returning the same cached instance afterwards.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 窗口管理
/// </summary>
public class xWindow : Singleton<xWindow>
{
    /// <summary>
    /// 窗口层级
    /// </summary>
    public enum Layer
    {
        Primary
    }

    Dictionary<Type, IWindow> windows = new Dictionary<Type, IWindow>();

    /// <summary>
    /// 打开窗口，同一类型只创建一次
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="layer">层级</param>
    /// <returns></returns>
    public T Open<T>(Layer layer) where T : IWindow
    {
        IWindow window;
        // On a cache hit Appear is not called again, so a window hidden through Disappear stays
        // hidden when reopened.
        if (!windows.TryGetValue(typeof(T), out window))
        {
            window = (IWindow)Resources.Load<T>();
            windows[typeof(T)] = window;
            window.Appear();
        }
        return (T)window;
    }
}
