/*
 * Spends one charge each time a distorted call dot is treated, turning off one animated light per
 * charge. When the charges reach zero, a timed recharge coroutine blocks any treating until it
 * finishes. Update writes the charging state to a debug text every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Transistor : MonoBehaviour
{
       
    public Animator[] chargeLights;

    public ConnectorHole connectorHole1;
    public ConnectorHole connectorHole2;
    public float fullRechargeTime;
    /// <summary>
    /// Must not exceed the length of chargeLights, because curCharges indexes it after each
    /// decrement. With 3: lights 2, 1, then 0 go off, and the last one starts the recharge.
    /// </summary>
    public int maxCharges;

    public Text debugText;

    int curCharges;
    bool isCharging;


    // Start is called before the first frame update
    void Start()
    {
        curCharges = maxCharges;
    }

    // Update is called once per frame
    void Update()
    {
        if(isCharging)
        {
            debugText.text = "Charging...";
        }
        else
        {
            debugText.text = "Charged!";
        }
    }

    public bool IsActive()
    {
        return !isCharging;
    }

    /// <summary>
    /// Does nothing while recharging or when the dot has no distortion left, so no sound plays and
    /// no charge is spent.
    /// </summary>
    public void TreatCall(CallDot cd)
    {
        if(! isCharging)
        {
            if(!cd.DistortionIsGone())
            {                                                
                SoundEffectPlayer.PlaySound(SoundClipManager.GetSoundClip("CallCure"), 1f);
                cd.DecreaseDistortion();
                curCharges--;
                chargeLights[curCharges].SetTrigger("LightOff");

                if(curCharges == 0)
                {
                    StartCoroutine(DoFullCharge());
                }
            }
        }
    }

    IEnumerator DoFullCharge()
    {
        isCharging = true;

        // The recharge is split into stages: for a time of 10 the lights wait 7 s, flicker slowly
        // for 2 s, flicker fast for 1 s, then come on. Below 3, the first wait returns after one
        // frame and the flicker stages still take 3 s. Every wait holds still while the level is
        // paused.
        yield return TimeTools.WaitForSeconds_FramerateIndependent(fullRechargeTime - 3f, willPause: true);

        //3 seconds
        foreach (Animator a in chargeLights)
        {
            a.SetTrigger("LightFlickerSlow");
        }

        yield return TimeTools.WaitForSeconds_FramerateIndependent(2f, willPause: true);

        foreach (Animator a in chargeLights)
        {
            a.SetTrigger("LightFlickerFast");
        }        

        yield return TimeTools.WaitForSeconds_FramerateIndependent(1f, willPause: true);
        foreach (Animator a in chargeLights)
        {
            a.SetTrigger("LightOn");
        }

        // Charges come back only after the lights turn on, so TreatCall stays blocked for the
        // whole sequence.
        curCharges = maxCharges;
        isCharging = false;

        yield return null;
    }
}
