/*
 * Pauses an Animation by disabling its enabled states and remembering their names, so Resume
 * re-enables exactly those and then clears the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationPause
{
    public AnimationPause(Animation a) { myAnimation = a; }

    /// <summary>
    /// States that are already disabled are not recorded, so Resume leaves them off.
    /// </summary>
    public void Pause()
    {
        isPaused = true;
        foreach(AnimationState animState in myAnimation)
        {
            if(animState.enabled)
            {
                states.Add(animState.name);
                animState.enabled = false;
            }
        }
    }

    public void Resume()
    {
        isPaused = false;
        foreach(string stateName in states)
        {
            myAnimation[stateName].enabled = true;
        }
        states.Clear();
    }

    public void Pause(bool pause)
    {
        if(pause)
            Pause();
        else
            Resume();
    }

    public bool IsPaused { get { return isPaused; } }

    private Animation myAnimation;
    private bool isPaused;
    /// <summary>
    /// Names of the states that Pause disabled.
    /// </summary>
    private List<string> states = new List<string>();
}
