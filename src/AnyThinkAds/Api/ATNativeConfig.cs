namespace AnyThinkAds.Api {
    /// <summary>
    /// Layout settings for a native ad: the parent container plus one property for each native
    /// element.
    /// </summary>
    public class ATNativeConfig {

        public ATNativeItemProperty parentProperty;

        public ATNativeItemProperty appIconProperty;           //native AppIcon type
        public ATNativeItemProperty mainImageProperty;         //native MainImage type
        public ATNativeItemProperty titleProperty;             //native Title type
        public ATNativeItemProperty descProperty;              //native Desc type
        public ATNativeItemProperty adLogoProperty;            //native AdLogo type
        public ATNativeItemProperty ctaButtonProperty;         //native CTA type
        
    }
}
