/*
 * Event arguments that say which lever, by LeverId, an event concerns.
 */
using System;

public class LeverEventArgs : EventArgs
{
    public LeverId LeverType { get; }

    public LeverEventArgs(LeverId leverType)
    {
        LeverType = leverType;
    }
}
