/*
 * Holds red-gift settings with defaults. An hbType of 3 makes ExchangeGemView skip the input form.
 */
namespace RedGift
{
    public class RedGiftProperties
    {
        public int hbType { get; set; } = 2;
        public string providerAndroid { get; set; } = "56";
        public string providerIos { get; set; } = "56";
        public string ruleFileUrl { get; set; } = "http://cdn.sample-games.example/notice/notice.html";
    }
}
