/*
 * Keeps user preferences in Unity's PlayerPrefs behind one shared instance. Each getter reads its
 * key every time, falling back to a fixed default when the key is absent, and each setter writes
 * straight through, so the object caches nothing. Integer options such as the chimes default to 1,
 * and the course and custom options default to 0.
 */
using UnityEngine;

public class UserOptionsManager {

	private UnityEngine.PlayerPrefs prefsStore_;
	
	/// <summary>
	/// The private constructor makes sharedManager the only instance.
	/// </summary>
	private UserOptionsManager() {}
	
	private static readonly UserOptionsManager _sharedInstance = new UserOptionsManager();
	
	public static UserOptionsManager sharedManager {
		get {return _sharedInstance;}
	}
	
	/*
	 * Audio settings
	 */
	public AudioTheme audioTheme {
		// AudioTheme.themeFromName turns the stored name back into a theme, and receives null when
		// no name has been saved. The setter stores only value.themeName.
		get { return AudioTheme.themeFromName(UnityEngine.PlayerPrefs.GetString("audioTheme", null));}
		set { UnityEngine.PlayerPrefs.SetString("audioTheme", value.themeName); }
	}
	
	public string primaryVisualCue {
		get { return UnityEngine.PlayerPrefs.GetString("primaryVisualCue", "dial"); }
		set { UnityEngine.PlayerPrefs.SetString("primaryVisualCue", value); }
	}

	/// <summary>
	/// The key is chimeAtEndOfExercise rather than the property's name. Changing the key string
	/// would leave values already saved unread.
	/// </summary>
	public int chimeAtEndOfWorkout {
		get { return UnityEngine.PlayerPrefs.GetInt("chimeAtEndOfExercise", 1);}
		set { UnityEngine.PlayerPrefs.SetInt("chimeAtEndOfExercise", value);}
	}

	public int chimeBetweenExercise {
		get { return UnityEngine.PlayerPrefs.GetInt("chimeBetweenExercise", 1);}
		set { UnityEngine.PlayerPrefs.SetInt("chimeBetweenExercise", value);}
	}

	public float backgroundVolume {
		get { return UnityEngine.PlayerPrefs.GetFloat("backgroundVolume", 1);}
		set { UnityEngine.PlayerPrefs.SetFloat("backgroundVolume", value);}
	}
	
	public float foregroundVolume {
		get { return UnityEngine.PlayerPrefs.GetFloat("foregroundVolume", 1);}
		set { UnityEngine.PlayerPrefs.SetFloat("foregroundVolume", value);}
	}
	
	public string musicStyle {
		get { return UnityEngine.PlayerPrefs.GetString("musicStyle", "Serenity");}
		set { UnityEngine.PlayerPrefs.SetString("musicStyle", value);}
	}

	/*
	 * Workout course settings
	 */
	 

	public int workoutLevel {
		get { return UnityEngine.PlayerPrefs.GetInt("workoutLevel", 0);}
		set { UnityEngine.PlayerPrefs.SetInt("workoutLevel", value);}
	}
	
	public int workoutPattern_course {
		get { return UnityEngine.PlayerPrefs.GetInt("workoutPattern_course", 0);}
		set { UnityEngine.PlayerPrefs.SetInt("workoutPattern_course", value);}
	}
	
	public int workoutTiming_course {
		get { return UnityEngine.PlayerPrefs.GetInt("workoutTiming_course", 0);}
		set { UnityEngine.PlayerPrefs.SetInt("workoutTiming_course", value);}
	}
	
	public int workoutDuration_course {
		get { return UnityEngine.PlayerPrefs.GetInt("workoutDuration_course", 0);}
		set { UnityEngine.PlayerPrefs.SetInt("workoutDuration_course", value);}
	}

	/*
	 * Custom/Extended settings
	 */
	public string customSessions {
		// Reads the key twice, once to log it and once to return it; returns an empty string when
		// nothing is saved.
		get { Debug.Log(UnityEngine.PlayerPrefs.GetString("customSessions", string.Empty)); return UnityEngine.PlayerPrefs.GetString("customSessions", string.Empty);}
		set { UnityEngine.PlayerPrefs.SetString("customSessions", value);}
	}
	
	/// <summary>
	/// Stored under customSessions_custom, which has an s that the property name lacks.
	/// </summary>
	public int customSession_custom {
		get { return UnityEngine.PlayerPrefs.GetInt("customSessions_custom", 0);}
		set { UnityEngine.PlayerPrefs.SetInt("customSessions_custom", value);}
	}

	/*
	 * Anatomical
	 */
	 
	public float anatomicalOpacity {
		// Returns 0.5 until a value has been saved.
		get {return UnityEngine.PlayerPrefs.GetFloat("anatomicalOpacity", .5f);}
		set {UnityEngine.PlayerPrefs.SetFloat("anatomicalOpacity", value);}
	}
	
	/*
	 * App settings
	 */
	 
	public string language {
		get {return UnityEngine.PlayerPrefs.GetString("language", "english");}
		set {UnityEngine.PlayerPrefs.SetString("language", value);}
	}

}
