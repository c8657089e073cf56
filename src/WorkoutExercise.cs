/*
 * Holds an exercise's ordered steps together with its name, description, repetition count, pause
 * duration and selected duration. duration sums only the steps, so steps of 4, 16 and 8 give 28;
 * Workout applies the repetitions. steps returns the live list, and callers add steps through it.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorkoutExercise  {

	private string name_;
	private string description_;
	private List<WorkoutStep> steps_;
	private int repetitions_;
	private float pauseDuration_;
	private float selectedDuration_;

	public WorkoutExercise() {
		name_ = string.Empty;
		description_ = string.Empty;
		steps_ = new List<WorkoutStep>();
	}

	public string name {
		get {return name_;}
		set {name_ = value;}
	}
	
	public string description {
		get {return description_;}
		set {description_ = value;}
	}
	
	public List<WorkoutStep> steps {
		get {return steps_;}
	}
	
	public int repetitions {
		get {return repetitions_;}
		set {repetitions_ = value;}
	}

	public float pauseDuration {
		get {return pauseDuration_;}
		set {pauseDuration_ = value;}
	}

	public float selectedDuration {
		get {return selectedDuration_;}
		set {selectedDuration_ = value;}
	}

	public float duration() {
		float r = 0;

		foreach (WorkoutStep step in steps_) {
			r = r + step.duration;
		}
		
		return r;
	}
}
