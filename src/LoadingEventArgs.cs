/*
 * Event arguments that say whether loading is under way and for which level, which is Bedroom
 * unless given.
 */
using System;

public class LoadingEventArgs : EventArgs
{
    public bool isLoading;
    public LevelInfo level;

    public LoadingEventArgs(bool isLoading, LevelInfo level = LevelInfo.Bedroom)
    {
        this.isLoading = isLoading;
        this.level = level;
    }
}
