// Stands in for Plugin.AudioRecorder.AudioRecorderService: records the microphone to a WAV file.
// This device has no microphone, so a recording holds no samples: its input is silence from the
// start, and it ends on the silence timeout, the total timeout or StopRecording.
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.AudioRecorder
{
    /// <summary>
    /// Records to a WAV file at FilePath.
    /// </summary>
    public class AudioRecorderService
    {
        #region [ Properties ]

        const int SampleRate = 44100;

        TaskCompletionSource<string> recording;
        CancellationTokenSource timeouts;

        /// <summary>
        /// Stop once TotalAudioTimeout has passed.
        /// </summary>
        public bool StopRecordingAfterTimeout { get; set; } = true;

        public TimeSpan TotalAudioTimeout { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Stop after this long without sound.
        /// </summary>
        public TimeSpan AudioSilenceTimeout { get; set; } = TimeSpan.FromSeconds(2);

        public bool IsRecording { get; private set; }

        /// <summary>
        /// The WAV file of the current or last recording; null before the first one.
        /// </summary>
        public string FilePath { get; private set; }

        #endregion

        #region [ Methods ]

        /// <summary>
        /// Starts recording. The returned task completes once recording has started; the task it
        /// holds completes with the file path when the recording ends.
        /// </summary>
        public Task<Task<string>> StartRecording()
        {
            if (IsRecording)
                throw new InvalidOperationException("Already recording.");

            var folder = Path.Combine(Path.GetTempPath(), "Plugin.AudioRecorder");
            Directory.CreateDirectory(folder);
            FilePath = Path.Combine(folder, "ARS_recording.wav");
            WriteWav(FilePath);

            recording = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            timeouts = new CancellationTokenSource();
            IsRecording = true;

            // With no sound coming in, the silence timeout runs from the start.
            var limit = AudioSilenceTimeout;
            if (StopRecordingAfterTimeout && TotalAudioTimeout < limit)
                limit = TotalAudioTimeout;
            if (limit < TimeSpan.Zero)
                limit = TimeSpan.Zero;
            var token = timeouts.Token;
            Task.Delay(limit, token).ContinueWith(t => { if (!t.IsCanceled) Finish(); }, TaskScheduler.Default);

            return Task.FromResult(recording.Task);
        }

        /// <summary>
        /// Ends the recording; the file keeps what was recorded.
        /// </summary>
        public Task StopRecording()
        {
            Finish();
            return Task.CompletedTask;
        }

        void Finish()
        {
            TaskCompletionSource<string> done;
            lock (this)
            {
                if (!IsRecording)
                    return;
                IsRecording = false;
                timeouts.Cancel();
                done = recording;
            }
            done.TrySetResult(FilePath);
        }

        /// <summary>
        /// A 16-bit mono PCM WAV file with no samples.
        /// </summary>
        static void WriteWav(string path)
        {
            using (var writer = new BinaryWriter(File.Create(path), Encoding.ASCII))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(36);
                writer.Write(Encoding.ASCII.GetBytes("WAVE"));
                writer.Write(Encoding.ASCII.GetBytes("fmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(SampleRate);
                writer.Write(SampleRate * 2);
                writer.Write((short)2);
                writer.Write((short)16);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(0);
            }
        }

        #endregion
    }
}
