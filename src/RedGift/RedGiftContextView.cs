/*
 * Unity entry point: Awake creates the RedGiftContext with this view as its root.
 */
using UnityEngine;

namespace RedGift
{
    public class RedGiftContextView : strange.extensions.context.impl.ContextView
    {
        void Awake()
        {
            context = new RedGiftContext(this);
        }
    }
}
