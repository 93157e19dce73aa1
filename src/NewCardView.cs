/// <summary>
/// Pop-up that announces a newly reached skin: the skin image and its unlock condition, shown as
/// UnlockCardView shows a locked one.
/// </summary>
public class NewCardView : UnlockCardView
{
}
