/*
 * SendMessage turns a request into JSON and starts Post as a coroutine. Post hands the reply text
 * to Receive, which turns it into an Sc object and dispatches it. Nothing comes back to the
 * caller, so results arrive only as events. The two static tables make up the whole protocol map:
 * an unlisted request class throws before anything is sent, and an unlisted reply type is only
 * logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Zalrevik;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.Networking;

namespace RedGift
{
    /// <summary>
    /// IGameHttpService over HTTP. Each message is POSTed to the "red-gift.server-url" setting as
    /// {"type": MessageTypeEnum value, "token": AccessTokenHolder.accessToken, "data": the message's fields};
    /// the reply {"type", "data"} is dispatched, in the frame loop, on the MESSAGE_DISPATCHER dispatcher under its
    /// type with its Sc* object as data. A refused request comes back as system_error {message}.
    /// </summary>
    public class GameHttpService : IGameHttpService
    {
        public const string ServerUrlKey = "red-gift.server-url";

        /// <summary>
        /// Looked up by the message's exact runtime class, so a subclass of a listed type is not
        /// found.
        /// </summary>
        private static readonly Dictionary<Type, string> RequestTypes = new Dictionary<Type, string>
        {
            {typeof(CsAccountSignInSocial), MessageTypeEnum.account_signInSocial},
            {typeof(CsAccountConnectSocial), MessageTypeEnum.account_connectSocial},
            {typeof(CsAccountGetSocialConnections), MessageTypeEnum.account_getSocialConnections},
            {typeof(CsSystemKeepAlive), MessageTypeEnum.system_keepAlive},
            {typeof(CsSystemClientReport), MessageTypeEnum.system_client_report},
            {typeof(CsSystemOptionValue), MessageTypeEnum.system_getGameOptionValue},
            {typeof(CsRedGiftBag), MessageTypeEnum.redQuest_getQuestBag},
            {typeof(CsRedGiftQuestState), MessageTypeEnum.redQuest_getQuestState},
            {typeof(CsRedGiftOpenReward), MessageTypeEnum.redQuest_claimQuestReward},
            {typeof(CsRedGiftExchange), MessageTypeEnum.redQuest_exchangeGem},
            {typeof(CsRedGiftExchangeHistory), MessageTypeEnum.redQuest_getExchangeOrders},
        };

        /// <summary>
        /// Reply types the game reads; a reply of another type (the client report's) is only logged.
        /// </summary>
        private static readonly Dictionary<string, Type> ReplyTypes = new Dictionary<string, Type>
        {
            {MessageTypeEnum.account_signInSocial, typeof(ScAccountSignInSocial)},
            {MessageTypeEnum.account_connectSocial, typeof(ScAccountConnectSocial)},
            {MessageTypeEnum.account_getSocialConnections, typeof(ScAccountGetSocialConnections)},
            {MessageTypeEnum.system_keepAlive, typeof(ScSystemKeepAlive)},
            {MessageTypeEnum.system_error, typeof(ScSystemError)},
            {MessageTypeEnum.system_getGameOptionValue, typeof(ScSystemOptionValue)},
            {MessageTypeEnum.redQuest_getQuestBag, typeof(ScRedGiftBag)},
            {MessageTypeEnum.redQuest_getQuestState, typeof(ScRedGiftQuestState)},
            {MessageTypeEnum.redQuest_claimQuestReward, typeof(ScRedGiftOpenReward)},
            {MessageTypeEnum.redQuest_exchangeGem, typeof(ScRedGiftExchange)},
            {MessageTypeEnum.redQuest_getExchangeOrders, typeof(ScRedGiftExchangeHistory)},
        };

        [Inject]
        public IEnvironment environment { get; set; }

        [Inject(RedGiftContextKeys.MESSAGE_DISPATCHER)]
        public IEventDispatcher messageDispatcher { get; set; }

        public void SendMessage(BasedProtoMsg message)
        {
            // An unlisted message class throws KeyNotFoundException here, before any body is
            // built.
            var type = RequestTypes[message.GetType()];
            var body = new JsonWriter();
            body.WriteObjectStart();
            body.WritePropertyName("type");
            body.Write(type);
            body.WritePropertyName("token");
            body.Write(AccessTokenHolder.accessToken);
            body.WritePropertyName("data");
            // Writes the message's fields into the open writer as the value of "data", so the body
            // stays one JSON object.
            JsonMapper.ToJson(message, body);
            body.WriteObjectEnd();
            // SendMessage returns before the request goes out. With several requests in flight,
            // their replies can be dispatched in any order.
            AsyncTaskUtils.StartCoroutine(Post(type, body.ToString()));
        }

        private IEnumerator Post(string type, string body)
        {
            var request = UnityWebRequest.Post(environment[ServerUrlKey], body);
            // Replaces the form content type that UnityWebRequest.Post sets by default, so the
            // server reads the body as JSON.
            request.SetRequestHeader("Content-Type", "application/json");
            yield return request.SendWebRequest();
            // Only transport errors count as failure here. A server refusal still arrives as a
            // normal system_error reply and goes through Receive.
            if (!string.IsNullOrEmpty(request.error))
            {
                Debug.LogWarning("[GameHttpService] " + type + " failed: " + request.error);
                // A failed request dispatches nothing, so a listener waiting for its reply gets no
                // event.
                yield break;
            }
            Receive(request.downloadHandler.text);
        }

        /// <summary>
        /// Dispatches one reply (JSON text) on the MESSAGE_DISPATCHER dispatcher.
        /// </summary>
        private void Receive(string json)
        {
            var reply = JsonMapper.ToObject(json);
            var type = (string) reply["type"];
            Type replyType;
            if (!ReplyTypes.TryGetValue(type, out replyType))
            {
                Debug.LogFormat("[GameHttpService] reply {0}", json);
                return;
            }
            // "data" is written back to JSON and mapped into the reply class. The listener then
            // gets a typed object, for example ScSystemError for a refused request, under the type
            // string as event key.
            messageDispatcher.Dispatch(type, JsonMapper.ToObject(reply["data"].ToJson(), replyType));
        }
    }
}
