// 替身：代替 Windows 的 System.Speech（SAPI 语音引擎），Mono 上没有它。
// 只有 LocalVoiceService.VoicePlay 调用的成员；朗读交给 espeak-ng 完成。
using System.Diagnostics;
using System.IO;
using System.Text;

namespace System.Speech.Synthesis
{
    /// <summary>
    /// 语音合成器（替身），用 espeak-ng 生成 WAV 音频
    /// </summary>
    public class SpeechSynthesizer : IDisposable
    {
        private Stream _output = null;

        /// <summary>
        /// 音量 0..100，对应 espeak-ng 的振幅
        /// </summary>
        public int Volume { get; set; } = 100;

        /// <summary>
        /// 语速 -10..10，对应 espeak-ng 的每分钟词数
        /// </summary>
        public int Rate { get; set; }

        public void SetOutputToWaveFile(string path)
        {
            SetOutputToNull();
            _output = new FileStream(path, FileMode.Create, FileAccess.Write);
        }

        public void SetOutputToNull()
        {
            if (_output != null)
            {
                _output.Dispose();
                _output = null;
            }
        }

        public void Dispose()
        {
            SetOutputToNull();
        }

        public void Speak(string textToSpeak)
        {
            string wav = Path.GetTempFileName();
            try
            {
                int speed = (int)(175 * Math.Pow(3, Rate / 10.0));
                ProcessStartInfo info = new ProcessStartInfo("espeak-ng", string.Format("--stdin -a {0} -s {1} -w \"{2}\"", Volume, speed, wav));
                info.UseShellExecute = false;
                info.RedirectStandardInput = true;
                using (Process espeak = Process.Start(info))
                {
                    byte[] bytes = new UTF8Encoding(false).GetBytes(textToSpeak);
                    espeak.StandardInput.BaseStream.Write(bytes, 0, bytes.Length);
                    espeak.StandardInput.Close();
                    espeak.WaitForExit();
                    if (espeak.ExitCode != 0)
                    {
                        throw new InvalidOperationException("espeak-ng exited with " + espeak.ExitCode);
                    }
                }
                using (FileStream audio = File.OpenRead(wav))
                {
                    // With no output set, _output is null and this throws, unlike System.Speech,
                    // which plays to the default audio device.
                    audio.CopyTo(_output);
                }
            }
            finally
            {
                File.Delete(wav);
            }
        }
    }
}
