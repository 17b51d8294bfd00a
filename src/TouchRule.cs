/*
 * Posts two guide check notifications on repeating timers, every 10 and every 7 units of dt. Any
 * touch that begins on the stage restarts both timers, so each check fires only after that long
 * without a touch. startGame sets the timers and registers the touch handler, and stopGame removes
 * it.
 */
using FairyGUI;
using GameLib.NotificationCenter;
using System.Collections.Generic;

public class TouchRule : Rule
{
    private float _currentGuide2Delay;
    private float _guide2Delay;
    private float _currentGuide5Delay;
    private float _guide5Delay;

    public TouchRule(Dictionary<string, object> parameters) : base(parameters)
    {
    }

    public override void startGame()
    {
        base.startGame();

        _currentGuide2Delay = 0;
        _guide2Delay = 10;
        _currentGuide5Delay = 0;
        _guide5Delay = 7;
        // stopGame removes this same handler, so the two calls must stay paired.
        Stage.inst.onTouchBegin.Add(touchBegin);
    }

    public override void progressUpdate(float dt)
    {
        base.progressUpdate(dt);

        _currentGuide2Delay += dt;
        // The counter restarts at 0 instead of subtracting the limit, so any excess dt is dropped.
        if (_currentGuide2Delay >= _guide2Delay)
        {
            _currentGuide2Delay = 0;
            NotificationCenter.Default.Post("Guide2CheckNotification", null, null, false);
        }

        _currentGuide5Delay += dt;
        if (_currentGuide5Delay >= _guide5Delay)
        {
            _currentGuide5Delay = 0;
            NotificationCenter.Default.Post("Guide5CheckNotification", null, null, false);
        }
    }

    public override void stopGame()
    {
        Stage.inst.onTouchBegin.Remove(touchBegin);
        base.stopGame();
    }

    private void touchBegin()
    {
        _currentGuide2Delay = 0;
        _currentGuide5Delay = 0;
    }
}
