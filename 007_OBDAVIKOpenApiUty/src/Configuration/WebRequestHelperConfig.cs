/*
 * An APIConfig copy extended with a settable AccessToken, which starts as an empty string.
 */
namespace OBDAVIK.OpenApiUty.Configuration
{
    public class WebRequestHelperConfig : APIConfig
    {
        public WebRequestHelperConfig(APIConfig config) : base(config)
        {
            AccessToken = string.Empty;
        }

        public string AccessToken { get; set; }
    }
}
