/*
 * Runs queued unpack quests one at a time, in push order, on one background thread that the
 * constructor starts. Each quest reports its first tip and a progress object, then extracts every
 * entry. Only on success does it give its second tip and EndMsg; a failure is logged and the
 * worker moves on to the next quest.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Threading;

/// <summary>
/// 解压管理，任务依次在后台线程执行
/// </summary>
public class xUnpack : Singleton<xUnpack>
{
    BlockingCollection<UnpackQuest> quests = new BlockingCollection<UnpackQuest>();

    public xUnpack()
    {
        new Thread(Work) { IsBackground = true }.Start();
    }

    /// <summary>
    /// 加入任务
    /// </summary>
    /// <param name="quest"></param>
    public void Push(UnpackQuest quest)
    {
        quests.Add(quest);
    }

    void Work()
    {
        // Blocks while the queue is empty; adding is never closed, so this loop never ends.
        foreach (UnpackQuest quest in quests.GetConsumingEnumerable())
        {
            Unpack(quest);
        }
    }

    void Unpack(UnpackQuest quest)
    {
        if (quest.TipsMsg != null)
        {
            quest.TipsMsg(quest.Tips[0]);
        }
        try
        {
            using (ZipArchive zip = ZipFile.OpenRead(quest.targetFile))
            {
                // Handed over once and then advanced in place, so whoever holds it sees Current
                // climb to Max.
                Progress progress = new Progress();
                progress.Max = zip.Entries.Count;
                if (quest.ProgressMsg != null)
                {
                    quest.ProgressMsg(progress);
                }
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    // Plain concatenation, so targetFolder needs a trailing separator.
                    string path = quest.targetFolder + entry.FullName;
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    // An empty Name marks a folder entry, which only needs its directory created.
                    if (!string.IsNullOrEmpty(entry.Name))
                    {
                        entry.ExtractToFile(path, true);
                    }
                    progress.Current++;
                }
            }
        }
        catch (Exception e)
        {
            xIO.Log("解压失败: " + quest.name + " " + e.Message);
            return;
        }
        if (quest.TipsMsg != null)
        {
            quest.TipsMsg(quest.Tips[1]);
        }
        if (quest.EndMsg != null)
        {
            quest.EndMsg();
        }
    }
}
