/*
 * Pairs a session with options and totals its planned length. duration multiplies each exercise's
 * step total by its repetitions, so a total of 8 repeated 3 times adds 24. session must be set
 * before duration is called.
 */
using UnityEngine;

public class Workout {
	
	private float duration_;		
	private WorkoutSession session_;
	private WorkoutOptions options_;

	public Workout() {
		session = null;
		options = null;
	}
	
	public float duration() {
		float r = 0;
		
		foreach (WorkoutExercise exercise in session_.exercises) {
			r = r + exercise.duration() * exercise.repetitions;
		}

		return r;
	}
	
	public WorkoutSession session {
		get {return session_;}
		set {session_ = value;}
	}
	
	public WorkoutOptions options {
		get {return options_;}
		set {options_ = value;}
	}

}
