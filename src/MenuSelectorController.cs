/*
 * Switches between five top-level panels, keeping at most one enabled and marking its menu button.
 * activatePage maps a page key to a panel. On a real change it sends "panelDidBecomeInactive" to
 * the old panel's hierarchy before disabling it, and "panelDidBecomeActive" to the new one after
 * enabling it; InfoViewController, LogViewController and MusicViewController handle that second
 * message. A key with no panel leaves no panel shown.
 */
using UnityEngine;

/// <summary>
/// MenuSelectorController handles the panel navigation 
/// </summary>
public class MenuSelectorController : MonoBehaviour
{
	
    public UIButton						coursesButton;
    public UIPanel						coursesPanel;
    public UIButton						logButton;
    public UIPanel						logPanel;
    public UIButton						musicButton;
    public UIPanel						musicPanel;
    public UIButton						communityButton;
    public UIPanel						communityPanel;
    public UIButton						infoButton;
    public UIPanel						infoPanel;
    
    /// <summary>
    /// Both colors are taken from the courses button's material color in Start, with alpha set to
    /// 0.
    /// </summary>
    private Color                       activeColor_;
    private Color                       inactiveColor_;
    /// <summary>
    /// The enabled panel, or null; activatePage uses it to skip all work when the same page is
    /// chosen again.
    /// </summary>
    private UIPanel						activePanel_;

	public void Start()
	{
	    activePanel_ = null;
	    activeColor_ = coursesButton.renderer.material.color;
	    inactiveColor_ = coursesButton.renderer.material.color;
	    // Color is a struct, so each field holds its own copy and setting alpha leaves the
	    // material unchanged.
	    activeColor_.a = inactiveColor_.a = 0.0f;
		// Every panel is disabled so that activatePage starts from null and the courses panel ends
		// up the only one enabled; no panelDidBecomeInactive message is sent for these.
		coursesPanel.gameObject.SetActiveRecursively(false);
		communityPanel.gameObject.SetActiveRecursively(false);
		logPanel.gameObject.SetActiveRecursively(false);
		musicPanel.gameObject.SetActiveRecursively(false);
		infoPanel.gameObject.SetActiveRecursively(false);
		activatePage("courses");
	}
    
    private UIPanel panelForPage(string page)
    {
        UIPanel				rc = null;

        if (page == "courses")
        {
            rc = coursesPanel;
        }
        else if (page == "log")
        {
            rc = logPanel;
        }
        else if (page == "music")
        {
            rc = musicPanel;
        }
        else if (page == "community")
        {
            rc = communityPanel;
        }
        else if (page == "info")
        {
            rc = infoPanel;
        }

        return rc;
    }
    
    /// <summary>
    /// Returns to the courses page whenever the menu is hidden, so the menu reopens there.
    /// </summary>
    private void menuWillDisappear()
    {
        activatePage("courses");
    }
    
    /// <summary>
    /// Disables the panel passed in once its fade-out ends; activePanel_ is left unchanged.
    /// </summary>
    public void fadeOutDidComplete(UIPanel panel)
    {
        panel.gameObject.SetActiveRecursively(false);
    }
    
    private void activatePage(string page)
    {
        UIPanel				panel = panelForPage(page);
                
        // Everything below, including the button restyling, runs only when the panel changes.
        // Choosing an unmapped key such as "sessions" while a panel is shown hides that panel and
        // clears the buttons' selection; choosing it again then does nothing.
        if (activePanel_ != panel)
        {
            if (activePanel_ != null)
            {
                // Sent before disabling, because Unity messages do not reach inactive objects;
                // DontRequireReceiver lets children without a handler ignore the message.
                activePanel_.gameObject.BroadcastMessage("panelDidBecomeInactive", activePanel_, SendMessageOptions.DontRequireReceiver);
                activePanel_.gameObject.SetActiveRecursively(false);
            }
                                   
            activePanel_ = panel;
            if (activePanel_ != null)
            {
                activePanel_.gameObject.SetActiveRecursively(true);
                // Sent after enabling so the receivers are active and can start coroutines.
                activePanel_.gameObject.BroadcastMessage("panelDidBecomeActive", activePanel_, SendMessageOptions.DontRequireReceiver);
            }

            // Each button's selIndicator child is shown only while that button's page is current.
            coursesButton.renderer.material.color = (page == "courses")?activeColor_:inactiveColor_;
            coursesButton.transform.FindChild("selIndicator").gameObject.SetActiveRecursively((page == "courses")?true:false);
            logButton.renderer.material.color = (page == "log")?activeColor_:inactiveColor_;
            logButton.transform.FindChild("selIndicator").gameObject.SetActiveRecursively((page == "log")?true:false);
            musicButton.renderer.material.color = (page == "music")?activeColor_:inactiveColor_;
            musicButton.transform.FindChild("selIndicator").gameObject.SetActiveRecursively((page == "music")?true:false);
            communityButton.renderer.material.color = (page == "community")?activeColor_:inactiveColor_;
            infoButton.renderer.material.color = (page == "info")?activeColor_:inactiveColor_;
            infoButton.transform.FindChild("selIndicator").gameObject.SetActiveRecursively((page == "info")?true:false);
        }
    }
    
    public void didSelectCourses()
    {
        activatePage("courses");
    }

    public void didSelectSessions()
    {
        activatePage("sessions");
    }

    public void didSelectLog()
    {
        activatePage("log");
    }
    
    public void didSelectMusic()
    {
        activatePage("music");
    }
    
    public void didSelectCommunity()
    {
        activatePage("community");
    }
    
    public void didSelectInfo()
    {
        activatePage("info");
    }
}
