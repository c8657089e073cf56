/*
 * Drives a tabbed info screen with six panels and six toggle buttons, keeping at most one panel
 * shown and lighting the matching toggle. Page keys are strings that panelForPage maps to panels
 * and that activatePage compares against each selector. When the view becomes active it refills
 * the five text pages from the active language pack, but only if the language name differs from
 * the one last used, and it spreads that work across frames with a coroutine. Text is word-wrapped
 * into scroll list rows of 49 characters, and the view always reopens on the video page.
 */
using UnityEngine;
using System;
using System.Collections;

public class  InfoViewController : MonoBehaviour 
{
    /// <summary>
    /// Panels are assigned in the scene; Start and panelDidBecomeActive switch all six on or off
    /// directly, so none may be left unassigned.
    /// </summary>
    public UIPanel						videoPanel;
    public UIPanel						pranayamaPanel;
    public UIPanel						breathingPanel;
    public UIPanel						exercisesPanel;
    public UIPanel						musicPanel;
    public UIPanel						animationPanel;
    
    /// <summary>
    /// Each toggle gets the state "Active" when its page is current and "Normal" otherwise.
    /// </summary>
    public UIStateToggleBtn				videoSelector;
    public UIStateToggleBtn				pranayamaSelector;
    public UIStateToggleBtn				breathingSelector;
    public UIStateToggleBtn				exercisesSelector;
    public UIStateToggleBtn				musicSelector;
    public UIStateToggleBtn				animationSelector;
    
    public SpriteText					versionInfo;
    /// <summary>
    /// The scroll list creates one item from this prefab for every wrapped text row.
    /// </summary>
    public GameObject					stringItemPrefab;

    /// <summary>
    /// The panel currently shown, or null when none is; activatePage compares against it to skip
    /// redundant show and hide calls.
    /// </summary>
    private UIPanel						activePanel_;
    /// <summary>
    /// Name of the language the text pages were last filled with; it is empty until the first fill,
    /// which forces that fill.
    /// </summary>
    private string						lastLanguage_ = string.Empty;
    
	public void Start()
	{
		// All panels are hidden first because activatePage hides only the previously active panel,
		// so the video panel ends up the only visible one.
		activePanel_ = null;
		videoPanel.gameObject.SetActiveRecursively(false);
		pranayamaPanel.gameObject.SetActiveRecursively(false);
		breathingPanel.gameObject.SetActiveRecursively(false);
		exercisesPanel.gameObject.SetActiveRecursively(false);
		musicPanel.gameObject.SetActiveRecursively(false);
		animationPanel.gameObject.SetActiveRecursively(false);
		activatePage("video");
	}
    
    /// <summary>
    /// Matches page keys exactly and case-sensitively; any other key, including "custom", yields
    /// null.
    /// </summary>
    private UIPanel panelForPage(string page)
    {
        UIPanel				rc = null;

        if (page == "video")
        {
            rc = videoPanel;
        }
        else if (page == "pranayama")
        {
            rc = pranayamaPanel;
        }
        else if (page == "breathing")
        {
            rc = breathingPanel;
        }
        else if (page == "exercises")
        {
            rc = exercisesPanel;
        }
        else if (page == "music")
        {
            rc = musicPanel;
        }
        else if (page == "animation")
        {
            rc = animationPanel;
        }

        return rc;
    }

    /// <summary>
    /// Each yield return 0 waits one frame, so the first page is filled on the frame after the
    /// coroutine starts and the five fills are spread over five frames instead of one. The video
    /// page has no text to fill here.
    /// </summary>
    private IEnumerator initPageText()
    {
		yield return 0;
        initPranayamaPage();
		yield return 0;
        initBreathingPage();
		yield return 0;
        initExercisesPage();
		yield return 0;
        initMusicPage();
		yield return 0;
        initAnimationPage();
		yield return 0;
    }
    
    
    /// <summary>
    /// Hides the old panel only when the panel really changes. The toggle states are always set, so
    /// at most one selector shows "Active". A key with no panel (for example "custom") hides the old
    /// panel and shows none.
    /// </summary>
    private void activatePage(string page)
    {
        UIPanel				panel = panelForPage(page);

        if (activePanel_ != panel)
        {
            if (activePanel_ != null)
            {
                activePanel_.gameObject.SetActiveRecursively(false);
            }
            if (panel != null)
            {
                panel.gameObject.SetActiveRecursively(true);
            }

            activePanel_ = panel;
        }

        videoSelector.SetToggleState((page == "video")				? "Active" : "Normal");
        pranayamaSelector.SetToggleState((page == "pranayama")		? "Active" : "Normal");
        breathingSelector.SetToggleState((page == "breathing")		? "Active" : "Normal");
        exercisesSelector.SetToggleState((page == "exercises")		? "Active" : "Normal");
        musicSelector.SetToggleState((page == "music")				? "Active" : "Normal");
        animationSelector.SetToggleState((page == "animation")		? "Active" : "Normal");
    }
    
