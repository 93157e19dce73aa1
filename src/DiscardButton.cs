/*
 * A drop target for discarding cards. Its glow starts hidden, turns on when any 2D trigger or
 * collision enters, and turns off when that contact leaves. Discard ignores its argument and
 * always returns true.
 */
using UnityEngine;
using UnityEngine.UI;
public class DiscardButton : MonoBehaviour
{
    public Image DropGlow;
    internal bool clickable;

    // Start is called before the first frame update
    void Start()
    {
        DropGlow.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    internal bool Discard(object p)
    {
        return true;
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        DropGlow.enabled = true;
    }

    public void OnTriggerExit2D(Collider2D col)
    {
        DropGlow.enabled = false;
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        DropGlow.enabled = true;
    }

    public void OnCollisionExit2D(Collision2D collision)
    {
        DropGlow.enabled = false;
    }
}
