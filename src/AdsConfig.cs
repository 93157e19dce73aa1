/*
 * Reads the ad provider name from the environment, parses it into an AdsProvider and builds the
 * matching ad service, which it stores in AdsService. env must be set before Initialize runs. An
 * unknown provider throws, and AdsService keeps its old value.
 */
using UnityEngine;
using Zalrevik;

public class AdsConfig
{
    private IEnvironment _env;
    public AdsProvider AdsProviderType;
    public AdsServiceLike AdsService;

    public IEnvironment env { get => _env; set => _env = value; }

    public void Initialize() {
        
        this.AdsProviderType = Zalrevik.EnumUtils.Parse<AdsProvider>(_env["ads-provider-type"]);
        
        Debug.LogFormat("[Ads] using provider: {0}", this.AdsProviderType);
        AdsServiceLike adsService = null;
        if (this.AdsProviderType == AdsProvider.Demo)
        {
            adsService = new DemoAdsService();
        }
        else if (this.AdsProviderType == AdsProvider.TopOn)
        {
            var toponAdManager = new ToponAdManager();
            // The TopOn manager gets the same environment before its own initialization runs.
            toponAdManager.environment = this.env;
            toponAdManager.Initlaize();
            adsService = toponAdManager;
        }
        else
        {
            throw new System.Exception(string.Format("Not found AdsProvider {0}", this.AdsProviderType));
        }
        this.AdsService = adsService;
    }
}
