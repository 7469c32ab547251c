/*
 * Animates a Text from one number to another and renders it with a prefix, a format and a suffix.
 * ChangeNum sets the target. Update then advances tempCurrentValue either by time, reaching the
 * target after changeTime seconds, or at a fixed speed, and writes the value to the text each
 * frame. When the value reaches or passes the target, the text shows the exact target, the sound
 * stops and EndEvent fires once. The start value is parsed back from the text, so the text must
 * carry the same prefix and suffix.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DarkTonic.MasterAudio;
[RequireComponent(typeof(Text))]
public class TextChangeAnimation : MonoBehaviour
{
    private Text _text;
    public string headStr = string.Empty;
    public string trailStr = string.Empty;

    /// <summary>
    /// Any format that contains D or d makes the count integral. Values are truncated before
    /// display, so with "D1" 12.9 shows as 12.
    /// </summary>
    public string valueStringFormat = "D1";
    private bool isInteger = true;

    public float changeTime = 1;
    /// <summary>
    /// Units per second in speed mode. ChangeNum stores the absolute value.
    /// </summary>
    public float speed = 1;
    public bool isSpeedIncrease;
    public bool ignoreTimeScale = true;
    public Text text
    {
        get
        {
            if (this._text == null)
            {
                this._text = base.gameObject.GetComponent<Text>();
            }
            return this._text;
        }
    }

    public string soundName = string.Empty;
    AudioSource soundEffect;
    public Action EndEvent;
    public bool isStartChange = false;
    public float targetNum;
    public float currentNum;
    /// <summary>
    /// The unrounded running value. currentNum is the displayed copy, which may be truncated.
    /// </summary>
    public float tempCurrentValue;
    private float startNum;
    private bool upChange;
    private bool downChange;
    private bool isEnd;
    private float startTime;

    private float GetTargetNum()
    {
        return targetNum - currentNum;
    }

    /// <summary>
    /// Starts a count, or retargets one already running. While running, the target changes and the
    /// count goes on from the number reached.
    /// </summary>
    public void ChangeNum(float num, Action eve = null, bool isspeed = false,float time=-1)
    {
        isInteger = RequireIntFormat(valueStringFormat);

        // A currentNum of 0 counts as unknown, so the start value is parsed from the text.
        if (currentNum == 0)
        {
            currentNum = GetNume();
        }

        // An equal target returns at once without calling eve, unless a count is running.
        if (currentNum == num && !isStartChange)
        {
            return;
        }
        if (eve!=null&&EndEvent != eve)
        {
            EndEvent = eve;
        }

        // The direction is fixed here. FreshValue ends the count when the value reaches the target
        // from this side.
        if (currentNum < num)
        {
            upChange = true;
            downChange = false;
        }
        else
        {
            upChange = false;
            downChange = true;
        }

        startTime = GetTime();
        // A running count keeps its changeTime and mode. It restarts the timer and goes from
        // tempCurrentValue to the new target.
        if (isStartChange)
        {
            startNum = tempCurrentValue;
            targetNum = num;
            return;
        }
        if (time>0)
        {
            changeTime = time;
        }
        if (isspeed)
        {
            isSpeedIncrease = true;
        }
        speed = Mathf.Abs(speed);
        this.startNum = this.currentNum;
        this.tempCurrentValue = this.startNum;
        this.targetNum = num;
        isStartChange = true;
        PlaySoundEffect();
    }

    private void ResetData()
    {
        isEnd = false;
        upChange = false;
        downChange = false;
        isStartChange = false;

        StopSoundEffect();
        // Cleared before the call, so a count that the callback starts keeps its own callback.
        Action end = EndEvent;
        EndEvent = null;
        if (end != null)
        {
            end();
        }
    }

    public float GetNume()
    {
        string numText = this.text.text;
        if (!string.IsNullOrEmpty(headStr))
        {
            if (numText.StartsWith(headStr))
            {
                numText = numText.Substring(headStr.Length);
            }
        }
        if (!string.IsNullOrEmpty(trailStr))
        {
            if (numText.EndsWith(trailStr))
            {
                numText = numText.Substring(0, numText.Length - trailStr.Length);
            }
        }
        float num = 0f;
        if (float.TryParse(numText, out num))
        {
            return num;
        }
        // A text that does not parse logs an error and yields 0.
        Debug.LogError("float trypase Error :" + numText + " -> format :" + this.valueStringFormat, base.gameObject);
        return 0f;
    }
    // Use this for initialization
    void Start()
    {


    }


    [ContextMenu("测试转换")]
    public void TestChange()
    {
        // Counts from 1 to the targetNum set in the inspector.
        currentNum = 1f;
        FreshText(currentNum);
        this.ChangeNum(targetNum);
    }

    // Update is called once per frame
    void Update()
    {
        if (!isStartChange)
        {

            // Stops a sound that is still playing after the count has ended.
            if (soundEffect != null && soundEffect.isPlaying)
            {
                soundEffect.Stop();
                soundEffect = null;
            }
            return;
        }
        // Called each frame during a count, so the sound restarts if it has stopped.
        PlaySoundEffect();

        if (!isSpeedIncrease)
        {
            TimerChange();
        }
        else
        {
            SpeedDelta();
        }


    }


    private void SpeedDelta()
    {
        float delta = GetDeltaTime();
        // MoveTowards never overshoots, so the count ends exactly on the target.
        tempCurrentValue = Mathf.MoveTowards(tempCurrentValue, targetNum, speed * delta);
        FreshValue();
    }

    private void TimerChange()
    {
        float nowTime = GetTime();
        // arg is the elapsed time over changeTime. Lerp clamps it at 1, so the value lands on the
        // target after changeTime. Example: a count from 0 to 100 over 1 s reads 50 at 0.5 s.
        float arg = (nowTime - startTime) / changeTime;
        tempCurrentValue = Mathf.Lerp(startNum, targetNum, arg);

        FreshValue();
    }

    [ContextMenu("FreshValue")]
    void FreshValue()
    {
        if (isInteger)
        {
            // Truncation goes toward zero: 12.9 shows 12 and -12.9 shows -12.
            currentNum = (int)tempCurrentValue;
        }
        else
        {
            currentNum = tempCurrentValue;
        }

        FreshText(currentNum);

        if (upChange)
        {
            if (tempCurrentValue >= targetNum)
            {
                isEnd = true;
            }
        }
        else if (downChange)
        {
            if (tempCurrentValue <= targetNum)
            {
                isEnd = true;
            }
        }

        if (isEnd)
        {
            // The final frame shows the target itself, even where truncation would have shown
            // less.
            currentNum = targetNum;
            FreshText(currentNum);
            ResetData();
        }
    }

    private void FreshText(float value)
    {
        text.text = headStr + ValueToStringWithFormatCheck(value, valueStringFormat) + trailStr;
    }


    public static string ValueToStringWithFormatCheck(float value, string valueFormat)
    {
        string retstring = string.Empty;
        if (!string.IsNullOrEmpty(valueFormat))
        {
            if (RequireIntFormat(valueFormat))
            {
                // float.ToString rejects the D format, so the value is cast to int first.
                retstring = ((int)value).ToString(valueFormat);
            }
            else
            {
                retstring = value.ToString(valueFormat);
            }
        }
        else
        {
            retstring = value.ToString();
        }
        return retstring;
    }

    public static bool RequireIntFormat(string valueFormat)
    {
        return valueFormat.Contains("D") || valueFormat.Contains("d");
    }

    private float GetDeltaTime()
    {
        return ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
    }

    private float GetTime()
    {
        return ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
    }




    void StopSoundEffect()
    {
        // Stops the named sound through MasterAudio and the kept AudioSource. The reference is
        // then dropped, so the next count fetches a new source.
        if (soundName != string.Empty)
        {
            MasterAudio.StopAllOfSound(soundName);
        }
        if (soundEffect != null)
        {
            soundEffect.Stop();
        }
        soundEffect = null;
    }

    private void PlaySoundEffect()
    {
        if (soundEffect != null && !soundEffect.isPlaying)
        {
            soundEffect.Play();
        }
        else if (soundEffect == null)
        {
            // When there is no source, one is requested from SoundSetting and kept for reuse.
            soundEffect = SoundSetting.PlaySoundWithReturn(soundName,1);
        }
    }

    public static void ChangeNum(Text _text, float num, Action eve = null, bool isspeed = false, float time = -1)
    {
       // A Text without the component gets the plain number, and the callback runs at once.
       TextChangeAnimation tempZhi = _text.GetComponent<TextChangeAnimation>();
        if (tempZhi!=null)
        {
            tempZhi.ChangeNum(num, eve, isspeed, time);
        }
        else
        {
            _text.text = num.ToString();
            if (eve!=null)
            {
                eve();
            }
        }
    }

}
