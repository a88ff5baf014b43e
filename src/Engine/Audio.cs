using System;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Pixo.Engine
{
    /// <summary>
    /// A raw sound file under the game's folder. A "song" is background music: play() starts it
    /// looping in place of the song playing. An "fx" plays once on each play(), over whatever is
    /// playing. The file is opened on the first play(), so an Audio can be made before the game
    /// window exists.
    /// </summary>
    public class Audio
    {
        private readonly bool isSong;
        private readonly string name;
        private Song song;
        private SoundEffect effect;
        private readonly string filePath;

        /// <summary>
        /// The folder may use backslashes, as the callers write it ("Content\\Audio\\"); songs
        /// are .ogg files and effects .wav files.
        /// </summary>
        public Audio(string kind, string name, string folder)
        {
            isSong = kind == "song";
            this.name = name;
            filePath = Path.Combine(AppContext.BaseDirectory, folder.Replace('\\', '/'), name + (isSong ? ".ogg" : ".wav"));
        }

        public void play()
        {
            if (isSong)
            {
                if (song == null)
                    song = Song.FromUri(name, new Uri(filePath));

                MediaPlayer.IsRepeating = true;
                MediaPlayer.Play(song);
            }
            else
            {
                if (effect == null)
                    effect = SoundEffect.FromFile(filePath);

                effect.Play();
            }
        }

        /// <summary>
        /// Ends the music if this song is the one playing.
        /// </summary>
        public void stop()
        {
            if (isSong && song != null && MediaPlayer.Queue.ActiveSong == song)
                MediaPlayer.Stop();
        }
    }
}
