/*
 * Touch listener at Highest priority that hands every phase of every touch to one callback;
 * BeginTouch returns true for any touch, even when the callback is null.
 */
using UnityEngine;

public class FullScreenListener : ITouchListener
{
    private FullScreenListenerCallback callback;

    public FullScreenListener(FullScreenListenerCallback callback)
    {
        this.callback = callback;
    }

    public bool BeginTouch(MyTouch touch)
    {
        if(callback != null)
            callback(touch);

        return true;
    }

    public void ContinueTouch(MyTouch touch)
    {
        if(callback != null)
            callback(touch);
    }

    public void EndTouch(MyTouch touch)
    {
        if(callback != null)
            callback(touch);
    }

    public ListenerPriority Priority
    {
        get
        {
            return ListenerPriority.Highest;
        }
    }
}
