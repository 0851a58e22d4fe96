/*
 * Describes one spin mode of the reels: direction, speed, timing, bounce and stop behaviour, and
 * how wins are shown afterwards. The JSON constructor starts from the field defaults and replaces
 * only the values whose keys are present. It converts every duration, delay and acceleration from
 * integer milliseconds to seconds, while speeds, ratios and pixel offsets are read as floats
 * unchanged. The nested win object is parsed by WinParameters in the same way, and the
 * parameterless constructor keeps every default.
 */
using UnityEngine;

public class SpinMode
{
    public bool useAnticipation = false;

    /// <summary>
    /// Five entries by default; a JSON array replaces the whole array with whatever length it has.
    /// </summary>
    public int[] directions = { 1, 1, 1, 1, 1 };

    public float spinSpeed = 12f;

    public float spinDuration = 2f;

    /// <summary>
    /// Both delay arrays default to five zero-second entries; when read from JSON their length
    /// follows the JSON array, not five.
    /// </summary>
    public float[] spinStartDelay = new float[5];
    public float[] spinStopDelay = new float[5];

    public float spinStartAcceleration = 0.1f;
    public float spinAccelerationRatio = 0.1f;

    public float spinStopDeceleration = 0.1f;
    public float spinDecelerationRatio = 0.1f;

    public float bounceDuration = 0.2f;
    public float bounceImpositionPxl = 40f;

    public float bounceStopDuration = 0.2f;
    public float bounceStopImpositionPxl = 40f;

    public bool canSpin = true;
    public bool canStop = true;

    public bool useSingleStopSound = true;

    public WinParameters winParameters = new WinParameters();

    public SpinMode(JSON json)
    {
        if (json.fields.ContainsKey("directions"))
        {
            directions = json.ToArray<int>("directions");
        }
        if (json.fields.ContainsKey("spinSpeed"))
        {
            spinSpeed = json.ToFloat("spinSpeed");
        }
        if (json.fields.ContainsKey("spinDuration"))
        {
            // Milliseconds to seconds: 2500 becomes 2.5.
            spinDuration = json.ToInt("spinDuration") * 0.001f;
        }
        if (json.fields.ContainsKey("spinStartDelay"))
        {
            // Each delay is converted element by element, so [0, 150, 300] becomes 0, 0.15 and 0.3
            // seconds.
            int[] temp = json.ToArray<int>("spinStartDelay");
            spinStartDelay = new float[temp.Length];
            for (int i = 0; i < temp.Length; i++)
            {
                spinStartDelay[i] = temp[i] * 0.001f;
            }
        }
        if (json.fields.ContainsKey("spinStartAcceleration"))
        {
            spinStartAcceleration = json.ToInt("spinStartAcceleration") * 0.001f;
        }
        if (json.fields.ContainsKey("spinAccelerationRatio"))
        {
            // The ratios are read as plain floats and, unlike the acceleration and deceleration
            // times beside them, not scaled.
            spinAccelerationRatio = json.ToFloat("spinAccelerationRatio");
        }
        if (json.fields.ContainsKey("spinStopDeceleration"))
        {
            spinStopDeceleration = json.ToInt("spinStopDeceleration") * 0.001f;
        }
        if (json.fields.ContainsKey("spinDecelerationRatio"))
        {
            spinDecelerationRatio = json.ToFloat("spinDecelerationRatio");
        }
        if (json.fields.ContainsKey("spinStopDelay"))
        {
            int[] temp = json.ToArray<int>("spinStopDelay");
            spinStopDelay = new float[temp.Length];
            for (int i = 0; i < temp.Length; i++)
            {
                spinStopDelay[i] = temp[i] * 0.001f;
            }
        }
        if (json.fields.ContainsKey("bounceDuration"))
        {
            bounceDuration = json.ToInt("bounceDuration") * 0.001f;
        }
        if (json.fields.ContainsKey("bounceImpositionPxl"))
        {
            bounceImpositionPxl = json.ToFloat("bounceImpositionPxl");
        }
        if (json.fields.ContainsKey("bounceStopDuration"))
        {
            bounceStopDuration = json.ToInt("bounceStopDuration") * 0.001f;
        }
        if (json.fields.ContainsKey("bounceStopImpositionPxl"))
        {
            bounceStopImpositionPxl = json.ToFloat("bounceStopImpositionPxl");
        }
        if (json.fields.ContainsKey("canSpin"))
        {
            canSpin = json.ToBoolean("canSpin");
        }
        if (json.fields.ContainsKey("canStop"))
        {
            canStop = json.ToBoolean("canStop");
        }
        if (json.fields.ContainsKey("useSingleStopSound"))
        {
            useSingleStopSound = json.ToBoolean("useSingleStopSound");
        }

        if (json.fields.ContainsKey("useAnticipation"))
        {
            useAnticipation = json.ToBoolean("useAnticipation");
        }
        // Without a win key the default WinParameters created by the field initializer is kept.
        if (json.fields.ContainsKey("win"))
        {
            winParameters = new WinParameters(json.ToJSON("win"));
        }
    }

    public SpinMode() { }
}

/// <summary>
/// Display settings for wins, defaulting to showing all win lines together for 2 seconds with
/// animations and without looping single lines; the JSON constructor overrides only keys that are
/// present.
/// </summary>
public class WinParameters
{
    public bool loop_single_win_lines = false;
    public bool show_all_win_lines = true;
    public float time_all_win_lines = 2f;
    public bool show_win_animations = true;


    public WinParameters()
    {
    }

    public WinParameters(JSON json)
    {
        if (json.fields.ContainsKey("show_all_win_lines"))
        {
            show_all_win_lines = json.ToBoolean("show_all_win_lines");
        }
        if (json.fields.ContainsKey("time_all_win_lines"))
        {
            // Milliseconds to seconds, so 3000 shows all lines for 3 seconds.
            time_all_win_lines = json.ToInt("time_all_win_lines") * 0.001f;
        }
        if (json.fields.ContainsKey("show_win_animations"))
        {
            show_win_animations = json.ToBoolean("show_win_animations");
        }
        if (json.fields.ContainsKey("loop_single_win_lines"))
        {
            loop_single_win_lines = json.ToBoolean("loop_single_win_lines");
        }
    }
}
