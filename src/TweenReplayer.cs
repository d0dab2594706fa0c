/*
 * On enable, rewinds and replays every tweener on this object that is not currently active and
 * enabled.
 */
using UnityEngine;

public class TweenReplayer : MonoBehaviour
{
    private void OnEnable()
    {
        UITweener[] tws = GetComponents<UITweener>();
        foreach (UITweener tw in tws)
        {
            if (!tw.isActiveAndEnabled)
            {
                tw.ResetToBeginning();
                tw.PlayForward();
            }
        }
    }
}
