using UnityEngine;

/// <summary>
/// Gives the game a player's input, one frame at a time. Each touch and key ends with a frame
/// without input, as a player's hand is off the screen between two taps.
/// </summary>
public static class Player
{
    public static void Touch(TouchPhase phase, float x, float y)
    {
        Input.touches = new[] { new UnityEngine.Touch { phase = phase, position = new Vector2(x, y) } };
        Host.Frame();
    }

    public static void Tap(float x, float y)
    {
        Touch(TouchPhase.Began, x, y);
        Touch(TouchPhase.Ended, x, y);
        Host.Frame();
    }

    // A touch moved in ten steps and released at the end.
    public static void Drag(float x1, float y1, float x2, float y2)
    {
        Touch(TouchPhase.Began, x1, y1);
        for (int i = 1; i <= 10; i++)
        {
            Touch(TouchPhase.Moved, x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10);
        }
        Touch(TouchPhase.Ended, x2, y2);
        Host.Frame();
    }

    public static void Click(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0f);
        Input.mouseHeld = true;
        Host.Frame();
        Input.mouseHeld = false;
        Host.Frame();
    }

    public static void Key(KeyCode key)
    {
        Input.key = key;
        Host.Frame();
        Host.Frame();
    }
}
