/*
 * Disk helpers used by the updater: file MD5 hashing, existence checks, file creation with parent
 * folders, a path splitter, an in-use probe through kernel32, and an append-only log. Log is
 * static and keeps one shared FileStream open after its first call; the other members are reached
 * through the singleton instance. Failures are mostly caught and turned into empty strings, null
 * or message boxes rather than exceptions.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// 硬盘文件管理类
/// </summary>
public class xIO : Singleton<xIO>
{
    static FileStream logStream;
    /// <summary>
    /// Flags for _lopen: read-write access with no sharing restriction. HFILE_ERROR is the value
    /// _lopen returns when it fails.
    /// </summary>
    private const int OF_READWRITE = 2;
    
    private const int OF_SHARE_DENY_NONE = 0x40;
    private const int HFILE_ERROR = -1;

    [DllImport("kernel32.dll")]
    private static extern int _lopen(string lpPathName, int iReadWrite);


    [DllImport("kernel32.dll")]
    private static extern bool CloseHandle(IntPtr hObject);

    /// <summary>
    /// 检查文件是否被使用中
    /// </summary>
    /// <param name="launcherFile"></param>
    /// <returns></returns>
    public bool ExecuteCheck(string launcherFile)
    {
        // Returns true when the file can be opened for read-write, and false when _lopen fails,
        // for example because the file is missing or locked by another process.
        int ptr = _lopen(launcherFile, OF_READWRITE | OF_SHARE_DENY_NONE);
        CloseHandle(new IntPtr(ptr));
        if (ptr == HFILE_ERROR)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 创建新文件，有路径
    /// </summary>
    /// <param name="path">路径</param>
    public FileStream Create(string path)
    {
        // Creates a missing parent folder, then opens the file with OpenOrCreate, so existing
        // content stays and callers must truncate it. A path ending in a separator has an empty
        // Name, and null is returned after the folder is created.
        FileInfo mFInfo = new FileInfo(path);

        DirectoryInfo mDir = mFInfo.Directory;
        if (!Directory.Exists(mDir.FullName))
        {
            Directory.CreateDirectory(mDir.FullName);
        }
        if (string.IsNullOrEmpty(mFInfo.Name))
        {
            MessageBox.Show("文件路径格式错误: " + mDir.FullName);
            return null;
        }
        return mFInfo.Open(FileMode.OpenOrCreate);
    }
    /// <summary>
    /// 查看是否存在
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public bool Exist(string filePath)
    {
        FileInfo mFInfo = new FileInfo(filePath);

        // A path with no file name counts as absent, and a directory never counts because
        // File.Exists is false for directories.
        if (string.IsNullOrEmpty(mFInfo.Name))
        {
            return false;
        }
        if (File.Exists(mFInfo.FullName))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 检查文件的MD5
    /// </summary>
    /// <param name="srcStream"></param>
    /// <returns></returns>
    public string CheckMD5(Stream srcStream)
    {
        string str = "";
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

        try
        {
            // Produces an upper-case hex digest without dashes; for example, bytes 0A FF become
            // 0A-FF and then 0AFF. On error an empty string is returned after a message box.
            str = BitConverter.ToString(md5.ComputeHash(srcStream)).Replace("-", "");
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }

        return str;
    }

    /// <summary>
    /// 检查文件的MD5
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public string CheckMD5(string fileName)
    {

        FileInfo mFInfo = new FileInfo(fileName);

        // Every failure path returns an empty string: no file name, a missing folder, or an open
        // or read error, which is logged instead of shown.
        if (string.IsNullOrEmpty(mFInfo.Name))
        {
            return "";
        }
        if (!Directory.Exists(mFInfo.DirectoryName))
        {
            Log("MD5验证，文件夹异常：" + fileName);
            return "";
        }

        string str = "";
        FileStream fs = null;
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        try
        {
            // FileShare.ReadWrite lets the hash run while another process has the file open for
            // writing.
            fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            byte[] data = md5.ComputeHash(fs);
            str = BitConverter.ToString(data).Replace("-", "");
        }
        catch (IOException ex)
        {
            Log(" IO 警告：" + ex.Message);
        }
        catch (Exception e)
        {
            Log("MD5校验警告：" + e.Message);
        }
        finally
        {
            if (fs != null)
            {
                fs.Close();
            }
        }
        return str;
    }

    /// <summary>
    /// 创建新文件，无路径
    /// </summary>
    /// <param name="folder">文件夹路径</param>
    /// <param name="fileName">文件名称</param>
    /// <param name="size">文件大小</param>
    public FileStream Create(string folder, string fileName, long size = 0)
    {
        // folder must end with a separator, because the two parts are joined directly.
        string filePath = folder + fileName;
        if (Verify(filePath) == null)
        {
            return null;
        }
        if (string.IsNullOrEmpty(fileName))
        {
            return null;
        }
        if (!Directory.Exists(folder))
        {
            Directory.CreateDirectory(folder);
        }

        // OpenOrCreate keeps the existing bytes of a file that is already there.
        return File.Open(filePath, FileMode.OpenOrCreate);
    }

    /// <summary>
    /// 校验文件
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public FInfo Verify(string filePath)
    {
        // Splits on forward slashes only. For example, a/b/c.txt gives fileName c.txt and folder
        // a/b/, while a/b/ gives an empty fileName and folder a/b/. A backslash path becomes a
        // single part, so fileName is the whole string and folder is empty.
        string[] temp = filePath.Split('/');
        if (temp.Length == 0)
        {
            MessageBox.Show("错误的路径: " + filePath);
            return null;
        }
        FInfo mF = new FInfo();
        mF.fileName = temp[temp.Length - 1];
        if (string.IsNullOrEmpty(mF.fileName))
        {
            mF.folder = filePath;
        }
        else
        {
            // LastIndexOf finds the trailing name, so folder keeps its closing slash.
            int index = filePath.LastIndexOf(mF.fileName);
            mF.folder = filePath.Substring(0, index);
        }
        return mF;
    }

    public static void Log(string data)
    {
        try
        {
            Console.WriteLine(data);
            // The Log folder is created on any call where it is missing; the stream itself is
            // opened only once and then reused.
            string dir = OGPFolder.CURRENT + "Log";
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            if (logStream == null)
            {
                logStream = File.Open(OGPFolder.CURRENT + @"Log\log.txt", FileMode.OpenOrCreate);
                logStream.Flush();
            }
            // Seeks to the end before every write, so text from earlier runs is kept and each line
            // is appended.
            logStream.Seek(0, SeekOrigin.End);
            data += Environment.NewLine;
            byte[] buffer = Encoding.UTF8.GetBytes(data);
            logStream.Write(buffer, 0, buffer.Length);
        }
        catch (Exception e)
        {
            // Logging failures are shown in a message box rather than thrown to the caller.
            MessageBox.Show(e.ToString());
        }
    }
}

/// <summary>
/// 文件校验信息
/// </summary>
public class FInfo
{
    public string folder;
    public string fileName;
    /// <summary>
    /// Not set by Verify, so it stays 0 on the objects Verify returns.
    /// </summary>
    public long fileLength;
}
