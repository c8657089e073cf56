/*
 * Shows a grid of lotus buttons whose visibility and material reflect how long each of seven
 * exercise types was practised at counts 2, 3 and 4. Durations come from a JSON map keyed
 * "exercise-count". The map is loaded from WorkoutLog when the menu or panel appears and after a
 * reset, or it is rebuilt from a web log response. doUpdate relabels the headings from the active
 * language pack and then sets each lotus from its stored duration, treating a missing entry as
 * zero.
 */
using System;
using System.Collections;
using UnityEngine;
using LitJson;

public class LogViewController : MonoBehaviour 
{
    public SpriteText                   countsText;
    public SpriteText                   resetText;
    public SpriteText                   timeSpentText;
    public SpriteText                   atEachLevelText;
    public Material[]                   materials;
    public UIButton[]                   lotuses;

    /// <summary>
    /// A flat map from "pattern-count" keys to durations, replaced in full on each load.
    /// </summary>
    private JsonData                    log_;


	public void Start () 
	{
	
	}

    /// <summary>
    /// Looks up a key such as "3-2" for exercise 3 at count 2. A missing key, or a value that
    /// cannot be cast to int, returns 0, which hides that lotus.
    /// </summary>
    private int getDurationForExerciseAndCount(JsonData log, int ex, int count)
    {
        int				dur = 0;

        try
        {
            dur = (int)log[ex.ToString() + "-" + count.ToString()];
        }
        catch (Exception)
        {
        }

        return dur;
    }

    /// <summary>
    /// Both entry points reload from WorkoutLog, so the grid shows local data each time the menu or
    /// panel appears.
    /// </summary>
    public void menuWillAppear()
    {
	    StartCoroutine(updateVisual());
    }
    
    public void panelDidBecomeActive(UIPanel panel)
    {
	    StartCoroutine(updateVisual());
    }
    
    
    /// <summary>
    /// Clears the stored log, then redraws from the reloaded data.
    /// </summary>
    public void didSelectReset()
    {
        WorkoutLog.resetLog();

	    StartCoroutine(updateVisual());
    }

    private void doUpdate()
    {
        countsText.Text     = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.counts;
        resetText.Text      = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.reset;
        timeSpentText.Text  = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.timeSpent;
        atEachLevelText.Text= ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.atLevel;

        // Row r is the exercise type and column i is count i + 2, so columns 0 to 2 hold counts 2,
        // 3 and 4. Row 6, column 2 uses index 32, so lotuses needs at least 33 entries.
        for (int i = 0; i < 3; ++i)
        {
            updateLotusAtPositionWithDuration(0, i, getDurationForExerciseAndCount(log_, (int)PrimaryExerciseType.BalanceBreath, i + 2));
        }
        for (int i = 0; i < 3; ++i)
        {
            updateLotusAtPositionWithDuration(1, i, getDurationForExerciseAndCount(log_, (int)PrimaryExerciseType.Breath, i + 2));
        }

        for (int i = 0; i < 3; ++i)
        {
            updateLotusAtPositionWithDuration(2, i, getDurationForExerciseAndCount(log_, (int)PrimaryExerciseType.StarKapalabati, i + 2));
        }
        for (int i = 0; i < 3; ++i)
        {
            updateLotusAtPositionWithDuration(3, i, getDurationForExerciseAndCount(log_, (int)PrimaryExerciseType.QuickRelaxBreath, i + 2));
        }
        for (int i = 0; i < 3; ++i)
        {
            updateLotusAtPositionWithDuration(4, i, getDurationForExerciseAndCount(log_, (int)PrimaryExerciseType.CycleBreath, i + 2));
        }
        for (int i = 0; i < 3; ++i)
        {
            updateLotusAtPositionWithDuration(5, i, getDurationForExerciseAndCount(log_, (int)PrimaryExerciseType.Powerbreath, i + 2));
        }
        for (int i = 0; i < 3; ++i)
        {
            updateLotusAtPositionWithDuration(6, i, getDurationForExerciseAndCount(log_, (int)PrimaryExerciseType.Sudarshan, i + 2));
        }
        
    }

    /// <summary>
    /// Converts the "exercises" array into the same flat map that WorkoutLog provides, so doUpdate
    /// can read either source. Each element needs numeric strings in pattern, count and duration,
    /// and duration is multiplied by 60. Example: pattern "3", count "2" and duration "10" become
    /// the entry "3-2":600. An empty array gives "{}", which hides every lotus.
    /// </summary>
    public void webLogRequestDidComplete(JsonData log)
    {
	    if (log != null)
	    {
		    log_ = log["exercises"];
            string                                          eMapStr = "{";
            
            for (int i = 0; i < log_.Count; ++i)
            {
                // Adds a comma before every entry except the first; the first is detected because
                // the string is still just "{".
                if (eMapStr.Length > 1)
                {
                    eMapStr += ",";
                }
                eMapStr += "\"" +                                           int.Parse((string)log_[i]["pattern"]) + "-"
                                                                            + int.Parse((string)log_[i]["count"]) + "\":"
                                                                            + int.Parse((string)log_[i]["duration"]) * 60;
            }
            eMapStr += "}";
    		
            log_     = JsonMapper.ToObject(eMapStr);

    		doUpdate();
    	}
    }

    /// <summary>
    /// StartCoroutine runs the body up to its first yield at once, so the grid is updated in the
    /// same frame the coroutine starts.
    /// </summary>
    private IEnumerator updateVisual()
    {
        log_     = WorkoutLog.getLogData();
        Debug.Log(log_.ToJson());
        doUpdate();
        yield return 0;
    }
    
    /// <summary>
    /// Indexes lotuses with a row stride of 5. A duration of 0 or less hides the lotus. Otherwise
    /// the material depends on the range: up to 1800 uses materials[0], up to 3600 uses
    /// materials[1], up to 10800 uses materials[2], up to 28800 uses materials[3], and anything
    /// above uses materials[4]. For example, 2400 gets materials[1]. materials needs five entries.
    /// </summary>
    private void updateLotusAtPositionWithDuration(int r, int c, float duration)
    {
        lotuses[r * 5 + c].renderer.enabled = (duration > 0)?true:false;
        if (duration > 0)
        {
            Debug.Log((r * 5 + c) + " = " + duration);

            if (duration > 0 && duration <= 1800)
            {
                lotuses[r * 5 + c].renderer.material = materials[0];
            }
            else if (duration > 1800 && duration <= 3600)
            {
                lotuses[r * 5 + c].renderer.material = materials[1];
            }
            else if (duration > 3600 && duration <= 10800)
            {
                lotuses[r * 5 + c].renderer.material = materials[2];
            }
            else if (duration > 10800 && duration <= 28800)
            {
                lotuses[r * 5 + c].renderer.material = materials[3];
            }
            else if (duration > 28800)
            {
                lotuses[r * 5 + c].renderer.material = materials[4];
            }
        }
    }



}
