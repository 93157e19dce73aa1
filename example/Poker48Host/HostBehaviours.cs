using strange.extensions.context.impl;
using UnityEngine;

namespace Poker48Host
{
    /// <summary>The test scene's root: sets the Env profiles as Poker48Root does, then starts Poker48TestContext.</summary>
    public class TestContextView : ContextView
    {
        private void Awake()
        {
            Zalrevik.Env.ActiveProfiles = EnvCfg.GetProfiles();
            context = new Poker48TestContext(this);
        }
    }

    /// <summary>The engine's grid layout group, as the scene's lists use it: puts the active children in cells from the top left.</summary>
    public class HostGridLayout : MonoBehaviour
    {
        public int columns = 1;
        public Vector2 cell;

        private void Update()
        {
            var size = GetComponent<RectTransform>().sizeDelta;
            var p = transform.position;
            int i = 0;
            for (int k = 0; k < transform.childCount; k++)
            {
                var child = transform.GetChild(k);
                if (!child.gameObject.activeSelf) continue;
                child.position = new Vector3(p.x - size.x / 2 + cell.x * (i % columns + 0.5f), p.y + size.y / 2 - cell.y * (i / columns + 0.5f), p.z);
                i++;
            }
        }
    }
}
