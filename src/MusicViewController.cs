/*
 * Binds the settings screen to the application's options. On Start it loads the saved music style,
 * language, chime flags and volumes from UserOptionsManager into the widgets; after that, each
 * widget callback forwards the new value to ApplicationController. Music style and language are
 * chosen by moving an index through a list that wraps around at both ends. Volume changes are
 * passed on one frame later while this object is active, and immediately otherwise. Labels are
 * refreshed from the active language pack whenever the panel becomes active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class  MusicViewController : MonoBehaviour 
{
    public SpriteText					languageText;
    public SpriteText					languageValue;
    public SpriteText					styleText;
    public SpriteText					foregroundVolText;
    public SpriteText					backgroundVolText;
    public SpriteText					chimeBetweenExercisesText;
    public SpriteText					chimeAtEndOfWorkoutText;
    public SpriteText					musicLabel;
    public UISlider						foregroundVol;
    public UISlider						backgroundVol;
    public UIStateToggleBtn				chimeAtEnd;
    public UIStateToggleBtn				chimeBetween;
    
    /// <summary>
    /// Index into soundPacks_ of the style currently shown.
    /// </summary>
    private int							musicIdx_;
    private SoundPack[]					soundPacks_;
    private List<string>				choices_;
    /// <summary>
    /// Index into languageChoices_; the positions depend on whether "espanol" was added.
    /// </summary>
    private int							langIdx_;
    private List<string>				languageChoices_;

	public void Start()
	{
	    // At least one sound pack is required, because index 0 is read even when the saved style
	    // is not found.
	    soundPacks_ = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).soundPacks;

        // If the saved style or language is not in its list, the screen shows the list's first entry.
        musicIdx_ = System.Math.Max(soundPackIndexFromName(UserOptionsManager.sharedManager.musicStyle), 0);
        musicLabel.Text = soundPacks_[musicIdx_].packName;

        // The list order sets what the arrow buttons cycle through. "espanol" is included only
        // outside free mode, which gives five choices in free mode and six otherwise.
        languageChoices_ = new List<string>();
        languageChoices_.Add("english");
        languageChoices_.Add("deutsch");
        
	    if (((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).appFeatureMode != AppFeatureMode.free)
        {
            languageChoices_.Add("espanol");
        }
        
        languageChoices_.Add("francais");
        languageChoices_.Add("nederlandse");
        languageChoices_.Add("italiano");

        langIdx_ = System.Math.Max(languageIndexFromName(UserOptionsManager.sharedManager.language), 0);

        languageValue.Text = languageChoices_[langIdx_];

        // The stored flags are ints, and only the value 1 counts as checked.
        chimeAtEnd.SetToggleState((UserOptionsManager.sharedManager.chimeAtEndOfWorkout == 1)?"Checked":"Unchecked");
        chimeBetween.SetToggleState((UserOptionsManager.sharedManager.chimeBetweenExercise == 1)?"Checked":"Unchecked");
        foregroundVol.Value = UserOptionsManager.sharedManager.foregroundVolume;
        backgroundVol.Value = UserOptionsManager.sharedManager.backgroundVolume;
	}
    
    /// <summary>
    /// Relabels the static texts each time the panel is shown, picking up any language switch made
    /// in the meantime.
    /// </summary>
    public void panelDidBecomeActive(UIPanel panel)
    {
        languageDidChange(((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage);
    }

    private void languageDidChange(LanguagePack newLang)
    {
        // update the display
        languageText.Text               = newLang.language;
        styleText.Text                  = newLang.style;
        foregroundVolText.Text          = newLang.foregroundVolume;
        backgroundVolText.Text          = newLang.backgroundVolume;
        chimeBetweenExercisesText.Text  = newLang.chimeBetweenExercises;
        chimeAtEndOfWorkoutText.Text    = newLang.chimeAtEndOfWorkout;
    }

    /// <summary>
    /// A linear search that returns the first exact match, or -1 when the name is absent; the loop
    /// condition stops at the first hit.
    /// </summary>
    private int languageIndexFromName(string nm)
    {
        int	rc = -1;

        for (int i = 0; rc == -1 && i < languageChoices_.Count; ++i)
        {
            if (languageChoices_[i] == nm)
            {
                rc = i;
            }
        }
        
        return rc;
    }

    /// <summary>
    /// The same search, over sound pack names.
    /// </summary>
    private int soundPackIndexFromName(string nm)
    {
        int	rc = -1;

        for (int i = 0; rc == -1 && i < soundPacks_.Length; ++i)
        {
            if (soundPacks_[i].packName == nm)
            {
                rc = i;
            }
        }
        
        return rc;
    }

    public void languageDidSelectLeftButton()
    {
        // Wraps from the first entry to the last: with six languages, index 0 becomes 5.
        langIdx_ = langIdx_ - 1 < 0 ? languageChoices_.Count - 1 : langIdx_ - 1;
        languageValue.Text = languageChoices_[langIdx_];
        ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).languageDidChange(languageChoices_[langIdx_]);
    }

    public void languageDidSelectRightButton()
    {
        // Wraps from the last entry to the first: with six languages, index 5 becomes 0.
        langIdx_ = langIdx_ + 1 > languageChoices_.Count - 1 ? 0 : langIdx_ + 1;
        languageValue.Text = languageChoices_[langIdx_];
        ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).languageDidChange(languageChoices_[langIdx_]);
    }
    
    public void musicDidSelectLeftButton()
    {
        // Wraps the same way over the sound packs.
        musicIdx_ = musicIdx_ - 1 < 0 ? soundPacks_.Length - 1 : musicIdx_ - 1;
        musicLabel.Text = soundPacks_[musicIdx_].packName;
        ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).musicStyleDidChange(soundPacks_[musicIdx_].packName);
    }
   
    public void musicDidSelectRightButton()
    {
        musicIdx_ = musicIdx_ + 1 > soundPacks_.Length - 1 ? 0 : musicIdx_ + 1;
        musicLabel.Text = soundPacks_[musicIdx_].packName;
        ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).musicStyleDidChange(soundPacks_[musicIdx_].packName);
    }
  

	/// <summary>
	/// Delays the forward by one frame. The slider value is captured when the coroutine is created,
	/// so later slider moves do not change it.
	/// </summary>
	private IEnumerator propagateForegroundChange(float v)
	{
	  	yield return 0;
        ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).foregroundVolumeDidChange(v);
	  	yield return 0;
	}

    public void didChangeForegroundVolume()
    {
        // A coroutine cannot be started on an inactive object, so in that case the value is
        // forwarded at once instead.
        if (gameObject.active)
        {
            StartCoroutine(propagateForegroundChange(foregroundVol.Value));
        }
        else
        {
            ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).foregroundVolumeDidChange(foregroundVol.Value);
        }
    }
    	
	/// <summary>
	/// Mirrors the foreground version, for the background volume.
	/// </summary>
	private IEnumerator propagateBackgroundChange(float v)
	{
	  	yield return 0;
        ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).backgroundVolumeDidChange(v);
	  	yield return 0;
	}

    public void didChangeBackgroundVolume()
    {
        if (gameObject.active)
        {
            StartCoroutine(propagateBackgroundChange(backgroundVol.Value));
        }
        else
        {
            ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).backgroundVolumeDidChange(backgroundVol.Value);
        }
    }
    
    public void didSelectPlaySample()
    {
    }
    
    /// <summary>
    /// Passes true only when the toggle's state is named exactly "Checked".
    /// </summary>
    public void chimeAtEndDidChange()
    {
        ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).chimeAtEndOfWorkoutDidChange((chimeAtEnd.StateName == "Checked")?true:false);
    }

    public void chimeBetweenDidChange()
    {
        ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).chimeBetweenExerciseDidChange((chimeBetween.StateName == "Checked")?true:false);
    }

}
