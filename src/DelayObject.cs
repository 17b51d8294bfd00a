/*
 * Calls onUpdateCall each time the frame time added by update reaches delay, unless paused.
 */
using System;

public class DelayObject
{
    public float delay;
    public bool paused;
    public event Action onUpdateCall;

    private float _elapsed;

    public void update(float dt)
    {
        if (paused)
        {
            return;
        }
        _elapsed += dt;
        if (_elapsed >= delay)
        {
            // Reset to zero rather than reduced by delay, so any overshoot is dropped and each
            // update fires at most once.
            _elapsed = 0;
            if (onUpdateCall != null)
            {
                onUpdateCall();
            }
        }
    }
}
