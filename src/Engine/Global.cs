/*
 * Holds static state shared across the game: one asynchronous save device and the file and
 * container names used when saving the score.
 */
using EasyStorage;

namespace Pixo.Engine
{
    public class Global
    {
        #region Global Variables

        public static IAsyncSaveDevice SaveDevice;

        #endregion

        #region Constructor

        public Global() { }

        #endregion

        #region Getters and Setters Score

        public static string fileName_score = "pixo.sav";
        public static string containerName = "Pixo";

        #endregion
    }
}
