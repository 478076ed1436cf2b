// Stands in for Plugin.AudioRecorder.AudioPlayer: plays a WAV file. This device has no speaker:
// playing lasts as long as the file's audio and sounds nothing, then FinishedPlaying is raised on
// the thread that called Play.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.AudioRecorder
{
    /// <summary>
    /// Plays recordings.
    /// </summary>
    public class AudioPlayer
    {
        /// <summary>
        /// Raised when playback reaches the end of the file.
        /// </summary>
        public event EventHandler FinishedPlaying;

        public void Play(string pathToAudioFile)
        {
            var duration = Duration(pathToAudioFile);
            var context = SynchronizationContext.Current;
            Task.Delay(duration).ContinueWith(_ =>
            {
                if (context != null)
                    context.Post(s => FinishedPlaying?.Invoke(this, EventArgs.Empty), null);
                else
                    FinishedPlaying?.Invoke(this, EventArgs.Empty);
            }, TaskScheduler.Default);
        }

        /// <summary>
        /// The length of a PCM WAV file's audio: its data size over its byte rate.
        /// </summary>
        static TimeSpan Duration(string path)
        {
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                if (reader.BaseStream.Length < 44)
                    return TimeSpan.Zero;
                reader.BaseStream.Position = 28;
                int byteRate = reader.ReadInt32();
                reader.BaseStream.Position = 40;
                int dataSize = reader.ReadInt32();
                return byteRate > 0 ? TimeSpan.FromSeconds((double)dataSize / byteRate) : TimeSpan.Zero;
            }
        }
    }
}
