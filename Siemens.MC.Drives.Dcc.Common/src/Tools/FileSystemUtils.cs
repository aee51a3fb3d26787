using System.Diagnostics.CodeAnalysis;
using System.IO;
using Siemens.MC.Drives.Dcc.Common.Utilities;
namespace Siemens.MC.Drives.Dcc.Common.Tools
{
    public static class FileSystemUtils
    {
        /// <summary>
        /// Checkd whether the given path is writable. This is a relatively expensive check.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031: Do not catch general exception types.", Justification = "Pure dot net code, hard to specify the exceptions")]
        public static bool IsDirectoryWritable(string path)
        {
            // Probes by creating a randomly named file with DeleteOnClose, so nothing stays behind
            // when creation succeeds. Exceptions outside IsFileException propagate.
            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    return false;
                }

                using (File.Create(
                    Path.Combine(path,
                    Path.GetRandomFileName()),
                    1, FileOptions.DeleteOnClose))
                {
                    return true;
                }

            }
            catch (System.Exception e) when (ExceptionHandlerForSQ.IsFileException(e))
            {
                return false;
            }
        }

        /// <summary>
        /// Safely deletes a directory. Errors will be suppressed.
        /// </summary>
        /// <param name="path"></param>
        public static void SafeDirectoryDelete(string path)
        {
            try
            {
                // The recursive flag removes all contents. A missing folder raises
                // DirectoryNotFoundException, which the filter swallows.
                Directory.Delete(path, true);
            }
            catch (System.Exception e) when (ExceptionHandlerForSQ.IsFileException(e))
            {
                DummyFunctionForSQ.EmptyExceptionSink(e);
            }
        }

        /// <summary>
        /// Safely deletes a file. Errors will be suppressed.
        /// </summary>
        /// <param name="path"></param>
        public static void SafeFileDelete(string path)
        {
            try
            {
                // A missing file does not make File.Delete throw. Listed file errors are
                // swallowed, and others propagate.
                File.Delete(path);
            }
            catch (System.Exception e) when (ExceptionHandlerForSQ.IsFileException(e))
            {
                DummyFunctionForSQ.EmptyExceptionSink(e);
            }
        }

        /// <summary>
        /// Removes all files matching as searchPattern within the directory dirPath. Also searches subdirectories.
        /// </summary>
        /// <param name="dirpath"></param>
        /// <param name="searchPattern"></param>
        public static void DeleteFilesRecursive(string dirpath, string searchPattern)
        {
            // Errors propagate here. A failure part way through leaves the files already deleted
            // removed, and it searches the whole subtree.
            DirectoryInfo dir = new DirectoryInfo(dirpath);
            foreach (FileInfo file in dir.EnumerateFiles(searchPattern, SearchOption.AllDirectories))
            {
                file.Delete();
            }
        }
    }
}
