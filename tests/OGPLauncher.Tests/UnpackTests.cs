/*
 * Tests xUnpack with zips built in fresh temp folders. One quest must overwrite an existing file,
 * create a nested entry's folder, and report both tips, full progress and one EndMsg. A quest on a
 * missing zip must never end, while the next queued quest still does. Parallel runs are off for
 * the assembly, since tests share singletons and settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UnpackTests
{
    static string NewFolder()
    {
        // A dashless GUID name keeps each folder unique.
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    static string MakeZip(string folder, Dictionary<string, string> entries)
    {
        string zipFile = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".zip");
        using (ZipArchive zip = ZipFile.Open(zipFile, ZipArchiveMode.Create))
        {
            foreach (KeyValuePair<string, string> entry in entries)
            {
                // Each key becomes an entry path, so a key with a slash makes a nested entry.
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry(entry.Key).Open()))
                {
                    writer.Write(entry.Value);
                }
            }
        }
        return zipFile;
    }

    [Fact]
    public void UnpackReplacesOldFilesKeepsSubFoldersAndReportsInOrder()
    {
        string folder = NewFolder();
        string zipFile = MakeZip(folder, new Dictionary<string, string> { { "OGP.exe", "new" }, { "Data/a.txt", "inner" } });
        // The older file is longer, so reading back exactly "new" shows it was replaced, not
        // partly overwritten.
        File.WriteAllText(Path.Combine(folder, "OGP.exe"), "an older and longer copy");
        List<string> tips = new List<string>();
        Progress progress = null;
        int ends = 0;
        ManualResetEvent done = new ManualResetEvent(false);

        // The trailing backslash is needed because xUnpack joins folder and entry name by
        // concatenation.
        xUnpack.Ins.Push(new UnpackQuest
        {
            name = "解压平台",
            targetFile = zipFile,
            targetFolder = folder + "\\",
            Tips = new List<string> { "解压文件中", "解压完成" },
            TipsMsg = tips.Add,
            ProgressMsg = p => progress = p,
            EndMsg = () => { ends++; done.Set(); }
        });

        Assert.True(done.WaitOne(10000));
        Assert.Equal("new", File.ReadAllText(Path.Combine(folder, "OGP.exe")));
        Assert.Equal("inner", File.ReadAllText(Path.Combine(folder, "Data", "a.txt")));
        Assert.Equal(new[] { "解压文件中", "解压完成" }, tips);
        // Two entries, so Max is 2 and Current must reach 2.
        Assert.Equal(2, progress.Max);
        Assert.Equal(progress.Max, progress.Current);
        Assert.Equal(1, ends);
    }

    [Fact]
    public void UnreadableZipNeverEndsAndLaterQuestsStillRun()
    {
        string folder = NewFolder();
        bool brokenEnded = false;
        ManualResetEvent nextDone = new ManualResetEvent(false);

        xUnpack.Ins.Push(new UnpackQuest
        {
            targetFile = Path.Combine(folder, "missing.zip"),
            targetFolder = folder + "\\",
            Tips = new List<string> { "", "" },
            EndMsg = () => brokenEnded = true
        });
        xUnpack.Ins.Push(new UnpackQuest
        {
            targetFile = MakeZip(folder, new Dictionary<string, string>()),
            targetFolder = folder + "\\",
            Tips = new List<string> { "", "" },
            EndMsg = () => nextDone.Set()
        });

        // Waiting on the second quest shows the worker survived the failure before checking that
        // the first never ended.
        Assert.True(nextDone.WaitOne(10000));
        Assert.False(brokenEnded);
    }
}
