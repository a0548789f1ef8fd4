using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Linq;
using System.ComponentModel;
using System.Text.RegularExpressions;

/// <summary>
/// Types a line out one character at a time, with a voice blip per audible character and a tap or
/// key to jump to the full line.
/// </summary>
public class TextBox : MonoBehaviour
{
    private TextMeshProUGUI text;
    private RectTransform rt;
    private AudioSource aud;
    private Rect textRect;
    private string textBuffer;   //The text that is currently visible in the textbox
    private string currentFullLine; //The currently-playing line of text
    private bool currentlyWritingText = false; //Is this textbox in the midst of typing out a line of text?
    private bool lastFrameTouchInput = false;  //Was there touch input this frame
    private bool voicePlaying = false;          //Is a voice line currently playing?
    private int curIndex = 0;

    /// <summary>
    /// Characters that print without a voice blip: newline, period, caret and space.
    /// </summary>
    private const string silentChars = "\n.^ ";

    //Used for determining whether an input char is normally displayed or not
    //Syntax as follows:
    //"(\^)?"
    private Regex culledCharsRegex = new Regex("(\\^)?");

    public float rawVolume = 1.0f;

    [DefaultValue(0.2f)]    //The time between characters while text is typing
    public float charTime { get; set; }
    public float pitchMin { get; set; }
    public float pitchMax { get; set; }
    public bool skippable { get; set; }
    public bool interruptSound { get; set; }
    public int lineChars = 100;

    private void Awake()
    {
        text = GetComponent<TextMeshProUGUI>();
        aud = GetComponent<AudioSource>();
        rt = GetComponent<RectTransform>();
        textRect = rt.rect;

        text.raycastTarget = false;
        interruptSound = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        aud = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Skip requests are latched only while a skippable line is typing; WriteText clears the
        // flag once the line finishes.
        if(currentlyWritingText && skippable)
        {
            if((Input.touchCount > 0 && (Input.touches[0].phase == TouchPhase.Began)) || Input.anyKeyDown)
            {
                lastFrameTouchInput = true;
            }
        }
    }

    //Total config including attributes
    public void ConfigureTextBox(bool skip, float cTime = 0.2f, AudioClip inClip = null, bool interrupt = false, float pMin = 0.85f, float pMax = 1.15f)
    {
        charTime = cTime;
        skippable = skip;
        pitchMin = pMin;
        pitchMax = pMax;        
        aud.clip = inClip;

        interruptSound = interrupt;
    }

    //Set the width and height of the inner text element
    public void SetDimensions(float inWidth, float inHeight)
    {
        textRect.width = inWidth;
        textRect.height = inHeight;
        text.rectTransform.sizeDelta = new Vector2(inWidth, inHeight);
    }

    public void SetPosition(Vector2 pos)
    {
        text.rectTransform.localPosition = pos;
    }

    //Used for instant updates of text
    public void SetText(string txt)
    {
        text.text = txt;
    }

    public void SetFontSize(int i)
    {
        text.fontSize = i;
    }

    public void SetAlignment(TextAlignmentOptions ta)
    {
        text.alignment = ta;
    }

    public void ClearText()
    {
        text.text = string.Empty;
    }

    public void SetAudioClip(AudioClip inClip)
    {
        aud.clip = inClip;
    }

    public void SetCharTime(float cTime)
    {
        if(cTime < 0f)
        {
            charTime = 0f;
        }
        else
        {
            charTime = cTime;
        }
    }

    /// <summary>
    /// Wraps str at spaces so no line is longer than lineChars. With lineChars 10, "hello there
    /// world" becomes "hello\nthere\nworld".
    /// </summary>
    private void InsertLineBreaks(ref string str)
    {
        Debug.Log("Textbox line char max:" + lineChars);
       
       //As we scan for breaks, build a string of what we have so far.  If we need to break, add '\n' instead of finished str.
        string newStr = string.Empty;
        string workingStr = str;

        while(true)
        {        
            if(workingStr.Length > lineChars)
            {                        
                int lastSpaceInd;

                //If the immediately next char is a space, lineChar index is special case.
                //simply split as such.   
                if(workingStr[lineChars] == ' ')
                {
                    lastSpaceInd = lineChars;
                    newStr += workingStr.Substring(0, lastSpaceInd);
                    newStr += '\n';

                    //remove all leading spaces from next portion scan.
                    workingStr = workingStr.Substring(lastSpaceInd + 1).TrimStart(' ');
                }
                else
                {
                    //Scan backwards until you hit a space
                    int cachedCharPos = lineChars;
                    while(true)
                    {
                        cachedCharPos--;

                        // Stops at the nearest space before the limit, or at index 0 when the
                        // first lineChars characters hold no space.
                        if(workingStr[cachedCharPos] == ' ' || cachedCharPos == 0)
                        {
                            break;
                        }
                    }

                    // With no space to break at, the word breaks at the limit.
                    lastSpaceInd = cachedCharPos > 0 ? cachedCharPos : lineChars;

                    newStr += workingStr.Substring(0, lastSpaceInd);
                    newStr += '\n';

                    //remove all leading spaces from next portion scan.
                    workingStr = workingStr.Substring(lastSpaceInd).TrimStart(' ');
                }
            }

            else
            {
                // The remainder fits on one line, so it is appended as is, minus leading spaces.
                newStr += workingStr.TrimStart(' ');
                break;
            }
        }

        str = newStr;
    }

