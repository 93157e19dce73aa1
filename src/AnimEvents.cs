using UnityEngine;

public class AnimEvents : MonoBehaviour
{
    public System.Action playCompleteAction;
    /// <summary>
    /// Called from an animation event. The callback runs at most once and is then cleared, so a
    /// replay without a new callback does nothing.
    /// </summary>
    public void PlayComplete(string msg)
    {
        Debug.Log(msg);
        if (playCompleteAction != null)
        {
            playCompleteAction();
        }
        playCompleteAction = null;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
