using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the game does, played frame by frame through the example's scenes as a player would.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test: Host.Reset
    /// empties the world and zeroes time, and the game's static flags are set back by hand because
    /// the reset does not touch them; all tests share this static state, which is why the assembly
    /// attribute turns off parallel runs.
    /// </summary>
    public GameTests()
    {
        Host.Reset();
        Scenes.Register();
        Scenes.playIntro = false;
        LevelManager.levelPaused = false;
        LevelManager.levelSoftPaused = false;
        GlobalGameSettings.gameSpeedMultiplier = 1f;
    }

    static void Load(string scene)
    {
        // LoadScene builds the scene during the call in this host, and the extra frame lets the
        // new behaviours run Start and a first Update before the caller reads the screen.
        SceneManager.LoadScene(scene);
        Host.Frame();
    }

    // The title with its black screen and thank-you message gone.
    static void Title()
    {
        Load("Title");
        // 0.6 s is Round(0.6 × 60) = 36 frames, enough for the black screen to go, as the first
        // test checks.
        Host.Run(0.6f);
        Player.Key(KeyCode.Space);
    }

    // The level, from a checkpoint unless the tutorial is wanted.
    static void Level(bool tutorial = false)
    {
        Load("Title");
        // GameManager.instance is read only after Title is built, and the checkpoint index has to
        // be set before Level loads; -1 asks for the tutorial and 0 for the first checkpoint.
        GameManager.instance.startCheckpointIndex = tutorial ? -1 : 0;
        Load("Level");
    }

    /// <summary>
    /// Found by tag on each call, so it gives the manager of the level loaded at that moment.
    /// </summary>
    static LevelManager Manager => GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();

    // The screen line of a visible element, or null.
    static string Line(string name) => Host.Screen().Split('\n').FirstOrDefault(l => l.StartsWith(name + " @"));

    /// <summary>
    /// The text between the first pair of double quotes on the element's line; null when the line
    /// is missing or has no text, since Screen leaves out empty text, and newlines come back as a
    /// backslash followed by n because Screen escapes them.
    /// </summary>
    static string Text(string name) => Line(name)?.Split('"').ElementAtOrDefault(1);

    [Fact]
    public void Title_plays_the_intro_on_the_first_startup_and_opens_level_select_on_later_ones()
    {
        // With the intro flag set, the first load shows the opening movie and a black screen with
        // no level-select panel, and the black screen is gone 0.6 s later.
        Scenes.playIntro = true;
        Load("Title");
        Assert.Contains("movie OpeningTitlesMovieData", Host.Screen());
        Assert.NotNull(Line("BlackScreen"));
        Assert.Null(Line("LevelSelectPanel"));
        Host.Run(0.6f);
        Assert.Null(Line("BlackScreen"));

        // The second load opens level select at once with the title music looping, and after 2 s
        // the thank-you message waits for a tap.
        Load("Title");
        Assert.NotNull(Line("LevelSelectPanel"));
        Assert.Contains("playing TitleScreen on MusicManager, volume 1, pitch 1, looped", Host.Screen());
        Host.Run(2f);
        Assert.NotNull(Line("DemoThankYou"));
        Player.Tap(10, 50);
        Assert.Null(Line("DemoThankYou"));
    }

    [Fact]
    public void Title_menu_opens_and_closes_level_select_shows_credits_and_quits()
    {
        Title();
        // By the asserts after each tap, (76,44) closes level select, (20,8) reopens it, (50,8)
        // opens the credits and (80,8) quits.
        Player.Tap(76, 44);
        Assert.Null(Line("LevelSelectPanel"));
        Player.Tap(20, 8);
        Assert.NotNull(Line("LevelSelectPanel"));
        Player.Tap(50, 8);
        // The credits take time to appear; Return dismisses them, and quitting only sets
        // Application.quitRequested in this host.
        Host.Run(1f);
        Assert.NotNull(Line("CreditsMessage"));
        Player.Key(KeyCode.Return);
        Assert.Null(Line("CreditsMessage"));
        Assert.False(Application.quitRequested);
        Player.Tap(80, 8);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Level_button_loads_the_level_two_seconds_later_and_escape_quits()
    {
        Title();
        Player.Tap(50, 32);
        // The level loads between 1.8 s and 2.1 s after the tap: the level button is still drawn
        // at 1.8 s and the Transistor is drawn by 2.1 s.
        Host.Run(1.8f);
        Assert.NotNull(Line("LevelButton"));
        Host.Run(0.3f);
        Assert.Null(Line("LevelButton"));
        Assert.NotNull(Line("Transistor"));
        Player.Key(KeyCode.Escape);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void A_touch_stays_with_the_element_it_began_on_which_fires_on_release()
    {
        Title();
        // The touch begins on the close point (76,44), moves to (20,8) and ends there; the panel
        // closes, so the release fires the element where the touch began, not the one under the
        // finger.
        Player.Touch(TouchPhase.Began, 76, 44);
        Assert.NotNull(Line("LevelSelectPanel"));
        Player.Touch(TouchPhase.Moved, 20, 8);
        Player.Touch(TouchPhase.Ended, 20, 8);
        Assert.Null(Line("LevelSelectPanel"));
        Player.Click(20, 8);
        Assert.NotNull(Line("LevelSelectPanel"));
        Assert.Contains("Hit registree is active now!", Text("DebugPanel"));

        // A screen-space overlay canvas's raycaster has no event camera.
        TouchProxy.instance.currentRaycaster.eventCamera = null;
        // The same tap still closes the panel with no event camera set.
        Player.Tap(76, 44);
        Assert.Null(Line("LevelSelectPanel"));
    }

    [Fact]
    public void Touch_routing_passes_unregistered_elements_and_keeps_mouse_and_finger_apart()
    {
        Title();
        // The credits text lies over Level 1, and takes no touches itself.
        Player.Tap(50, 8);
        // With credits open, this tap lands on the credits text, which the debug panel names, yet
        // Level 1 beneath still gets the tap and loads, as the Transistor shows 2.1 s later.
        Player.Tap(50, 32);
        Assert.Contains("User tapped on game object CreditsMessage", Text("DebugPanel"));
        Host.Run(2.1f);
        Assert.NotNull(Line("Transistor"));

        Title();
        Player.Tap(76, 44);
        // The mouse goes down over the credits point and is held across a frame while a finger
        // taps (20,8); the finger's tap reopens level select without ending the mouse press, and
        // the credits open only on the frame the mouse is let up.
        Input.mousePosition = new Vector3(50, 8, 0);
        Input.mouseHeld = true;
        Host.Frame();
        Player.Touch(TouchPhase.Began, 20, 8);
        Player.Touch(TouchPhase.Ended, 20, 8);
        Assert.NotNull(Line("LevelSelectPanel"));
        Assert.Null(Line("CreditsMessage"));
        Input.mouseHeld = false;
        Host.Frame();
        Assert.NotNull(Line("CreditsMessage"));
    }

    [Fact]
    public void Messages_ignore_a_press_held_over_from_before()
    {
        // A finger that went down on the screen before.
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(10, 50) } };
        // Input.touches is set before loading, so the scene's first frame already sees a Began
        // touch, and the Stationary frame keeps the same finger down.
        Load("Title");
        Player.Touch(TouchPhase.Stationary, 10, 50);
        Host.Run(1f);
        // The thank-you message ignores the finger held since before it appeared; only the fresh
        // tap closes it.
        Assert.NotNull(Line("DemoThankYou"));
        Player.Tap(10, 50);
        Assert.Null(Line("DemoThankYou"));

        // A key that went down as the credits button was released.
        Player.Touch(TouchPhase.Began, 50, 8);
        // Input.key lasts until the next EndFrame, so Space is down together with the Ended touch;
        // the credits still open and stay until a later Space press.
        Input.key = KeyCode.Space;
        Player.Touch(TouchPhase.Ended, 50, 8);
        Host.Run(0.5f);
        Assert.NotNull(Line("CreditsMessage"));
        Player.Key(KeyCode.Space);
        Assert.Null(Line("CreditsMessage"));
    }

    [Fact]
    public void Help_book_turns_with_buttons_hidden_at_the_ends_and_reopens_at_the_last_page()
    {
        Level();
        // (87,56) opens the help book at page 1 with the left button hidden, (74,16) turns forward
        // and (26,16) turns back.
        Player.Tap(87, 56);
        Assert.NotNull(Line("Page1"));
        Assert.Null(Line("LeftButton"));
        Player.Tap(74, 16);
        Assert.NotNull(Line("Page2"));
        Assert.NotNull(Line("LeftButton"));
        Player.Tap(74, 16);
        Assert.NotNull(Line("Page3"));
        Assert.Null(Line("RightButton"));
        Player.Tap(26, 16);
        // After turning back from page 3 to page 2, (77,45) closes the book, and reopening shows
        // page 2, the last page seen.
        Player.Tap(77, 45);
        Assert.Null(Line("Page2"));
        Assert.Null(Line("CloseButton"));
        Player.Tap(87, 56);
        Assert.NotNull(Line("Page2"));
    }

    /// <summary>
    /// Sets up the shared dialogue box with a time per character and the Voice clip, starts
    /// WriteText on it, and runs one frame so the first character is out before the caller checks.
    /// </summary>
    static TextBox Say(string line, float charTime)
    {
        TextBox tb = Scenes.dialogue;
        tb.ConfigureTextBox(true, charTime, SoundClipManager.GetSoundClip("Voice"));
        tb.StartCoroutine(tb.WriteText(line));
        Host.Frame();
        return tb;
    }

    [Fact]
    public void Text_box_types_with_voice_blips_pauses_at_a_caret_and_shows_all_on_a_tap()
    {
        Level();
        // At 0.2 s a character, "a" shows on the first frame with the voice playing, "b" within
        // 0.3 s more, and the caret then holds the text at "ab" until a tap.
        Say("ab^cdefg", 0.2f);
        Assert.Equal("a", Text("DialogueText"));
        Assert.Contains("playing Voice on DialogueText", Host.Screen());
        Host.Run(0.3f);
        Assert.Equal("ab", Text("DialogueText"));
        Host.Run(0.2f);
        Assert.Equal("ab", Text("DialogueText"));
        Player.Tap(50, 50);
        Host.Run(0.5f);
        // After the tap the rest of the line comes out, all of "abcdefg" within 0.5 s.
        Assert.Equal("abcdefg", Text("DialogueText"));

        // About one character each charTime.
        Say("abcdefghijklmnop", 0.2f);
        // The frame in Say plus Round(1 × 60) = 60 frames is about 1.02 s, so at 0.2 s a character
        // about 5 show; the range accepts 4 or 5.
        Host.Run(1f);
        Assert.InRange(Text("DialogueText").Length, 4, 5);
    }

    [Fact]
    public void Text_box_wraps_drops_carets_on_a_skip_shows_at_once_without_char_time_and_fades()
    {
        Level();
        // At 10 characters a line, "hello there" (11) does not fit and breaks after hello, as does
        // "there world"; the skip key drops the caret, and Screen prints each newline as
        // backslash-n.
        Scenes.dialogue.SetCharsPerLine(10);
        Say("hello^ there world", 0.1f);
        Player.Key(KeyCode.Space);
        Host.Run(0.2f);
        Assert.Equal("hello\\nthere\\nworld", Text("DialogueText"));
        // A word longer than a line breaks at the limit.
        Say("abcdefghijklmno pq", 0.1f);
        // "abcdefghijklmno" (15) is cut after its 10th character, and the remaining "klmno pq" (8)
        // fits on one line.
        Player.Key(KeyCode.Space);
        Host.Run(0.2f);
        Assert.Equal("abcdefghij\\nklmno pq", Text("DialogueText"));

        // A char time of 0 writes the whole line on the first frame, with the caret removed.
        TextBox tb = Say("hello^ there world", 0f);
        Assert.Equal("hello there world", Text("DialogueText"));
        tb.ClearText();
        Assert.Null(Text("DialogueText"));
        tb.SetText("faded");
        tb.SetDimensions(50, 8);
        // Screen prints the rect's centre, so a 50x8 box at (50,4) starts at x 25, y 0.
        Assert.StartsWith("DialogueText @(50,4) 50x8", Line("DialogueText"));
        // Screen leaves out graphics whose alpha is 0, so the line is still there at 0.5 s and
        // gone by 1.1 s once the fade has taken the text out of view.
        tb.StartCoroutine(tb.FadeText(1f, 1f, 0f));
        Host.Run(0.5f);
        Assert.NotNull(Line("DialogueText"));
        Host.Run(0.6f);
        Assert.Null(Line("DialogueText"));
    }

    static void AddParticle(CallDot dot)
    {
        // A bare child named Particle under the dot; the transistor tests add these as the
        // distortion a call carries.
        new GameObject("Particle").transform.SetParent(dot.transform);
    }

    [Fact]
    public void Transistor_cures_one_particle_a_charge_then_recharges()
    {
        Level();
        AddParticle(Scenes.callDot);
        AddParticle(Scenes.callDot);
        // One charge cures one particle: ChargeLight3 goes off first and ChargeLight2 has no
        // trigger yet.
        Scenes.transistor.TreatCall(Scenes.callDot);
        Host.Frame();
        Assert.Null(Line("Particle1"));
        Assert.Contains("ChargeLight3 animation: LightOff", Host.Screen());
        Assert.DoesNotContain("ChargeLight2 animation", Host.Screen());
        // Two more treated calls use up all three charges, so ChargeLight1 goes off and the text
        // turns to Charging...
        Scenes.transistor.TreatCall(Scenes.callDot);
        Scenes.transistor.TreatCall(Scenes.callDot);
        Host.Frame();
        Assert.Contains("ChargeLight1 animation: LightOff", Host.Screen());
        Assert.Equal("Charging...", Text("TransistorText"));
        Assert.False(Scenes.callDot.DistortionIsGone());

        // While charging, calls pass untouched.
        Scenes.transistor.TreatCall(Scenes.callDot);
        Assert.False(Scenes.callDot.DistortionIsGone());
        // The recharge ends more than 9.5 s and at most 10.1 s after the charges ran out,
        // relighting ChargeLight1 and letting the next call clear the dot.
        Host.Run(9.5f);
        Assert.Equal("Charging...", Text("TransistorText"));
        Host.Run(0.6f);
        Assert.Equal("Charged!", Text("TransistorText"));
        Assert.Contains("ChargeLight1 animation: LightOn", Host.Screen());
        Scenes.transistor.TreatCall(Scenes.callDot);
        Assert.True(Scenes.callDot.DistortionIsGone());
    }

    [Fact]
    public void Transistor_passes_clean_calls_and_leaves_paused_time_out_of_the_recharge()
    {
        Level();
        // With no particles on the dot, three calls spend no charge: no light gets a trigger and
        // the transistor stays Charged!.
        Scenes.transistor.TreatCall(Scenes.callDot);
        Scenes.transistor.TreatCall(Scenes.callDot);
        Scenes.transistor.TreatCall(Scenes.callDot);
        Host.Frame();
        Assert.DoesNotContain("ChargeLight1 animation", Host.Screen());
        Assert.Equal("Charged!", Text("TransistorText"));

        AddParticle(Scenes.callDot);
        Scenes.transistor.TreatCall(Scenes.callDot);
        // (95,56) toggles pause; the 5 s spent paused are not counted, since Charging... still
        // shows 9.5 s after unpausing and Charged! follows 0.6 s later.
        Player.Tap(95, 56);
        Host.Run(5f);
        Player.Tap(95, 56);
        Host.Run(9.5f);
        Assert.Equal("Charging...", Text("TransistorText"));
        Host.Run(0.6f);
        Assert.Equal("Charged!", Text("TransistorText"));
    }

    [Fact]
    public void Dragging_a_wire_end_into_a_hole_plugs_it_in()
    {
        Level();
        // A drop at (11,31) puts the wire end at (10,30).
        Player.Drag(14, 10, 11, 31);
        Assert.StartsWith("Wire1End1 @(10,30)", Line("Wire1End1"));
    }

    [Fact]
    public void A_wire_end_dropped_outside_any_hole_stays_there_unplugged()
    {
        Level();
        // A drop away from every hole leaves the end at the drop point, and it can be picked up
        // there and moved again.
        Player.Drag(14, 10, 20, 20);
        Assert.StartsWith("Wire1End1 @(20,20)", Line("Wire1End1"));
        Player.Drag(20, 20, 50, 30);
        Assert.StartsWith("Wire1End1 @(50,30)", Line("Wire1End1"));
    }

    [Fact]
    public void Distortion_tutorial_walks_through_texts_connections_and_charges_once()
    {
        Level(tutorial: true);
        // From checkpoint -1 the tutorial pauses the level within 1.1 s, hides the pause button
        // and shows its first text; taps at (50,30) step through the texts.
        Host.Run(1.1f);
        Assert.True(LevelManager.levelPaused);
        Assert.Null(Line("PauseButton"));
        Assert.Equal("This Call Dot has a distortion particle orbiting it.", Text("TutorialText"));
        Player.Tap(50, 30);
        Player.Tap(50, 30);
        Assert.StartsWith("You must pass", Text("TutorialText"));
        Player.Tap(50, 30);
        // Closing the text box trades the full pause for a soft pause.
        Assert.Null(Line("TutorialTextBox"));
        Assert.False(LevelManager.levelPaused);
        Assert.True(LevelManager.levelSoftPaused);

        Assert.Contains("turned", Line("Arrow"));
        // The pointer appears between 2.9 s and 3.1 s after the box closes, and a touch on the
        // wire end hides it and the arrow.
        Host.Run(2.9f);
        Assert.Null(Line("Pointer"));
        Host.Run(0.2f);
        Assert.NotNull(Line("Pointer"));
        Player.Touch(TouchPhase.Began, 14, 10);
        Assert.Null(Line("Pointer"));
        Assert.Null(Line("Arrow"));
        Player.Touch(TouchPhase.Moved, 10, 30);
        Player.Touch(TouchPhase.Ended, 10, 30);
        Host.Run(0.1f);
        // After this plug-in the arrow is drawn at (32,20); the next three drags connect the other
        // wire ends.
        Assert.Contains("@(32,20)", Line("Arrow"));
        Player.Drag(26, 10, 38, 30);
        Player.Drag(74, 10, 62, 30);
        Player.Drag(86, 10, 90, 30);
        Host.Run(0.1f);

        // The connections bring the next texts with the pointer at (58,35); three taps end the
        // tutorial, bring back the pause button and lift the soft pause.
        Assert.StartsWith("Transistors will lose", Text("TutorialText"));
        Assert.StartsWith("Pointer @(58,35)", Line("Pointer"));
        Player.Tap(50, 30);
        Player.Tap(50, 30);
        Player.Tap(50, 30);
        Assert.Null(Line("TutorialTextBox"));
        Assert.NotNull(Line("PauseButton"));
        Assert.False(LevelManager.levelSoftPaused);

        // Running the tutorial a second time does not pause the level again.
        Manager.tutorial.RunTutorial();
        Host.Run(1.1f);
        Assert.False(LevelManager.levelPaused);
    }

    [Fact]
    public void Distortion_tutorial_does_not_run_from_a_checkpoint()
    {
        Level();
        // From checkpoint 0 the level is not paused and no tutorial box appears after the 1.1 s
        // the tutorial needed.
        Host.Run(1.1f);
        Assert.False(LevelManager.levelPaused);
        Assert.Null(Line("TutorialTextBox"));
    }

    /// <summary>
    /// The flag travels in a one-element array because iterator methods can't take ref or out
    /// parameters; done[0] turns true on the step after the wait ends.
    /// </summary>
    static IEnumerator Wait(float s, bool willPause, bool scaleGameSpeed, bool[] done)
    {
        yield return TimeTools.WaitForSeconds_FramerateIndependent(s, willPause, scaleGameSpeed);
        done[0] = true;
    }

    [Fact]
    public void Pause_stops_animators_and_paused_time_is_left_out_of_waits()
    {
        Level();
        var done = new bool[1];
        // A 1 s wait that honours pause: 1.1 s paused doesn't finish it, 1 s after unpausing does,
        // and while paused the animators are disabled, which Screen marks as paused.
        Scenes.transistor.StartCoroutine(Wait(1f, true, false, done));
        Player.Tap(95, 56);
        Assert.True(LevelManager.levelPaused);
        Assert.Contains("CallDot animation: idle, paused", Host.Screen());
        Host.Run(1.1f);
        Assert.False(done[0]);
        Player.Tap(95, 56);
        Assert.DoesNotContain("paused", Host.Screen());
        Host.Run(1f);
        Assert.True(done[0]);

        // With game speed 2 and scaling on, a 1 s wait finishes within 0.55 s, which is 33 frames.
        GlobalGameSettings.gameSpeedMultiplier = 2f;
        done[0] = false;
        Scenes.transistor.StartCoroutine(Wait(1f, false, true, done));
        Host.Run(0.55f);
        Assert.True(done[0]);
    }

    [Fact]
    public void Registering_for_pause_leaves_an_object_under_an_inactive_parent_active_itself()
    {
        Level();
        var parent = new GameObject("Parent");
        var child = new GameObject("Child");
        child.transform.SetParent(parent.transform);
        parent.SetActive(false);
        // RegisterForPause is called on a child whose parent is inactive, and the child's own
        // active flag stays true.
        child.AddComponent<AnimPauser>().RegisterForPause();
        Assert.True(child.activeSelf);
    }

    [Fact]
    public void Pointer_taps_and_drags_holds_while_paused_and_hides_on_end()
    {
        Level();
        AutoPointer pointer = Manager.tutorial.pointer;
        RectTransform light = Scenes.transistor.chargeLights[0].GetComponent<RectTransform>();
        // Point starts the pointer at (42,35), 4x6, with the HandUp sprite and switches to
        // HandDown within 1.1 s; while paused its line stays the same.
        pointer.StartBehavior_Point(light);
        Assert.StartsWith("Pointer @(42,35) 4x6 sprite HandUp", Line("Pointer"));
        Host.Run(1.1f);
        Assert.EndsWith("HandDown", Line("Pointer"));
        Player.Tap(95, 56);
        Host.Run(1.5f);
        string held = Line("Pointer");
        Host.Run(1.1f);
        Assert.Equal(held, Line("Pointer"));
        Player.Tap(95, 56);
        pointer.EndBehavior();
        Assert.Null(Line("Pointer"));

        RectTransform hole = Scenes.transistor.connectorHole1.GetComponent<RectTransform>();
        // OneWayDrag starts at the same spot already pressed (HandDown), stands lifted at (38,30)
        // by 0.4 s, holds there through a pause, and EndBehavior hides it.
        pointer.StartBehavior_OneWayDrag(light, hole, 20f);
        Assert.StartsWith("Pointer @(42,35) 4x6 sprite HandDown", Line("Pointer"));
        Host.Run(0.4f);
        Assert.StartsWith("Pointer @(38,30) 4x6 sprite HandUp", Line("Pointer"));
        Player.Tap(95, 56);
        Host.Run(3f);
        Assert.StartsWith("Pointer @(38,30)", Line("Pointer"));
        pointer.EndBehavior();
        Assert.Null(Line("Pointer"));
    }
}
