namespace RedGift
{
    /// <summary>
    /// Transport to the game server. Replies arrive later on the RedGiftContextKeys.MESSAGE_DISPATCHER dispatcher.
    /// </summary>
    public interface IGameHttpService
    {
        void SendMessage(BasedProtoMsg message);
    }
}
