/*
 * Hosts a speech-to-WAV REST endpoint inside a Windows service. OnStart opens a WebServiceHost
 * around the one LocalVoiceService object created with the service, and OnStop closes it, so
 * requests reach VoicePlay only between those calls. VoicePlay speaks the given text into the WAV
 * file at the given path and returns 1 on success or -1 otherwise.
 */
using System;
using System.ServiceProcess;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;

namespace VoiceSystemService
{
	/// <summary>
	/// 语音播报服务
	/// </summary>
    public class VoiceSystemService : ServiceBase
    {
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private IContainer components = null;
        private WebServiceHost _serviceHost = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // VoiceSystemService
            // 
            this.ServiceName = "VoiceSystemService";
        }

        LocalVoiceService localVoiceServices = new LocalVoiceService();

		public VoiceSystemService()
		{
			// 该调用是 Windows.Forms 组件设计器所必需的。
			InitializeComponent();
		}

        protected override void OnStart(string[] args)
        {
            _serviceHost = new WebServiceHost(localVoiceServices, new Uri("http://127.0.0.1:18797/LocalVoiceService"));
            _serviceHost.Open();
        }

        protected override void OnStop()
        {
            _serviceHost.Close();
        }
    }


    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single, IncludeExceptionDetailInFaults = true)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class LocalVoiceService : IRestLocalVoiceServices
    {
        public int VoicePlay(string url, string text)
        {
            try
            {
                // The wildcard header lets browser pages from any origin read the result.
                WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Origin", "*");
                // The extension check ignores case, so "a.WAV" passes, while "a.mp3" or a path
                // with no extension returns -1 before any file is written.
                if (!string.Equals(System.IO.Path.GetExtension(url), ".wav", StringComparison.OrdinalIgnoreCase))
                {
                    return -1; //只写 WAV 音频文件
                }
                using (System.Speech.Synthesis.SpeechSynthesizer sp = new System.Speech.Synthesis.SpeechSynthesizer())
                {
                    sp.SetOutputToWaveFile(url);
                    sp.Volume = 100;
                    sp.Rate = -1;
                    sp.Speak(text); //执行朗读；
                    // Detaching the output releases the WAV file before the synthesizer is
                    // disposed.
                    sp.SetOutputToNull();
                }
                return 1;
            }
            catch
            {
                // Any failure, such as a path that cannot be written, also returns -1, so callers
                // cannot tell it apart from a wrong extension.
                return -1;
            }
        }

    }
}
