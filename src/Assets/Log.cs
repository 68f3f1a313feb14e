/*
 * Trace adds text to an on-screen label through the instance registered in Awake. One entry is
 * dropped only when more than 10 are stored, so at most 11 are shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class Log : MonoBehaviour
{
    private static Log inst = null;
    public UILabel label = null;
    public List<string> logs = new List<string>();

    public static void Trace(string text)
    {
        inst.add(text);
    }

    public void Awake()
    {
        inst = this;
    }

    public void add(string text)
    {
        if (logs.Count > 10)
            logs.RemoveAt(0);
        logs.Add(text);
        string result = string.Empty;
        // Rebuilds the whole label on every call, with each entry preceded by a newline.
        logs.ForEach(s => result += "\n" + s);
        label.text = result;
    }
}
