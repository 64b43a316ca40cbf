// Stand-in for the XNA 3.1 Microsoft.Xna.Framework.Storage members Game1 calls, which MonoGame
// lacks: one storage device, always connected, whose containers are folders under the
// STORAGE_ROOT environment variable, else under SavedGames in the user's local application data.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string name)
        {
            string root = Environment.GetEnvironmentVariable("STORAGE_ROOT");
            if (string.IsNullOrEmpty(root))
                root = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SavedGames");
            return new StorageContainer(Directory.CreateDirectory(System.IO.Path.Combine(root, name)).FullName);
        }
    }

    public class StorageContainer : IDisposable
    {
        public StorageContainer(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public void Dispose()
        {
        }
    }
}
