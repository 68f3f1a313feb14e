/*
 * Each click lowers alpha by 0.15, and below 0.3 the object hides. Enabling it again restores full
 * alpha. From 1, the fifth click reaches 0.25 and hides it.
 */
using UnityEngine;

public class PoopClear : MonoBehaviour
{
    public UISprite sprite;
    
    public void OnEnable()
    {
        sprite.alpha = 1f;

    }

    public void OnClick()
    {
        sprite.alpha -= 0.15f;
        if (sprite.alpha < 0.3f)
        {
            gameObject.SetActive(false);
        }
    }
}
