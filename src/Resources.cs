using System;
using System.Windows.Forms;
/// <summary>
/// 资源加载
/// </summary>
public class Resources
{
    /// <summary>
    /// 通用加载
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static object Load<T>()
	{
		return Create(typeof (T));
	}

	/// <summary>
	/// 创建
	/// </summary>
	/// <param name="t"></param>
	/// <returns></returns>
	static object Create(Type t)
	{
		try
		{
			return Activator.CreateInstance(t);
		}
		catch (Exception e)
		{
			MessageBox.Show(e.Message);
		}

		return null;
	}
}
