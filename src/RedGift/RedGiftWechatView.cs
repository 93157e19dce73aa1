/*
 * Social-account panel. The connect button sends an authorise request, and the mediator later
 * passes back the nickname and an avatar URL; a coroutine downloads that URL into HeadImage.
 */
using System.Collections;
using System.Collections.Generic;
using Attachments.Service;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
namespace RedGift
{
    public class RedGiftWechatView : RedGiftBaseView
    {
        public Button ConnectButton;
        public Image HeadImage;
        public Text NicknameText;
        
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher contextDispatcher { get; set; }
        
        public void Init()
        {
            ConnectButton.onClick.AddListener(OnConnectButtonClick);
        }

        private void OnConnectButtonClick()
        {
            // "7" is the provider id that the mediator checks before it updates this view.
            contextDispatcher.Dispatch(RedGiftEvents.SocialAuthorizeReq, "7");
        }

        public void SetImageUrl(string imageUrl)
        {
            // Unity cannot start a coroutine on an inactive object, so while the panel is hidden
            // the avatar request is dropped, not queued.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            
            StartCoroutine(LoadImage(imageUrl));
        }
        
        IEnumerator LoadImage(string imageUrl)
        {
            WWW www = new WWW(imageUrl);
            yield return www;
            // On a download error the old sprite stays, and the WWW is disposed either way. A new
            // sprite spans the whole texture and has a centred pivot.
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Texture2D texture = www.texture;
                Sprite sprite = Sprite.Create(
                    texture, 
                    new Rect(0,0,texture.width,texture.height),  
                    new Vector2(0.5f, 0.5f)
                );
                HeadImage.sprite = sprite;
            }
            www.Dispose();
        }

        public void SetNickname(string displayName)
        {
            NicknameText.text = displayName;
        }
    }
}
