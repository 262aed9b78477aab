/*
 * Keeps one board's progress (completed flag, three stars, best time) and stores it as a single
 * integer in the save store. Load decodes through SetSaveInt, Save encodes through GetSaveInt only
 * for completed boards, and -1 means no progress.
 */
using System;

public class BoardData
{
    public BoardItem BoardItem;
    public BoardGroupItem BoardGroupItem;
    public bool Completed;
    public bool IsDailyExclusive;
    public bool IsNew;
    public string BoardFile = string.Empty;
    public int BoardNumber = -1;
    public bool[] CompletedStars = new bool[3];
    public int CompletedTime = -1;


    public void Load(bool checkIcloud)
    {
        var boardPath = BoardFile.Replace("/", "-");
        // Key example: BoardFile "standard/001" reads key "s.b.standard-001"; a missing key yields
        // -1, which clears the board.
        var theInt = Globals.savegame.save.GetInt("s.b." + boardPath, -1, checkIcloud);
        SetSaveInt(theInt);
    }

    public void Save()
    {
        if (Completed)
        {
            var boardPath = BoardFile.Replace("/", "-");
            Globals.savegame.save.SetInt("s.b." + boardPath, GetSaveInt());
        }
    }
    
    public void ClearSave()
    {
        var boardPath = BoardFile.Replace("/", "-");
        Globals.savegame.save.DeleteKey("s.b." + boardPath);
    }

    public void ClearBoard()
    {
        CompletedTime = -1;
        CompletedStars[2] = false;
        CompletedStars[1] = false;
        CompletedStars[0] = false;
        Completed = false;
    }

    public int GetSaveInt()
    {
        // Stars take the top three decimal digits and the time the lower six, so the time must
        // stay below 1000000. Example: stars 2 and 0 set with time 4520 gives 101004520.
        return (CompletedStars[2] ? 1 : 0) * 100000000 + (CompletedStars[1] ? 1 : 0) * 10000000 + (CompletedStars[0] ? 1 : 0) * 1000000 + CompletedTime;
    }

    public void SetSaveInt(int theValue)
    {
        if (theValue == -1)
        {
            ClearBoard();
            return;
        }

        // Padding to nine digits fixes the digit positions, so 101004520 reads back as time 4520
        // with stars 2 and 0. A parse failure is swallowed and Completed is left unchanged.
        var theString = theValue.ToString().PadLeft(9, '0');
        try
        {
            CompletedTime = int.Parse(theString.Substring(3));
            CompletedStars[2] = int.Parse(theString[0].ToString()) == 1;
            CompletedStars[1] = int.Parse(theString[1].ToString()) == 1;
            CompletedStars[0] = int.Parse(theString[2].ToString()) == 1;
            Completed = true;
        }
        catch (Exception)
        {
        }
    }

    public int GetNumCompletedStars()
    {
        var totalStars = 0;
        if (CompletedStars[0])
        {
            totalStars++;
        }
        if (CompletedStars[1])
        {
            totalStars++;
        }
        if (CompletedStars[2])
        {
            totalStars++;
        }
        return totalStars;
    }
}
