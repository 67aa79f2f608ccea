/*
 * Static state shared across the update steps: the old and new launcher files, the old launcher's
 * hash, this process and the parsed version data.
 */
using System.Diagnostics;
using System.IO;

public class Global
{
    public static string OldLauncherMD5 = "";
    public static FileInfo OldLauncher;
    public static FileInfo NewLauncher;
    public static Process SelfProcess;
    public static PackInfo VERSION;
}
