using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game GM console: the line typed into input is sent with the send button and raised as
/// GmCommandReceived, which the Zalrevik shell listens to.
/// </summary>
public class DebugLogView : MonoBehaviour
{
    public static event Action<string> GmCommandReceived;

    public Text input;
    public GameObject sendBtn;

    void Start()
    {
        sendBtn.AddComponent<Button>().onClick.AddListener(OnSend);
    }

    private void OnSend()
    {
        string line = input.text;
        input.text = "";
        Debug.Log("[GM] > " + line);
        if (GmCommandReceived != null)
        {
            GmCommandReceived(line);
        }
    }
}
