/*
 * StrangeIoC context for the red-gift module. mapBindings registers the JSON importers, binds the
 * listener and the environment, then passes the rest of the setup to RedGiftConfiguration;
 * postBindings then fires CommandSetup.
 */
using Zalrevik;
using strange.extensions.context.impl;
using UnityEngine;

namespace RedGift
{
    public class RedGiftContext : MVCSContext
    {
        public RedGiftContext(MonoBehaviour view) : base(view)
        {
            
        }

        protected override void mapBindings()
        {
            LitJsonUtils.RegisterCustomImporter();
            
            injectionBinder.Bind<RedGiftListenerLike>().To<ExampleRedGiftListener>();
            
            // 1 初始化应用环境配置
            Env.ActiveProfiles = EnvCfg.GetProfiles(
                false, // 是否单机
                AppChannelType.demo, // 渠道类型
                AppBuildType.debug); // AB包构建类型
            // The profiles above are assigned before SharedInstance is read, and that instance is
            // then bound as the single IEnvironment value.
            var env = Env.SharedInstance;
            injectionBinder.Bind<IEnvironment>().ToValue(env);

            new RedGiftConfiguration().DoContextConfig(this);
        }
        
        protected override void postBindings()
        {
            base.postBindings();
            dispatcher.Dispatch(RedGiftEvents.CommandSetup);
        }

        private void InitializeLitJson()
        {
            
        }
    }
}
