using System;

namespace RedGift
{
    /// <summary>
    /// The game's say in the quest flow: whether a quest may be offered, and what accepting it costs (for instance
    /// an ad) before onSuccess claims the reward.
    /// </summary>
    public interface RedGiftListenerLike
    {
        bool PreShowAccept(ScRedGiftQuestState state);

        void OnAcceptQuest(Action onSuccess);
    }
}
