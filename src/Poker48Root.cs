/*
 * Root context view: Awake sets the active environment profiles from the three inspector settings
 * before it creates Poker48Context.
 */
using UnityEngine;
using strange.extensions.context.impl;

public class Poker48Root : ContextView
{

    public bool CustomProfile;
    public AppChannelType ChannelType;
    public AppBuildType BuildType;

    private void Awake()
    {
        BeforeCreateContext();
        context = new Poker48Context(this);
    }

    protected void BeforeCreateContext()
    {
        Zalrevik.Env.ActiveProfiles = EnvCfg.GetProfiles(CustomProfile, ChannelType, BuildType);
    }
}
