using UnityEngine;
using System.Collections;
using System;
using System.Text;
using LitJson;

/// <summary>
/// Central controller: owns the active skin, language, sound pack and workout, persists user
/// choices and rebroadcasts them to notificationTarget.
/// </summary>
public class ApplicationController : MonoBehaviour 
{
	private AppFeatureMode appFeatureMode_ = AppFeatureMode.lite;

	public GameObject notificationTarget;

	public AppSkin[] skins;

	// This is the skin index use on first start of the application.
	public int defaultSkinIndex;

	// The language packs that come with the application
	public LanguagePack[] languages;

	// This is the language pack index used on first start of the application.
	public int defaultLanguageIndex;

	// The language pack that is loaded by default at first start of the
	// application.
	private LanguagePack activeLanguage_;

	// The app skin that is available for use when the app first begins.
	private AppSkin activeSkin_;

	// The sound packs that are available for the workouts.
	public SoundPack[] soundPacks;

	// The active sound pack that will be used to play the inhale, retention and
	// exhale cues (ie the foreground sounds).
	private SoundPack activeSoundPack_;

	// Display a warning message at startup (eg. do not use this app while driving
	// a car and etc)
	public GameObject warningPopupMessage;

	// the controller for workouts
	private WorkoutProcessor workoutProcessor_;

	// An active workout (when the workoutProcessor_ is processing workouts).
	private Workout activeWorkout_;
	
	public TextAsset strings;
	
	// distinguish which user
	private string webUser_userName_;
	
	// authentication
	private string webUser_userCode_;
	
	// store prefs from whichever source data
	private JsonData webUser_prefs_;
	
	// unique id for telemetry
	private string guid_;
	
	private string version_ = "2.05";

	#region properties
	public string webUser_userCode
	{
		get { return webUser_userCode_; }
		set {webUser_userCode_ = value;}
	}
	
	public string webUser_userName
	{
		get { return webUser_userName_; }
		set {webUser_userName_ = value;}
	}
	
	public JsonData webUser_prefs
	{
		get { return webUser_prefs_; }
		set {webUser_prefs_ = value;}
	}
	
	public AppFeatureMode appFeatureMode
	{
		get {
			return appFeatureMode_;	
		}
	}

	public string version
	{
		get {
			return version_;	
		}
	}
	
	public string guid
	{
		get {
			return guid_;	
		}
	}

	public AppSkin activeSkin
	{
		get {
			return activeSkin_;
		}
		set {
			activeSkin_ = value;
			// Every receiver under notificationTarget is told; receivers are optional.
			notificationTarget.BroadcastMessage("skinDidChange", activeSkin_, SendMessageOptions.DontRequireReceiver);
		}
	}

	public AppSkin[] availableSkins
	{
		get {
			return skins;
		}
	}

	public LanguagePack activeLanguage { 
		get {
			return activeLanguage_;
		}
		set { activeLanguage_ = value; }
	}

