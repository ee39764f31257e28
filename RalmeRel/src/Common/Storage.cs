/*
 * Reads and writes values as JSON text in isolated storage, one file per name; Load and Save share
 * one lock, so within this class a load cannot interleave with a save.
 */
using System.IO;
using System.IO.IsolatedStorage;
using RalmeRel.Business;

namespace RalmeRel.Common
{
    /// <summary>
    /// The app's saved state: one JSON file per model in isolated storage.
    /// </summary>
    public static class Storage
    {
        private static readonly object fileLock = new object();

        /// <summary>
        /// The saved value, or null when nothing was saved yet.
        /// </summary>
        public static T Load<T>(string fileName) where T : class
        {
            lock (fileLock)
            {
                using (var store = IsolatedStorageFile.GetUserStoreForAssembly())
                {
                    if (!store.FileExists(fileName))
                    {
                        // A file not yet saved gives null, which callers replace with a new model,
                        // as on first launch.
                        return null;
                    }
                    using (var reader = new StreamReader(store.OpenFile(fileName, FileMode.Open)))
                    {
                        return reader.ReadToEnd().Deserialize<T>();
                    }
                }
            }
        }

        public static void Save(string fileName, object value)
        {
            // Serializing before taking the lock keeps that work out of the time other callers
            // wait.
            var json = value.Serialize();
            lock (fileLock)
            {
                using (var store = IsolatedStorageFile.GetUserStoreForAssembly())
                using (var writer = new StreamWriter(store.OpenFile(fileName, FileMode.Create)))
                {
                    // FileMode.Create truncates an existing file, so shorter JSON never leaves old
                    // text behind it.
                    writer.Write(json);
                }
            }
        }
    }
}
