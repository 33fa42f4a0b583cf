/*
 * Tracks which hints of the game's fixed sequence are done. Init builds Hints from the ordered id
 * list, pairing each id with its HintInfo from the inspector array; Done, Test and LoadProgress
 * mark entries, NextHint returns the first unfinished one and GetPercentProgress reports the share
 * done. Test and LoadProgress call Init first, so any earlier state is discarded.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HintManager : MonoBehaviour
{
    /// <summary>
    /// The order defines which hint NextHint offers next and which ones Test marks done; the list
    /// holds 51 ids.
    /// </summary>
    private readonly List<string> _hints = new List<string>
    {
        #region BedroomRoom

        "HideBed",
        "GetKeyBedroom",
        "UseKeyBedroom",

        #endregion

        #region ParkRoom

        "GetTicket",
        "UseTicket",

        #endregion

        #region PillarRoom

        "GetBoards",
        "UseBoards",

        #endregion

        #region Building

        "GetBottle",
        "UseBottle",
        "UseCodeBuilding",
        "GetKeySecondFloor",
        "UseKeySecondFloor",

        #endregion

        #region Library

        "FirstRoom",
        "SecondRoom",
        "ThirdRoom",
        "FourthRoom",
        "FifthRoom",
        "GetFlashlight",
        "UseScrewdriverLibrary",

        #endregion

        #region Kitchen

        "GetValve",
        "UseValve",
        "GetCrowbar",
        "UseCrowbar",
        "GetPills",
        "EscapeFromFreezing",

        #endregion

        #region Food track

        "GetKeyFoodtrack",
        "UseKeyFoodtrack",

        #endregion

        #region Dead end

        "GetMeat",
        "UseMeatWithPills",
        "GetScissors",
        "UseScissors",
        "GetAlarmClock",

        #endregion

        #region LockedRoom

        "GetSlideAlarm",
        "GetSlideArmy",
        "GetSlideHeadach",
        "GetSlideTalk",
        "UseSlideAlarm",
        "UseSlideArmy",
        "UseSlideHeadach",
        "UseSlidePlate",
        "UseSlideTalk",

        #endregion

        #region Basement

        "GetChainTent",
        "GetChainBasement",
        "GetLock",
        "UseChainBoat",
        "UseChainFence",
        "UseLock",

        #endregion

        #region Boat

        "UseLeverBoat",

        #endregion

        #region Wheel

        "UseLeversWheel",
        "GoToWheelCabin",
        "UseAlarmClock"

        #endregion
    };

    public HintInfo[] hintsInfo;

    public Dictionary<string, Hint> Hints { get; private set; }

    public void Init()
    {
        Hints = new Dictionary<string, Hint>();
        foreach (var hintId in _hints)
        {
            // Single throws unless hintsInfo has exactly one entry per id; extra entries in
            // hintsInfo are ignored, and a repeated id in the list makes Add throw.
            var hintInfo = hintsInfo.Single(e => e.hintId == hintId);
            Hints.Add(hintInfo.hintId, new Hint {isDone = false, hintInfo = hintInfo});
        }
    }

    public Hint NextHint()
    {
        // Relies on the dictionary enumerating in the order Init added the ids; First throws once
        // every hint is done.
        return Hints.First(e => !e.Value.isDone).Value;
    }

    public void Done(string hintId)
    {
        Hints[hintId].isDone = true;
    }

    /// <summary>
    /// Marks every hint before hintId done; for FirstRoom that is the 12 bedroom, park, pillar and
    /// building hints, and an id not in the list marks all 51.
    /// </summary>
    public void Test(string hintId)
    {
        Init();

        foreach (var hint in _hints)
        {
            if (hint == hintId)
                return;

            Done(hint);
        }
    }

    public void LoadProgress(List<string> listHints)
    {
        Init();

        foreach (var hintId in listHints)
        {
            // A saved id missing from the list throws KeyNotFoundException.
            Hints[hintId].isDone = true;
        }
    }

    public int GetPercentProgress()
    {
        var total = Hints.Count;
        var done = Hints.Count(e => e.Value.isDone);
        // Integer division truncates: 12 done of 51 gives 1200 / 51 = 23.
        return done * 100 / total;
    }
}
