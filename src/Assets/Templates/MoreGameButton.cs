/*
 * On click, calls Chartboost.ShowMoreApps.
 */
using UnityEngine;

public class MoreGameButton : MonoBehaviour
{
    public void OnClick()
    {
        Chartboost.ShowMoreApps();
    }
}
