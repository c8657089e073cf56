/*
 * Per-workout audio theme and visual cue. The cue defaults to "dial", the same default as the
 * stored preference.
 */
using UnityEngine;

public class WorkoutOptions {

	private AudioTheme audioTheme_;
	private string primaryVisualCue_;

	public WorkoutOptions() {
		audioTheme = null;
		primaryVisualCue = "dial";
	}
	
	public AudioTheme audioTheme {
		get {return audioTheme_;}
		set {audioTheme_ = value;}
	}
	
	public string primaryVisualCue {
		get {return primaryVisualCue_;}
		set {primaryVisualCue_ = value;}
	}
	
}
