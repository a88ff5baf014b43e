// Stand-in for EasyStorage, the outside save-device library that no package registry serves.
// Only the members the game calls are here. A container is a folder and a file a file, under the
// user's data folder (XDG_DATA_HOME, else ~/.local/share), so scores last across runs. There is
// no device selector to show: PromptForDevice selects the one device on the next update.
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    public enum Language
    {
        Spanish
    }

    public static class EasyStorageSettings
    {
        /// <summary>
        /// The languages of the selector's prompts; this stand-in shows none.
        /// </summary>
        public static void SetSupportedLanguages(params Language[] languages)
        {
        }
    }

    public enum SaveDeviceEventResponse
    {
        Nothing,
        Force
    }

    public class SaveDeviceEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response { get; set; }
    }

    public interface IAsyncSaveDevice
    {
        bool IsReady { get; }

        bool FileExists(string containerName, string fileName);

        void Load(string containerName, string fileName, Action<Stream> loadAction);

        void Save(string containerName, string fileName, Action<Stream> saveAction);
    }

    public abstract class SaveDevice : IGameComponent, IUpdateable, IAsyncSaveDevice
    {
        private readonly string rootPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);

        public event EventHandler DeviceSelected;
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

        public bool IsReady { get; private set; }

        private bool promptPending;

        public void PromptForDevice()
        {
            promptPending = true;
        }

        public void Initialize()
        {
        }

        public void Update(GameTime gameTime)
        {
            if (!promptPending)
                return;

            promptPending = false;
            IsReady = true;
            DeviceSelected?.Invoke(this, EventArgs.Empty);
        }

        public bool Enabled { get { return true; } }

        public int UpdateOrder { get { return 0; } }

        public event EventHandler<EventArgs> EnabledChanged;
        public event EventHandler<EventArgs> UpdateOrderChanged;

        private string PathOf(string containerName, string fileName)
        {
            return Path.Combine(rootPath, containerName, fileName);
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(PathOf(containerName, fileName));
        }

        public void Load(string containerName, string fileName, Action<Stream> loadAction)
        {
            using (var stream = File.OpenRead(PathOf(containerName, fileName)))
                loadAction(stream);
        }

        public void Save(string containerName, string fileName, Action<Stream> saveAction)
        {
            Directory.CreateDirectory(Path.Combine(rootPath, containerName));
            using (var stream = File.Create(PathOf(containerName, fileName)))
                saveAction(stream);
        }
    }

    public class SharedSaveDevice : SaveDevice
    {
    }
}
