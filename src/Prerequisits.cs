/*
 * Brings the configured game folder up to date from the byte payloads in setupfiles, with Check as
 * the entry point. Check writes the core file named by the settings if it is missing, then applies
 * the patch archive. When the settings ask for them, it also writes connect.exe and extracts the
 * icon archive. Before the patch overwrites any existing file, it copies that file into
 * livebackup.zip beside the application. Both archive extractors resolve every entry inside the
 * game folder and throw if an entry would land outside it.
 */
using setupfiles = Launcher.Setups.setup;
using CtxSignlib;
using System.IO.Compression;
using launcher = Launcher.Settings.launcher;
namespace Launcher.Functions
{
    internal static class Prerequisits
    {
        internal static void CheckGameLibrary()
        {
            if (launcher.Default.Directory == string.Empty) { return; }
            string gameFolder = launcher.Default.Directory;
            string path = Path.Combine(gameFolder, launcher.Default.FileName);
            // An existing file is never replaced; the embedded origins bytes are written only when
            // the file is absent.
            if (!File.Exists(path)) { Directory.CreateDirectory(gameFolder); File.WriteAllBytes(path, setupfiles.origins); }
        }
        internal static void CheckConnect()
        {
            if (launcher.Default.Directory == string.Empty) { return; }
            string path = Path.Combine(launcher.Default.Directory, "connect.exe");
            if (!File.Exists(path)) { File.WriteAllBytes(path, setupfiles.connect); }
        }

        internal static void CheckPatch()
        {
            if (CtxSignlib.Functions.Null(launcher.Default.Directory)) return;
            string gameFolder = launcher.Default.Directory;
            if (!Directory.Exists(gameFolder))
            {
                Directory.CreateDirectory(gameFolder);
            }
            string gameRoot = Path.GetFullPath(gameFolder);
            // The trailing separator makes the StartsWith containment test exact: without it, a
            // folder C:\Game would also accept C:\GameX\file.
            if (!gameRoot.EndsWith(Path.DirectorySeparatorChar)) gameRoot += Path.DirectorySeparatorChar;
            string backupZipPath = Path.Combine(AppContext.BaseDirectory, "livebackup.zip");
            // The old backup is removed first because FileMode.CreateNew below throws if the file
            // already exists, so each run keeps only the latest backup.
            if (File.Exists(backupZipPath)) File.Delete(backupZipPath);

            using var incomingStream = new MemoryStream(setupfiles.patch);
            using var incoming = new ZipArchive(incomingStream, ZipArchiveMode.Read);
            using var backupFileStream = new FileStream(backupZipPath, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.None);
            using var backupZip = new ZipArchive(backupFileStream, ZipArchiveMode.Create, leaveOpen: false);

            // Case-insensitive matching stops a file from being backed up twice, which would put
            // duplicate entry names in the backup archive.
            var backedUpPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (var entry in incoming.Entries)
            {
                if (CtxSignlib.Functions.Null(entry.FullName)) continue;
                // Backslashes become forward slashes and leading slashes are stripped, so
                // \data\a.dat becomes data/a.dat and Path.Combine treats it as relative instead of
                // discarding the folder for a rooted path.
                string relativePath = NormalizeZipEntryName(entry.FullName);
                if (CtxSignlib.Functions.Null(relativePath)) continue;
                string destinationPath = Path.GetFullPath(Path.Combine(gameRoot, relativePath));

                // A throw here leaves earlier entries already extracted; the using declarations
                // still close the backup archive with whatever it holds.
                if (!destinationPath.StartsWith(gameRoot, StringComparison.OrdinalIgnoreCase))
                    throw new InvalidOperationException("Invalid zip entry path: " + entry.FullName);

                if (IsZipDirectory(entry))
                {
                    Directory.CreateDirectory(destinationPath);
                    continue;
                }

                string parent = Path.GetDirectoryName(destinationPath);
                if (!CtxSignlib.Functions.Null(parent)) Directory.CreateDirectory(parent);

                // A file is backed up only if it existed before extraction and only the first time
                // its path appears, so the backup keeps the original rather than a version written
                // earlier in this loop.
                if (File.Exists(destinationPath) && backedUpPaths.Add(relativePath))
                {
                    var backupEntry = backupZip.CreateEntry(relativePath, CompressionLevel.Optimal);
                    using var src = new FileStream(destinationPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    using var dst = backupEntry.Open();
                    src.CopyTo(dst);
                }

                entry.ExtractToFile(destinationPath, overwrite: true);
            }
        }

        internal static void InstallOldIcons()
        {
            if (launcher.Default.Directory == string.Empty) return;
            string gameFolder = launcher.Default.Directory;

            if (!Directory.Exists(gameFolder))
            {
                Directory.CreateDirectory(gameFolder);
            }
            using var stream = new MemoryStream(setupfiles.icons);
            using var archive = new ZipArchive(stream, ZipArchiveMode.Read);
            string gameRoot = Path.GetFullPath(gameFolder);
            foreach (ZipArchiveEntry entry in archive.Entries)
            {
                if (CtxSignlib.Functions.Null(entry.FullName)) continue;
                string destinationPath = Path.GetFullPath(Path.Combine(gameRoot, entry.FullName));
                if (!destinationPath.StartsWith(gameRoot, StringComparison.OrdinalIgnoreCase))
                    throw new InvalidOperationException("Invalid zip entry path: " + entry.FullName);
                // A name ending in either slash is a folder entry and only creates the folder.
                if (entry.FullName.EndsWith("/", StringComparison.Ordinal) || entry.FullName.EndsWith("\\", StringComparison.Ordinal))
                {
                    Directory.CreateDirectory(destinationPath);
                }
                else
                {
                    string parent = Path.GetDirectoryName(destinationPath);
                    if (!CtxSignlib.Functions.Null(parent)) Directory.CreateDirectory(parent);
                    // Existing icon files are overwritten without any backup.
                    entry.ExtractToFile(destinationPath, overwrite: true);
                }
            }
        }

        internal static void Check()
        {
            // If the patch carries a file with the same name as the core file, that freshly
            // written core file is backed up and then replaced, because this step runs before
            // CheckPatch.
            CheckGameLibrary();
            CheckPatch();
            if (launcher.Default.UseConnect) CheckConnect();
            if (launcher.Default.UseOldIcons) InstallOldIcons();
        }

        private static string NormalizeZipEntryName(string entryName)
        {
            // Returning an empty string makes the caller skip the entry.
            if (CtxSignlib.Functions.Null(entryName)) return string.Empty;
            return entryName.Replace('\\', '/').TrimStart('/');
        }
        private static bool IsZipDirectory(ZipArchiveEntry entry)
        {
            if (entry == null) return false;
            return entry.FullName.EndsWith("/", StringComparison.Ordinal) || entry.FullName.EndsWith("\\", StringComparison.Ordinal);
        }
    }
}
