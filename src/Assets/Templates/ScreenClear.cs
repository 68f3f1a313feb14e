/*
 * Runs a sequence of wipe steps. Enabling resets each slider's clip offset to its start value.
 * Each click starts one step that tweens the hand and slides the current panel over 0.72 seconds.
 * After the last step the object turns itself off.
 */
using UnityEngine;

public class ScreenClear : MonoBehaviour
{
    public Transform[] HandPositions;
    public UIPanel[] Sliders;
    public int[] StartOffset;
    public TweenTransform Hand;
    public int Step;

    private bool _clear;
    private float _time;

    public void OnEnable()
    {
        Step = 0;

        for (int i = 0; i < Sliders.Length; i++)
        {
            Sliders[i].gameObject.SetActive(true);
            var o = Sliders[i].clipOffset;
            o.x = StartOffset[i];
            Sliders[i].clipOffset = o;
        }
        Hand.gameObject.SetActive(false);
        _clear = false;
    }

    public void OnClick()
    {
        // Clicks are ignored while a step is running.
        if (_clear)
            return;
        Hand.gameObject.SetActive(true);
        // Each step uses two hand positions: its start at Step*2 and its end at Step*2+1.
        Hand.from = HandPositions[Step * 2];
        Hand.to = HandPositions[Step * 2+ 1];
        Hand.ResetToBeginning();
        Hand.PlayForward();
        _clear = true;
        _time = 0;
    }

    public void Update()
    {
        if (_clear)
        {
            _time += Time.deltaTime / 0.72f;
            var offset = Sliders[Step].clipOffset;
            // The multiplier falls from 1 to -1, so a start offset of 300 passes 0 at _time 0.5
            // and ends at -300.
            offset.x = StartOffset[Step] * Mathf.Max(1f-_time*2f, -1f);
            Sliders[Step].clipOffset = offset;
            if (_time >= 1)
            {
                _clear = false;
                _time = 0;
                Step++;
                if (Step >= Sliders.Length)
                {
                    Step = 0;
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
