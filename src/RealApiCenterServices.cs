/*
 * Declares the HTTP GET contract for speech output: a request to /VoicePlay binds its url and text
 * query values to VoicePlay's parameters by name, and the int result is returned as JSON.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace VoiceSystemService
{
    [ServiceContract(Name = "RestLocalVoiceServices")]
    public interface IRestLocalVoiceServices
    {
        /// <summary>
        /// 语音播报内部接口
        /// </summary>
        /// <param name="url">输出的音频文件路径</param>
        /// <param name="text">内容</param>
        /// <remarks>/VoicePlay?url=${url}&text=${text}</remarks>
        [WebGet(UriTemplate = Routing.GetVoiceClientRoute, BodyStyle = WebMessageBodyStyle.Bare,
            RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        int VoicePlay(string url, string text);
    }

    public static class Routing
    {
        /// <summary>
        /// The {url} and {text} placeholders must match VoicePlay's parameter names, or WCF cannot
        /// bind the query values.
        /// </summary>
        public const string GetVoiceClientRoute = "/VoicePlay?url={url}&text={text}";
    }
}
