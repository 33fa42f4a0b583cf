/*
 * Event arguments that wrap a PlayerLevel, which pairs a level with a start point.
 */
using System;

public class LevelLoadedEventArgs : EventArgs
{
    public PlayerLevel playerLevel;

    public LevelLoadedEventArgs(PlayerLevel playerLevel)
    {
        this.playerLevel = playerLevel;
    }
}
