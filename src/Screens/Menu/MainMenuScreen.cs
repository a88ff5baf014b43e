#region Using Statements
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Pixo.Engine;
using Pixo.ScreenManager;
using Pixo.Screens.Game;
using Pixo.Screens.Core;
using EasyStorage;
#endregion

namespace Pixo.Screens.Menu
{
    /// <summary>
    /// Pantalla de menú principal.
    /// </summary>
    class MainMenuScreen : Pixo.ScreenManager.Core.MenuScreen
    {

        EasyStorage.IAsyncSaveDevice saveDevice;
        Audio cancion;
        int tick = 0;

        /// <summary>
        /// Crea un nuevo objeto de menú.
        /// </summary>
        public MainMenuScreen()
            : base("")
        {
            // Crear entradas del menú.
            MenuEntry startGameMenuEntry = new MenuEntry("Start");

            // Conectar manejadores del evento.        
            startGameMenuEntry.Selected += StartEntrySelected;

            MenuEntries.Add(startGameMenuEntry);

   
        }

        /// <summary>
        /// Manejador para detectar la pulsación de la tecla Iniciar en la entrada del menú.
        /// </summary>
        void StartEntrySelected(object sender, PlayerIndexEventArgs p)
        {
            PromptMe(p);

        }


        /// <summary>
        /// Each call adds a new SharedSaveDevice component to the game, in place of the one
        /// selected before.
        /// </summary>
        void PromptMe(PlayerIndexEventArgs p)
        {

            EasyStorageSettings.SetSupportedLanguages(Language.Spanish);
            if (Global.SaveDevice != null) ScreenManager.Game.Components.Remove((SaveDevice)Global.SaveDevice);
            SharedSaveDevice device = new SharedSaveDevice();



            ScreenManager.Game.Components.Add(device);

            saveDevice = device;

            // Cancelling or disconnecting forces the selector again, so the game never starts
            // without a storage device.
            device.DeviceSelectorCanceled += (s, e) =>
            {
                e.Response = SaveDeviceEventResponse.Force;
            };

            // if the device gets disconnected, reprompt for a new device
            device.DeviceDisconnected += (s, e) =>
            {
                e.Response = SaveDeviceEventResponse.Force;
            };

            device.PromptForDevice();

            // The handler is attached after PromptForDevice; this relies on selection completing
            // asynchronously, later than this line.
            device.DeviceSelected += (s, e) =>
            {

                Global.SaveDevice = (EasyStorage.SaveDevice)s;

                // Checks by type name that a MainMenuScreen is still in the stack before it pushes
                // the mode screen, once, however many are present.
                foreach (var scr in this.ScreenManager.GetScreens())
                {
                    if (scr.GetType().Name == "MainMenuScreen")
                    {
                        //Start the game.
                        this.ScreenManager.AddScreen(new SelectGameModeScreen(), p.PlayerIndex);
                        break;
                    }
                }
            };

        }

        /// <summary>
        /// When the user cancels the main menu, ask if they want to exit the sample.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // An empty message box text; accepting it exits the game.
            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen("");

            confirmExitMessageBox.Accepted +=
                ConfirmExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }


        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Game.Exit();
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
    }
}
