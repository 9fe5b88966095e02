/*
 * Exposes AnimationPause as an IPause component for the first Animation found on this object or
 * its children; before Start, or when no Animation is found, Pause does nothing and IsPaused is
 * false.
 */
using UnityEngine;

public class AnimationPauseScript : MonoBehaviour, IPause
{
	void Start () 
	{
        myAnimation = gameObject.GetComponentInChildren(typeof(Animation)) as Animation;
        animationPause = new AnimationPause(myAnimation);
	}

    public void Pause(bool pause)
    {
        if(myAnimation != null && animationPause != null)
        {
            animationPause.Pause(pause);
        }
    }

    public bool IsPaused { get { return animationPause == null ? false : animationPause.IsPaused; } }

    private Animation myAnimation;
    private AnimationPause animationPause;
}
