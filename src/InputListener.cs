/*
 * Declares the contracts for touch and key listeners with their priorities, plus comparers that
 * sort each kind of listener by Priority.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public interface ITouchListener
{
    bool BeginTouch(MyTouch touch);

    void ContinueTouch(MyTouch touch);

    void EndTouch(MyTouch touch);

    ListenerPriority Priority { get; }
}

public class TouchListenerComparer : IComparer<ITouchListener>
{
    /// <summary>
    /// Orders by Priority ascending, so a higher priority sorts later; equal priorities return 0
    /// and give no further order.
    /// </summary>
    public int Compare(ITouchListener x, ITouchListener y)
    {
        if(x.Priority == y.Priority)
            return 0;

        if(x.Priority > y.Priority)
            return 1;

        return -1;
    }
}

public interface IKeyListener
{
    bool OnKeyDown(KeyCode code);

    bool OnKeyUp(KeyCode code);

    bool TryTranslateInputToKey(InputModeController.Input input, out KeyCode code);

    ListenerPriority Priority { get; }

    bool Enabled { get; }

    // inform caller whether the specified key is available or not

    bool IsKeyAvailable(KeyCode code);
}

public class KeyListenerComparer : IComparer<IKeyListener>
{
    /// <summary>
    /// Same ordering as TouchListenerComparer, applied to key listeners.
    /// </summary>
    public int Compare(IKeyListener x, IKeyListener y)
    {
        if(x.Priority == y.Priority)
            return 0;
        
        if(x.Priority > y.Priority)
            return 1;
        
        return -1;
    }
}