    public IEnumerator WriteText(string str, bool allowSkip = true)
    {
        currentlyWritingText = true;
        currentFullLine = str;
        textBuffer = string.Empty;
        curIndex = 0;
        skippable = allowSkip;

        // A charTime of zero or less skips typing and shows the whole line at once, without line
        // breaks inserted.
        if (charTime > 0f)
        {
            // The global text speed multiplier scales the per-character delay, so a larger
            // multiplier types more slowly.
            float curCharTime = charTime * GlobalGameSettings.textSpeedMultiplier;
            float extraCharTime = 0f;

            InsertLineBreaks(ref str);
            currentFullLine = str;

            Debug.Log("Text str: " + currentFullLine.Replace('\n', '~'));

            while (!lastFrameTouchInput && curIndex < currentFullLine.Length)
            {
                yield return WriteChar(currentFullLine[curIndex]);
                float lastCharTime = Time.time;
                yield return TimeTools.WaitForSeconds_FramerateIndependent(curCharTime);
                float afterWaitTime = Time.time;
                // Time beyond one character interval accumulates here; the inner loop writes one
                // catch-up character per whole interval, so typing keeps pace when frames are
                // longer than charTime.
                extraCharTime += afterWaitTime - lastCharTime - curCharTime;    //Cache extra char time in case text speed is faster than framerate
                while (extraCharTime > curCharTime && !lastFrameTouchInput && curIndex < currentFullLine.Length)
                {
                    extraCharTime -= curCharTime;
                    yield return WriteChar(currentFullLine[curIndex]);
                }

                yield return null;
            }
        }

        // Strips every caret before showing the final text, so a skipped line shows no timing
        // markers.
        text.text = culledCharsRegex.Replace(currentFullLine, string.Empty);

        //Reset text skipping
        lastFrameTouchInput = false;
        currentlyWritingText = false;
    }

    IEnumerator WriteChar(char c)
    {
        //^ is an adhoc 'time marker' to add delay if necessary.  not perfect but works well
        if (c == '^' || c == '*')
        {
            yield return TimeTools.WaitForSeconds_FramerateIndependent(0.1f * GlobalGameSettings.textSpeedMultiplier);            
        }

        else
        {
            textBuffer += c;
            text.text = textBuffer;

            //Only play audio for non-silent chars
            if (!silentChars.Contains(c))
            {
                // Without interruptSound a new blip waits until the last one finishes; with it
                // every audible character restarts the clip.
                if (!voicePlaying || interruptSound)
                {
                    StartCoroutine(PlayVoiceClip());
                }
            }
        }

        curIndex++;
        yield return null;
    }

    private IEnumerator PlayVoiceClip()
    {
        voicePlaying = true;
        aud.volume = rawVolume * GlobalGameSettings.soundEffectVolumeMultiplier;
        aud.pitch = Random.Range(pitchMin, pitchMax);
        aud.Play();
        // Holds voicePlaying for the clip length plus a small random gap so blips do not fall into
        // a steady rhythm.
        yield return TimeTools.WaitForSeconds_FramerateIndependent((aud.clip ? aud.clip.length : 0f) + Random.Range(0.009f, 0.05f));
        voicePlaying = false;
        yield return null;
    }

    public IEnumerator FadeText(float time, float startAlpha, float endAlpha)
    {
        yield return ImageUtils.FadeTextAlpha(text, time, startAlpha, endAlpha);
        yield return null;
    }

    public void SetCharsPerLine(int cpl)
    {
        lineChars = cpl;
    }

    public bool IsAudReady()
    {
        return aud != null;
    }
}
