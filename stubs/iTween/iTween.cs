// Stand-in for the iTween tweening library: FadeTo is logged, no tween runs (the caller removes the object when the fade would end).
using UnityEngine;

public class iTween
{
    public static void FadeTo(GameObject target, float alpha, float time)
    {
        Debug.Log("[iTween] FadeTo " + (target != null ? target.name : "null") + " alpha " + alpha + " in " + time + "s");
    }
}
