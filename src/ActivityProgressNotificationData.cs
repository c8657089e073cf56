/*
 * Mutable record passed along with progress messages. The step classes set data to themselves; the
 * two time-and-percent pairs describe the current step and the whole exercise. It has no logic,
 * and every field starts at zero or null.
 */
using UnityEngine;

public class ActivityProgressNotificationData {

	private object data_;
	private float elapsedTime_;
	private float percentComplete_;
	private float elapsedExerciseTime_;
	private float percentExerciseComplete_;
	
	public ActivityProgressNotificationData() {

	}
	
	public object data {
		get {return data_;}
		set {data_ = value;}
	}
	
	public float elapsedTime {
		get {return elapsedTime_;}
		set {elapsedTime_ = value;}
	}
	
	public float percentComplete {
		get {return percentComplete_;}
		set {percentComplete_ = value;}
	}
	
	public float elapsedExerciseTime {
		get {return elapsedExerciseTime_;}
		set {elapsedExerciseTime_ = value;}
	}
	
	public float percentExerciseComplete {
		get {return percentExerciseComplete_;}
		set {percentExerciseComplete_ = value;}
	}
}
