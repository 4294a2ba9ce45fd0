using System;
using System.IO;
using Xunit;

// The program's paths and managers are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NGMasterPresentation.Tests
{
    /// <summary>
    /// A temporary folder of a test's own, deleted when the test ends.
    /// </summary>
    public sealed class TestFolder : IDisposable
    {
        public TestFolder()
        {
            this.Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ngtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.Path);
        }

        public string Path { get; private set; }

        /// <summary>
        /// Writes a file under the folder and returns its full path.
        /// </summary>
        public string Write(string name, string text)
        {
            string file = System.IO.Path.Combine(this.Path, name);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
            return file;
        }

        public void Dispose()
        {
            try { Directory.Delete(this.Path, true); } catch (IOException) { }
        }
    }
}
