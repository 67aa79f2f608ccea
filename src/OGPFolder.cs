/*
 * Base paths computed once, when the type is first used. CURRENT and TEMP end with a separator, so
 * callers append bare file names to them. CURRENT joins with a backslash, while the other folders
 * use forward slashes under the current directory.
 */
using System;
using System.IO;


public class OGPFolder
{
    public static readonly string CURRENT = Environment.CurrentDirectory + "\\";
    public static readonly string TEMP = System.IO.Path.GetTempPath();
    public static readonly string DEFAULTINSTALL = @"C:/Program Files (x86)/Northwind Studio/";
    public static readonly string USERLOCAL = Directory.GetCurrentDirectory() + "/local/";
    public static readonly string DOWNLOAD = Directory.GetCurrentDirectory() + "/OGPApps/Download/";
    public static readonly string DOWNLOAD2 = Directory.GetCurrentDirectory() + "/Download/";

    public static readonly string ANDROIDSIM = Directory.GetCurrentDirectory() + "/AndroidSim/";
}
