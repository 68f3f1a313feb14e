using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// Plays the scene from typed commands, one a line, at 0.02 s a frame.
public class Host
{
    /// <summary>
    /// The deltaTime of every frame run here; durations are rounded to whole frames of it, so 0.1 s
    /// is 5 frames.
    /// </summary>
    public const float FrameTime = 0.02f;
    public readonly Scene Scene;
    readonly TextWriter output;

    public Host(TextWriter output)
    {
        this.output = output;
        Scene = new Scene();
    }

    public void Run(string line)
    {
        // Dropping empty entries lets several spaces separate arguments; a blank line, or a first
        // word starting with #, does nothing.
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#"))
            return;
        // Parses argument i with the invariant culture, so 0.5 reads the same in every locale; a
        // missing argument throws IndexOutOfRangeException and a bad number FormatException, both
        // caught below.
        float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        try
        {
            switch (a[0])
            {
                case "touch": Touch(TouchPhase.Began, F(1), F(2)); break;
                case "drag": Touch(TouchPhase.Moved, F(1), F(2)); break;
                case "lift": Touch(TouchPhase.Ended, F(1), F(2)); break;
                case "swipe": Swipe(F(1), F(2), F(3), F(4), F(5)); break;
                case "tilt": Input.acceleration = new Vector3(F(1), F(2), F(3)); break;
                case "mouse": Input.mousePosition = new Vector3(F(1), F(2), 0); break;
                // Case is ignored, so c gives KeyCode.C; the frame run here is the only one that
                // sees the key, since Frame clears keysDown.
                case "key":
                    Input.keysDown.Add(Enum.Parse<KeyCode>(a[1], true));
                    Engine.Frame(FrameTime);
                    break;
                case "wait": Wait(F(1)); break;
                case "send":
                    // The fourth word, if any, is passed as a float when it parses, else the rest
                    // of the line is passed as one string: send Shop Buy 5 passes 5f, and send Log
                    // Say hi there passes "hi there".
                    var target = GameObject.Find(a[1]);
                    if (target == null)
                        output.WriteLine("no object " + a[1]);
                    else
                        target.SendMessage(a[2], a.Length < 4 ? null : float.TryParse(a[3], NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : string.Join(" ", a.Skip(3)));
                    break;
                case "show": Show(); break;
                default: output.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            // Only these three exception kinds are reported and skipped; any other kind thrown
            // during a frame passes to the caller.
            output.WriteLine("cannot do: " + line + " (" + e.Message + ")");
        }
    }

    public void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            Engine.Frame(FrameTime);
    }

    void Touch(TouchPhase phase, float x, float y)
    {
        // Frame clears touches at its end, so each touch is seen by one frame only.
        Input.touches = new[] { new UnityEngine.Touch { phase = phase, position = new Vector2(x, y) } };
        Engine.Frame(FrameTime);
    }

    // A press, the moves in between, one a frame, and the release after the given time.
    void Swipe(float x1, float y1, float x2, float y2, float seconds)
    {
        // At least one frame. From (100, 0) to (200, 0) over 0.1 s gives frames 5: Began at 100,
        // Moved at 120, 140, 160 and 180, Ended at 200, six frames in all, one more than the time.
        int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
        Touch(TouchPhase.Began, x1, y1);
        for (int i = 1; i < frames; i++)
            Touch(TouchPhase.Moved, x1 + (x2 - x1) * i / frames, y1 + (y2 - y1) * i / frames);
        Touch(TouchPhase.Ended, x2, y2);
    }

    // What a player sees and hears.
    void Show()
    {
        var s = Scene;
        var animator = s.Character.Animator;
        var sounds = s.Character.Sounds.Source;
        var beastDecals = new[]
        {
            s.Decals.CurrentFrontTopDecal, s.Decals.CurrentFrontCenterDecal, s.Decals.CurrentFrontBottomDecal,
            s.Decals.CurrentBackTopDecal, s.Decals.CurrentBackCenterDecal, s.Decals.CurrentBackBottomDecal,
        }.Where(d => d != null && d.activeSelf).Select(d => d.name);
        // activeSelf is the object's own flag, so an object under an inactive parent still counts
        // as shown.
        var shown = new[] { s.Weapon.HelpHand, s.Hearts.BuyHeartWindow, s.PoopSprite, s.ScreenClear, s.Urine, s.Sight, s.Character.Poop }.Where(g => g.activeSelf).Select(g => g.name);
        output.WriteLine($"time {Time.time:F2} | money {s.MoneyLabel.text} | health {s.Hearts.Health.text} | hearts {string.Join(" ", s.Hearts.Hearts.Select(h => h.spriteName))} | timer {s.TimerLabel.text}");
        output.WriteLine($"beast at x {s.Beast.transform.position.x:F2} facing {s.Beast.transform.localEulerAngles.y:F0} | {string.Join(" ", new[] { "Walk", "Ready", "Crouch", "Cry", "Bue" }.Where(animator.GetBool))} | direction {animator.GetInteger("DirectionTarget")}");
        // FindObjectsOfType counts only objects active in the hierarchy; a decal holder without a
        // mesh adds 0.
        output.WriteLine($"decals on the beast: {string.Join(" ", beastDecals)} | world decals {Object.FindObjectsOfType<DS_Decals>().Sum(d => d.DecalsMesh?.Projectors.Count ?? 0)} | projected {Object.FindObjectsOfType<Projector>().Length} | skinned {Object.FindObjectsOfType<DS_SkinnedDecals>().Sum(d => d.DecalsMesh?.Projectors.Count ?? 0)} | test projector uv {s.DecalTest.Pj.uv1RectangleIndex}");
        output.WriteLine($"bullets: {string.Join(", ", Object.FindObjectsOfType<Bullet>().Select(b => b.name + " " + b.transform.position))} | floor points {string.Join(" ", Bullet.Points.Select(x => x.ToString("F2")))} | effects playing {Object.FindObjectsOfType<ParticleSystem>().Count(p => p.isPlaying)}");
        // The shop counts as open when it sits at its tween's end position, within the Vector3
        // equality tolerance.
        output.WriteLine($"shown: {string.Join(" ", shown)} | poop alpha {s.PoopSprite.GetComponent<UISprite>().alpha:F2} | shop {(s.Shop.transform.position == s.Shop.GetComponent<TweenTransform>().to.position ? "open" : "closed")}");
        // The clip name shows only while Time.time is before the clip's end; newlines in the log
        // become slashes to keep one line.
        output.WriteLine($"volume {AudioListener.volume} | beast sound {(sounds.isPlaying ? sounds.clip.name : "none")} | log {s.LogLabel.text?.Replace("\n", " / ")}");
    }
}
