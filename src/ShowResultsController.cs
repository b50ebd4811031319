/*
 * Turns the results of the level just played into stored totals, ranks, high scores and
 * achievements, then shows that level's results objects. Start does this only when showResults is
 * true, and always clears the flag afterwards so the same results are not counted twice.
 * ProcessResults must run before CheckAwards, because the awards read the totals and per-level
 * ranks it writes, and the save call comes after both. All data passes through GlobalVars, and
 * each cast expects the stored value to be exactly that type.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowResultsController : GameScript
{
    public GameObject[] sharedObjects;
    public GameObject[] level1Objects;
    public GameObject[] level2Objects;
    public GameObject[] level3Objects;
    public GameObject[] level4Objects;
    public GameObject[] level5Objects;
    public GameObject[] level6Objects;

    void Start()
    {
        // This unboxing cast needs showResults to hold a bool; a missing or differently typed
        // value throws.
        bool showResults = (bool)GlobalVars.GetVariable("showResults");
        if(showResults)
        {
            string levelName = (string)GlobalVars.GetVariable("currentLevel");
            this.ProcessResults(levelName);
            this.CheckAwards(levelName);
            AppConfigManager.Save();
            // ShowResults is still reached when ProcessResults returned early on an empty level
            // name.
            this.ShowResults(levelName);
        }

        // Reset the variable so we don't try to do it again
        GlobalVars.SetVariable("showResults", false);
    }

    /// <summary>
    /// Builds nine award conditions and grants the achievement at the same index in awardTypes, so
    /// the two arrays must keep the same length and order. Every true condition calls
    /// GrantAchievement again on each results screen, whether or not it was granted before.
    /// </summary>
    private void CheckAwards(string levelName)
    {
        // The first three awards need every level's best rank to be at least 1, 2 and 3
        // respectively. For example, best rank 2 on five levels and 1 on the sixth earns only the
        // first award.
        bool[] awards = {
            // Starfish award
            ((int)GlobalVars.GetVariable("lvl1ScoreRank") >= 1 &&
            (int)GlobalVars.GetVariable("lvl2ScoreRank") >= 1 &&
            (int)GlobalVars.GetVariable("lvl3ScoreRank") >= 1 &&
            (int)GlobalVars.GetVariable("lvl4ScoreRank") >= 1 &&
            (int)GlobalVars.GetVariable("lvl5ScoreRank") >= 1 &&
            (int)GlobalVars.GetVariable("lvl6ScoreRank") >= 1),
            
            // Octopus award
            ((int)GlobalVars.GetVariable("lvl1ScoreRank") >= 2 &&
            (int)GlobalVars.GetVariable("lvl2ScoreRank") >= 2 &&
            (int)GlobalVars.GetVariable("lvl3ScoreRank") >= 2 &&
            (int)GlobalVars.GetVariable("lvl4ScoreRank") >= 2 &&
            (int)GlobalVars.GetVariable("lvl5ScoreRank") >= 2 &&
            (int)GlobalVars.GetVariable("lvl6ScoreRank") >= 2),
            
            // Sand Dollar award
            ((int)GlobalVars.GetVariable("lvl1ScoreRank") >= 3 &&
            (int)GlobalVars.GetVariable("lvl2ScoreRank") >= 3 &&
            (int)GlobalVars.GetVariable("lvl3ScoreRank") >= 3 &&
            (int)GlobalVars.GetVariable("lvl4ScoreRank") >= 3 &&
            (int)GlobalVars.GetVariable("lvl5ScoreRank") >= 3 &&
            (int)GlobalVars.GetVariable("lvl6ScoreRank") >= 3),
            
            // Sand Dollar achievements, 2,000

            ((int)GlobalVars.GetVariable("totalSandDollars") >= 2000),
            
            // Starfish achievements, 500

            ((int)GlobalVars.GetVariable("totalStarfish") >= 500),
            
            // Pearl achievements, 50

            ((int)GlobalVars.GetVariable("totalPearls") >= 50),
            
            // Lifetime score achievements, 500,000

            ((int)GlobalVars.GetVariable("totalScore") >= 500000),
            
            // Lifetime score achievements, 900,000

            ((int)GlobalVars.GetVariable("totalScore") >= 900000),
            
            // Lifetime score achievements, 3,000,000

            ((int)GlobalVars.GetVariable("totalScore") >= 3000000)
        };

        AchievementTypes[] awardTypes = {
            AchievementTypes.AWARD_1,
            AchievementTypes.AWARD_2,
            AchievementTypes.AWARD_3,
            AchievementTypes.AWARD_7,
            AchievementTypes.AWARD_8,
            AchievementTypes.AWARD_9,
            AchievementTypes.AWARD_11,
            AchievementTypes.AWARD_12,
            AchievementTypes.AWARD_13
        };

        // awards[i] pairs with awardTypes[i]; for example, index 3 (2,000 sand dollars) grants
        // AWARD_7.
        for(int i = 0; i < awards.Length; i++)
        {
            if(awards[i])
            {
                AchievementManager.GrantAchievement(awardTypes[i]);
            }
        }
    }

    /// <summary>
    /// Doubles the score if a cap was collected, adds the run's score and collectible counts to the
    /// lifetime totals, and rates the score 0 to 3 against per-level bands. It then keeps the best
    /// rank and best run for each level. A null or empty name stops it before any variable changes.
    /// </summary>
    private void ProcessResults(string levelName)
    {
        if(levelName == null || levelName.Length == 0)
        {
            Debug.LogWarning("No level name specified! ProcessResults failed!");
            return;
        }

        // Get the score (and possibly multiply it by 2)
        int score = (int)GlobalVars.GetVariable("score");
        bool gotCokeCap = (bool)GlobalVars.GetVariable("gotCokeCap");
        if(gotCokeCap)
        {
            // Shifting left by one doubles the score, so 120000 becomes 240000. The doubled value
            // replaces score, so later readers see it.
            score = score << 1;
            GlobalVars.SetVariable("score", score);
        }
        
        // Update the total score
        int totalScore = (int)GlobalVars.GetVariable("totalScore");
        // The lifetime total receives the possibly doubled score.
        totalScore += score;
        GlobalVars.SetVariable("totalScore", totalScore);

        // Update Total Pearls
        int gotPearls = (int)GlobalVars.GetVariable("pearlCount");
        int totalPearls = (int)GlobalVars.GetVariable("totalPearls");
        totalPearls += gotPearls;
        GlobalVars.SetVariable("totalPearls", totalPearls);

        // Update Total Sand Dollars
        int gotSandDollars = (int)GlobalVars.GetVariable("sandDollarCount");
        int totalSandDollars = (int)GlobalVars.GetVariable("totalSandDollars");
        totalSandDollars += gotSandDollars;
        GlobalVars.SetVariable("totalSandDollars", totalSandDollars);

        // Update Total Starfish
        int gotStarfish = (int)GlobalVars.GetVariable("starfishCount");
        int totalStarfish = (int)GlobalVars.GetVariable("totalStarfish");
        totalStarfish += gotStarfish;
        GlobalVars.SetVariable("totalStarfish", totalStarfish);

        // Determine Score Rank
        int scoreRank = 0;
        // Each level has its own bands, and a name outside lvl1 to lvl6 keeps rank 0. On lvl1, for
        // example, 24999 gives 0, 150000 gives 2 and 250000 gives 3.
        if(levelName == "lvl1")
        {
            if(score >= 25000 && score <= 149999)
           {
                scoreRank = 1;
            }
            else if(score >= 150000 && score <= 249999)
            {
                scoreRank = 2;
            }
            else if(score >= 250000)
            {
                scoreRank = 3;
            }
        }
        else if(levelName == "lvl2")
        {
            if(score >= 50000 && score <= 299999)
            {
                scoreRank = 1;
            }
            else if(score >= 300000 && score <= 449999)
            {
                scoreRank = 2;
            }
            else if(score >= 450000)
            {
                scoreRank = 3;
            }
        }
        else if(levelName == "lvl3")
        {
            if(score >= 50000 && score <= 149999)
            {
                scoreRank = 1;
            }
            else if(score >= 150000 && score <= 249999)
            {
                scoreRank = 2;
            }
            else if(score >= 250000)
            {
                scoreRank = 3;
            }
        }
        else if(levelName == "lvl4")
        {
            if(score >= 50000 && score <= 399999)
            {
                scoreRank = 1;
            }
            else if(score >= 400000 && score <= 599999)
            {
                scoreRank = 2;
            }
            else if(score >= 600000)
            {
                scoreRank = 3;
            }
        }
        else if(levelName == "lvl5")
        {
            if(score >= 50000 && score <= 249999)
            {
                scoreRank = 1;
            }
            else if(score >= 250000 && score <= 399999)
            {
                scoreRank = 2;
            }
            else if(score >= 400000)
            {
                scoreRank = 3;
            }
        }
        else if(levelName == "lvl6")
        {
            if(score >= 50000 && score <= 399999)
            {
                scoreRank = 1;
            }
            else if(score >= 400000 && score <= 599999)
            {
                scoreRank = 2;
            }
            else if(score >= 600000)
            {
                scoreRank = 3;
            }
        }
        
        // Store the score rank.
        GlobalVars.SetVariable("scoreRank", scoreRank);
        // scoreRank always holds this run's rank, but the per-level variable only rises; a rank 1
        // run after a rank 3 leaves it at 3.
        int curRank = (int)GlobalVars.GetVariable(levelName + "ScoreRank");
        if(scoreRank > curRank)
        {
            GlobalVars.SetVariable(levelName + "ScoreRank", scoreRank);
        }

        // Update high score (and other related stuff)
        int highScore = (int)GlobalVars.GetVariable(levelName + "HighScore");
        // The check is strictly greater, so a tie does not replace the stored collectible counts
        // or set newHighScore. Those counts therefore always describe the run that set the high
        // score.
        if(score > highScore)
        {
            Debug.Log("New high score!");
            GlobalVars.SetVariable(levelName + "HighScore", score);
            GlobalVars.SetVariable(levelName + "PearlScore", gotPearls);
            GlobalVars.SetVariable(levelName + "SandDollarScore", gotSandDollars);
            GlobalVars.SetVariable(levelName + "StarfishScore", gotStarfish);
            GlobalVars.SetVariable("newHighScore", true);
        }
        
        // Mark the level as complete.
        GlobalVars.SetVariable(levelName + "Complete", true);
    }
    
    /// <summary>
    /// Gathers the shared objects plus this level's list and makes each one visible. An unknown
    /// level name shows only the shared objects.
    /// </summary>
    private void ShowResults(string levelName)
    {
        List<GameObject> showObs = new List<GameObject>();
        showObs.AddRange(this.sharedObjects);
        
        if(levelName == "lvl1")
        {
            showObs.AddRange(this.level1Objects); 
        }
        else if(levelName == "lvl2")
        {
            showObs.AddRange(this.level2Objects); 
        }
        else if(levelName == "lvl3")
        {
            showObs.AddRange(this.level3Objects); 
        }
        else if(levelName == "lvl4")
        {
            showObs.AddRange(this.level4Objects); 
        }
        else if(levelName == "lvl5")
        {
            showObs.AddRange(this.level5Objects); 
        }
        else if(levelName == "lvl6")
        {
            showObs.AddRange(this.level6Objects); 
        }

        foreach(GameObject ob in showObs)
        {
            // Empty slots in the arrays are skipped, but any object that is present must carry a
            // GUIObject.
            if(ob == null) continue;
            GUIObject pGuiObj = ob.GetComponent<GUIObject>();
            pGuiObj.Visible = true;
        }
    }
}
