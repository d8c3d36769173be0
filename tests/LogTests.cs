/*
 * Checks that the static Log writes entries at the Information, Warning and Error levels to the
 * file at Log.FilePath, in plain, formatted and exception-bearing forms.
 */
using System;
using System.IO;
using Telravio.Simulator.Update.Common;
using Xunit;

public class LogTests
{
    [Fact]
    public void EachLevelWritesPlainFormattedAndExceptionEntriesToTheLogFile()
    {
        // A fresh id in every entry keeps lines from earlier runs, written to the same file, from
        // satisfying the assertions.
        string id = Guid.NewGuid().ToString("N");
        Log.Info("info " + id);
        Log.Info("info {0} {1}", id, 1);
        Log.Info(new InvalidOperationException("info boom " + id), "info failed " + id);
        Log.Warning("warning " + id);
        Log.Warning("warning {0} {1}", id, 2);
        Log.Warning(new InvalidOperationException("warning boom " + id), "warning failed " + id);
        Log.Error("error " + id);
        Log.Error("error {0} {1}", id, 3);
        Log.Error(new InvalidOperationException("error boom " + id), "error failed " + id);

        string text;
        // FileShare.ReadWrite lets the file be opened while the logger still holds it open for
        // writing.
        using (var reader = new StreamReader(new FileStream(Log.FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
            text = reader.ReadToEnd();
        }
        foreach (var (level, name, number) in new[] { ("Information", "info", 1), ("Warning", "warning", 2), ("Error", "error", 3) })
        {
            Assert.Contains($"[{level}] {name} {id}\n", text);
            Assert.Contains($"[{level}] {name} {id} {number}\n", text);
            // An exception is written on the line after its message, starting with its type and
            // then its message.
            Assert.Contains($"[{level}] {name} failed {id}\nSystem.InvalidOperationException: {name} boom {id}", text);
        }
    }
}