    /// <summary>
    /// Has the same name as the message that MenuSelectorController broadcasts after enabling a
    /// panel.
    /// </summary>
    public void panelDidBecomeActive(UIPanel panel)
    {
        // Requires a scene object named "Application" that carries an ApplicationController; the
        // lookup is repeated at each use rather than cached.
        LanguagePack	activeLang = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage;

        // Text is rebuilt only on the first activation or after the language name changes, so
        // reopening the view in the same language reuses the lists already filled.
        if (lastLanguage_ == string.Empty || lastLanguage_ != activeLang.languageName)
        {
            lastLanguage_ = activeLang.languageName;
            StartCoroutine(initPageText());
        }
        
        // The version is shown as "v: " followed by the application's version value.
        versionInfo.Text = "v: " + ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).version;

        // The video panel is enabled directly because activatePage does nothing to the panels when
        // activePanel_ is already the video panel, and the other panels may have been left in any
        // state.
        videoPanel.gameObject.SetActiveRecursively(true);
        pranayamaPanel.gameObject.SetActiveRecursively(false);
        breathingPanel.gameObject.SetActiveRecursively(false);
        exercisesPanel.gameObject.SetActiveRecursively(false);
        musicPanel.gameObject.SetActiveRecursively(false);
        animationPanel.gameObject.SetActiveRecursively(false);
        activatePage("video");
    }

    /// <summary>
    /// Selector button callbacks; each passes a fixed key to activatePage.
    /// </summary>
    public void didSelectVideo()
    {
        activatePage("video");
    }

    public void didSelectPranayama()
    {
        activatePage("pranayama");
    }

    public void didSelectBreathing()
    {
        activatePage("breathing");
    }

    public void didSelectExercises()
    {
        activatePage("exercises");
    }

    public void didSelectMusic()
    {
        activatePage("music");
    }

    public void didSelectAnimation()
    {
        activatePage("animation");
    }

    public void didSelectCustom()
    {
        activatePage("custom");
    }

    /// <summary>
    /// A greedy word wrap. It splits on single spaces and adds a word to the current row while the
    /// row, a space and the word together fit within charsPerLine; otherwise it emits the row and
    /// starts a new one. The "&lt;br&gt;" token forces a break and is never shown. Example with
    /// charsPerLine 12 and "one two three &lt;br&gt; four": the rows are " one two", "three" and "
    /// four". A row started from empty keeps the leading space that the append adds.
    /// </summary>
    private void populateScrollListWithString(UIScrollList list, string text, int charsPerLine)
    {
        string	currLine = string.Empty;
        string[]	words = text.Split(' ');
                
        foreach (var w in words)
        {
            // A "<br>" while the row is empty, such as at the start or after another "<br>", emits
            // an empty row and so gives a blank line.
            if (w == "<br>" || (currLine + " " + w).Length > charsPerLine)
            {
                UIListItem	newItem = (UIListItem)list.CreateItem(stringItemPrefab, currLine);
                list.AddItem(newItem);
                if (w != "<br>")
                {
                    // The word that overflowed starts the next row, without a leading space.
                    currLine = w;
                }
                else
                {
                    currLine = string.Empty;
                }
            }
            else
            {
                currLine = currLine + " " + w;
            }            
        }
        
        // Emits the last partial row; an empty tail adds nothing.
        if (currLine.Length > 0)
        {
            UIListItem	newItem = (UIListItem)list.CreateItem(stringItemPrefab, currLine);
            list.AddItem(newItem);
        }
    }

    private void demoButtonWasSelected()
    {
        // turn off fullscreen if user wants to access flash content, etc.
        if (Screen.fullScreen)
        {
            Screen.fullScreen = false;
        }
		Application.OpenURL("http://demo.example/info");
    }

    private void initVideoPage()
    {
    }

    /// <summary>
    /// Each init page method finds the panel child named "TextScroller", clears its list and
    /// refills it from one field of the active language pack at 49 characters per row, so every
    /// text panel needs that child.
    /// </summary>
    private void initPranayamaPage()
    {
        UIScrollList	list = pranayamaPanel.transform.FindChild("TextScroller").GetComponent<UIScrollList>();
        
        // Clearing first stops a refill after a language change from adding rows after the
        // previous language's text.
        list.ClearList(true);

        string			text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.info_pranayama;
        int				charsPerLine = 49;
                    
        populateScrollListWithString(list, text, charsPerLine);
    }

    private void initBreathingPage()
    {
        UIScrollList	list = breathingPanel.transform.FindChild("TextScroller").GetComponent<UIScrollList>();
        
        list.ClearList(true);

        string			text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.info_breathing;
        int				charsPerLine = 49;
            
        populateScrollListWithString(list, text, charsPerLine);
    }

    private void initExercisesPage()
    {
        UIScrollList	list = exercisesPanel.transform.FindChild("TextScroller").GetComponent<UIScrollList>();
        
        list.ClearList(true);

        // The exercises page reads the info_exercise field.
        string			text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.info_exercise;
        int				charsPerLine = 49;
            
        populateScrollListWithString(list, text, charsPerLine);
    }

    private void initMusicPage()
    {
        UIScrollList	list = musicPanel.transform.FindChild("TextScroller").GetComponent<UIScrollList>();
        
        list.ClearList(true);

        string			text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.info_music;
        int				charsPerLine = 49;
            
        populateScrollListWithString(list, text, charsPerLine);
    }

    private void initAnimationPage()
    {
        UIScrollList	list = animationPanel.transform.FindChild("TextScroller").GetComponent<UIScrollList>();
        
        list.ClearList(true);

        string			text = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeLanguage.info_animation;
        int				charsPerLine = 49;
            
        populateScrollListWithString(list, text, charsPerLine);
    }


}
