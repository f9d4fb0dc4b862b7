/*
 * Tests Prerequisits.Check against a fresh temporary folder each time, comparing what it leaves
 * there with the embedded setup resources patch, origins, connect and icons. Each test first
 * points the shared launcher.Default settings at its folder through NewGameFolder, because Check
 * reads the folder and the UseConnect and UseOldIcons switches from there. The first test turns
 * both switches on and expects the one file Check overwrote to be saved in livebackup.zip beside
 * the test binaries.
 */
using System.IO.Compression;
using Launcher.Functions;
using Xunit;
using launcher = Launcher.Settings.launcher;
using setupfiles = Launcher.Setups.setup;

public class PrerequisitsTests
{
    /// <summary>
    /// Writes all three settings on every call, so a test never inherits switches that an earlier
    /// test left on the shared instance; FileName is left as loaded.
    /// </summary>
    private static string NewGameFolder(bool useConnect, bool useOldIcons)
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        launcher.Default.Directory = folder;
        launcher.Default.UseConnect = useConnect;
        launcher.Default.UseOldIcons = useOldIcons;
        return folder;
    }

    [Fact]
    public void CheckBringsTheGameFolderUpToDate()
    {
        string folder = NewGameFolder(true, true);
        using var patch = new ZipArchive(new MemoryStream(setupfiles.patch));
        // Entries ending in '/' are directory entries; files[0] needs the patch to hold at least
        // one file.
        var files = patch.Entries.Where(e => !e.FullName.EndsWith('/')).ToList();
        string overwritten = Path.Combine(folder, files[0].FullName);
        Directory.CreateDirectory(Path.GetDirectoryName(overwritten)!);
        // This content differs from the patch, so Check has to overwrite the file and back it up.
        File.WriteAllText(overwritten, "old content");

        Prerequisits.Check();

        Assert.Equal(setupfiles.origins, File.ReadAllBytes(Path.Combine(folder, launcher.Default.FileName)));
        foreach (var entry in files)
        {
            using var reader = new StreamReader(entry.Open());
            Assert.Equal(reader.ReadToEnd(), File.ReadAllText(Path.Combine(folder, entry.FullName)));
        }
        using (var backup = ZipFile.OpenRead(Path.Combine(AppContext.BaseDirectory, "livebackup.zip")))
        {
            // Exactly one entry is expected, because only the file written above existed before
            // Check ran.
            using var reader = new StreamReader(Assert.Single(backup.Entries).Open());
            Assert.Equal("old content", reader.ReadToEnd());
        }
        Assert.Equal(setupfiles.connect, File.ReadAllBytes(Path.Combine(folder, "connect.exe")));
        using var icons = new ZipArchive(new MemoryStream(setupfiles.icons));
        Assert.All(icons.Entries.Where(e => !e.FullName.EndsWith('/')),
            e => Assert.True(File.Exists(Path.Combine(folder, e.FullName))));
    }

    [Fact]
    public void CheckKeepsTheCoreFileAndSkipsWhatTheSettingsTurnOff()
    {
        string folder = NewGameFolder(false, false);
        string core = Path.Combine(folder, launcher.Default.FileName);
        File.WriteAllText(core, "mine");

        Prerequisits.Check();

        Assert.Equal("mine", File.ReadAllText(core));
        Assert.False(File.Exists(Path.Combine(folder, "connect.exe")));
        using var icons = new ZipArchive(new MemoryStream(setupfiles.icons));
        // Path.Exists also catches directory entries, which the first test filters out.
        Assert.All(icons.Entries, e => Assert.False(Path.Exists(Path.Combine(folder, e.FullName))));
    }

    [Fact]
    public void CheckCreatesAGameFolderThatDoesNotExistYet()
    {
        string folder = Path.Combine(NewGameFolder(false, false), "game");
        // This subfolder of the temporary folder is never created, so Check has to make it.
        launcher.Default.Directory = folder;

        Prerequisits.Check();

        Assert.Equal(setupfiles.origins, File.ReadAllBytes(Path.Combine(folder, launcher.Default.FileName)));
    }
}
