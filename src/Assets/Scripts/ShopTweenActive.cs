/*
 * Slides a shop panel with a TweenTransform. Toogle plays toward whichever end the panel is not
 * at, and Hide sends it back to the start end.
 */
using UnityEngine;

public class ShopTweenActive : MonoBehaviour
{
	public TweenTransform Tween;

	public void Toogle()
	{
		if (Tween.isActiveAndEnabled)
			return;

		if (transform.position == Tween.to.position)
		{
			Tween.PlayReverse();
		}
		else
			Tween.PlayForward();
	}

	public void Hide()
	{
		if (transform.position != Tween.from.position)
		{
			Tween.PlayReverse();
		}
	}
}