	public Workout activeWorkout
	{
		get
		{
			return activeWorkout_;
		}
		set
		{
			// The && binds before ||, so a paused processor is ended even when no workout is
			// active; workoutProcessor_ must exist before this setter runs.
			if(activeWorkout_ != null && workoutProcessor_.processingState == WorkoutProcessingState.inprocess || 
				workoutProcessor_.processingState == WorkoutProcessingState.paused)
			{
				workoutProcessor_.end();
			}
		
			activeWorkout_ = value;
			
			// activeWorkout_ must not be null here; a workout with no exercises is stored but not
			// announced.
			if(activeWorkout_.session.exercises.Count > 0)
			{
				notificationTarget.BroadcastMessage("workoutDidChange", activeWorkout_, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public WorkoutSession activeSession
	{
		get
		{
			// Throws if no workout is active yet.
			return activeWorkout_.session;
		}
		set
		{//USER SELECTED WORKOUT MENU
			if(activeWorkout_ != null)
			{
				activeWorkout_.session = value;
			}
			
			// Reassigning through the property ends any running or paused workout and rebroadcasts
			// the new session.
			activeWorkout = activeWorkout_;
		}
	}
	#endregion

	public IEnumerator activateSession(WorkoutSession s)
	{
		activeSession = s;
		
		yield return 0;
	}
	#region Notification Handling

	private void didCloseWarningPopupMessage()
	{
		Destroy(warningPopupMessage);
	}

	#endregion Notification Handling
	
	private void Awake()
	{
	}
	#region Constructors

	private WorkoutOptions workoutOptionsFromUserOptions()
	{
		UserOptionsManager uom = UserOptionsManager.sharedManager;

		WorkoutOptions wo = new WorkoutOptions();

		wo.primaryVisualCue = uom.primaryVisualCue;
		wo.audioTheme = uom.audioTheme;

		return wo;
	}

	#endregion Constructors
	
    /// <summary>
    /// Reads usercode from the page query string, validates it, then loads that user's prefs;
    /// without valid prefs it loads the scene named "none".
    /// </summary>
    private IEnumerator initWebUser() { 

      // Grab query parameters
      string[] args = Application.srcValue.Split('?');
   
      // Continue if user code key is found
      if ( (args != null) && (args.Length > 1) && args[1].StartsWith("usercode=") ) { 
   
          // Grab user code value
          string userCode = args[1].Substring("usercode=".Length);
          
          // base path
          string prefix = "http://www.seltadex.example";
          
          // url to check username
    	  string url = prefix+"/images/stories/seltadex/registered/pranayama/pranayama_get_username.php?usercode="+userCode;
          
          WWW svc = new WWW(url);
          yield return svc;
          
          if(svc.error == null)
          {
          	  // GET successful
          	  JsonData result = JsonMapper.ToObject(svc.text);
          	  
          	  Debug.Log(result.ToJson());	
          	  
          	  // response returned 'success' as true
          	  if((bool)result["success"])
          	  {
          	  	  // valid user code
          	  	  webUser_userCode = userCode;
          	  	  
          	  	  // example { 'success' : true, 'username' : '...' }
          	  	  webUser_userName = (string)result["username"];
          	  	  
          	  	  // url to fetch user prefs
    	  		  url = prefix+"/images/stories/seltadex/registered/pranayama/pranayama_get_userprefs.php?user="+WWW.EscapeURL(webUser_userName)+"&usercode="+userCode;

          		  WWW svc2 = new WWW(url);
          		  
          		  // wait for data
          		  yield return svc2;
          		  
          		  if(svc2.error == null)
          		  {
          			  Debug.Log(svc2.text);
          		  
          		      JsonData prefs = JsonMapper.ToObject(svc2.text);
          	  		  
          	   	      if((bool)prefs["success"])
          	          {
          	          	webUser_prefs = prefs;
          	          	
          	          	// Application startup runs only after prefs were fetched successfully.
          	          	StartCoroutine(startApplication());
          	          }
          	          
          	      }

          	  }

          	  
          }
      }//valid parameter found in the query
      
      if(webUser_prefs == null){
      	Debug.Log("Valid user not found...ending");
      	
      	Application.LoadLevel("none");
      }

    }
    
	private void FixedUpdate()
	{
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft) Screen.orientation = ScreenOrientation.LandscapeLeft;
		if (Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight) Screen.orientation = ScreenOrientation.LandscapeRight;
	}

	// Assigns a unique id to the process which can be used to track runtime data
    // uusage telemetry
    private string getAppUniqueId()
    {    	
    	// check that it exists
       	string id = PlayerPrefs.GetString("instanceid", System.Guid.NewGuid().ToString());
       	
       	// save in case not encountered at all before
     	PlayerPrefs.SetString("instanceid", id);
    	
    	// continue
    	return id;
    }

	/// <summary>
	/// Order matters: options and the processor must exist before activeWorkout is set, because its
	/// setter reads workoutProcessor_.
	/// </summary>
	public IEnumerator startApplication()
	{
    	//get a unique token to identify this process
    	guid_ = getAppUniqueId();

    	activeSkin = skins[defaultSkinIndex];
    	
    	// Overwritten with the saved language by initApplicationSettings just below.
    	activeLanguage = languages[defaultLanguageIndex];
		
		//initialize
		
		initApplicationSettings();

		workoutProcessor_ = gameObject.AddComponent<WorkoutProcessor>();
		workoutProcessor_.notificationTarget = notificationTarget;
		
		WorkoutOptions options = workoutOptionsFromUserOptions();
		
		WorkoutSession session =  WorkoutSessionLibrary.sharedManager.getLastPerformedSession();
		
		activeWorkout = WorkoutManager.sharedManager.createWorkout(session, options);

		// Waits one frame before the first-run warning and the ready broadcast.
		yield return 1;

		// The warning popup appears only on the first run ever.
		if (PlayerPrefs.GetInt("first_time_run", 1) == 1)
		{

			PlayerPrefs.SetInt("first_time_run", 0);
			warningPopupMessage.SetActiveRecursively(true);
		}


		notificationTarget.BroadcastMessage("appIsReady", null, SendMessageOptions.DontRequireReceiver);

		yield return 0;
	}

	public void Start()
	{
			StartCoroutine(startApplication());
	}

	// Initialize the application settings based on what the user saved
	// state is presently.
	public void initApplicationSettings()
	{
		// An unknown saved style falls back to the first pack; an unknown saved language keeps the
		// default one.
		activeSoundPack_ = soundPacks[Math.Max(soundPackIndexFromName(UserOptionsManager.sharedManager.musicStyle), 0)];
		
		int langIndex = languageIndexFromName(UserOptionsManager.sharedManager.language);
		if (langIndex != -1) activeLanguage_ = languages[langIndex];
 
      	notificationTarget.BroadcastMessage("foregroundVolumeDidChange", UserOptionsManager.sharedManager.foregroundVolume, SendMessageOptions.DontRequireReceiver);

    	notificationTarget.BroadcastMessage("backgroundVolumeDidChange", UserOptionsManager.sharedManager.backgroundVolume, SendMessageOptions.DontRequireReceiver);

      	notificationTarget.BroadcastMessage("musicStyleDidChange", activeSoundPack_, SendMessageOptions.DontRequireReceiver);
	}
	
	public void workoutDidEnd(Workout workout)
	{
	
		Debug.Log("-->"+workout.session.scratchName);
	}

	#region notification handling

	/// <summary>
	/// Returns the first pack whose packName matches exactly, or -1 if none does.
	/// </summary>
	private int soundPackIndexFromName(string nm)
	{
		int index = -1;

		for (int i = 0; index == -1 && i < soundPacks.Length; i++)
		{
			if (soundPacks[i].packName == nm)
			{
				index = i;
			}
		}
		return index;
	}

	/// <summary>
	/// Returns the first language whose languageName matches exactly, or -1 if none does.
	/// </summary>
	private int languageIndexFromName(string nm)
	{
		int index = -1;

		for (int i = 0; index == -1 && i < languages.Length; i++)
		{
			if (languages[i].languageName == nm)
			{
				index = i;
			}
		}
		return index;
	}

	public void languageDidChange(string lang)
	{
		int langIndex = languageIndexFromName(lang);

		// Unknown names are ignored, leaving the current language and saved option unchanged.
		if (langIndex != -1)
		{
			activeLanguage = languages[langIndex];

			UserOptionsManager.sharedManager.language = lang;

 			notificationTarget.BroadcastMessage("languageDidChange", activeLanguage_, SendMessageOptions.DontRequireReceiver); 

		}
	}
	public void beginButtonWasSelected()
	{
		if (activeWorkout != null)
		{

			workoutProcessor_.begin(activeWorkout);
		}
	}

	public void pauseButtonWasSelected()
	{
		if (activeWorkout != null && workoutProcessor_.processingState == WorkoutProcessingState.inprocess)
		{
			workoutProcessor_.pause();
		}
	}

	public void resumeButtonWasSelected()
	{
		if (activeWorkout != null && workoutProcessor_.processingState == WorkoutProcessingState.paused)
		{
			workoutProcessor_.resume();
		}
	}

	public void stopButtonWasSelected()
	{
		if (activeWorkout != null)
		{

			workoutProcessor_.end();
		}
	}

	public void foregroundVolumeDidChange(float level)
	{
		UserOptionsManager.sharedManager.foregroundVolume = level;

		notificationTarget.BroadcastMessage("foregroundVolumeDidChange", level, SendMessageOptions.DontRequireReceiver);
	}

	public void backgroundVolumeDidChange(float level)
	{
		UserOptionsManager.sharedManager.backgroundVolume = level;

		notificationTarget.BroadcastMessage("backgroundVolumeDidChange", level, SendMessageOptions.DontRequireReceiver);
	}

	public void chimeAtEndOfWorkoutDidChange(bool shouldChime)
	{
		// Stored as an int, 1 for on and 0 for off.
		UserOptionsManager.sharedManager.chimeAtEndOfWorkout = shouldChime ? 1 : 0;
		
		notificationTarget.BroadcastMessage("chimeAtEndOfWorkoutDidChange", shouldChime, SendMessageOptions.DontRequireReceiver);
	}

	public void chimeBetweenExerciseDidChange(bool shouldChime)
	{
		UserOptionsManager.sharedManager.chimeBetweenExercise = shouldChime ? 1 : 0;

		notificationTarget.BroadcastMessage("chimeBetweenExerciseDidChange", shouldChime, SendMessageOptions.DontRequireReceiver);
	}

	public void musicStyleDidChange(string style)
	{
		// Unknown styles are ignored, leaving the current pack and saved option unchanged.
		if (soundPackIndexFromName(style) == -1) return;

		UserOptionsManager.sharedManager.musicStyle = style;

		// Fetch the sound set that coresponds to the style the user selected
		activeSoundPack_ = soundPacks[soundPackIndexFromName(UserOptionsManager.sharedManager.musicStyle)];

		// Notify all interested objects that the sound set has changed
		notificationTarget.BroadcastMessage("musicStyleDidChange", activeSoundPack_, SendMessageOptions.DontRequireReceiver);
	}

	public void workoutLevelDidChange(int level)
	{
		UserOptionsManager.sharedManager.workoutLevel = level;
	}

	public void workoutPattern_CourseDidChange(int pattern)
	{
		UserOptionsManager.sharedManager.workoutPattern_course = pattern;
	}

	public void workoutTiming_CourseDidChange(int timing)
	{
		UserOptionsManager.sharedManager.workoutTiming_course = timing;
	}

	public void workoutDuration_CourseDidChange(int duration)
	{
		UserOptionsManager.sharedManager.workoutDuration_course = duration;
	}
	
	public void anatomicalOpacityDidChange(float opacity)
	{
		UserOptionsManager.sharedManager.anatomicalOpacity = opacity;
	}
	
	
	#endregion
}
