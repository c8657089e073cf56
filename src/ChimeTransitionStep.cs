/*
 * Workout step that holds a chime clip and only logs when it begins and when it ends; its other
 * lifecycle hooks do nothing.
 */
using UnityEngine;

public class ChimeTransitionStep : WorkoutStep
{
	private AudioClip audioToPlay_;

	public ChimeTransitionStep(AudioClip chimeToPlay)
	{
		audioToPlay_ = chimeToPlay;
		// Calling ToString on the clip makes a null clip throw here, at construction.
		audioToPlay_.ToString();
	}

	public override void stepWillBegin(GameObject notificationTarget)
	{
	}

	public override void stepDidBegin(GameObject notificationTarget)
	{
		Debug.Log("ChimeTransitionStep: play chime");
	}

	public override void stepWillPause(GameObject notificationTarget)
	{
	}

	public override void stepDidPause(GameObject notificationTarget)
	{
	}
	
	public override void stepWillEnd(GameObject notificationTarget)
	{
	}
	
	public override void stepDidEnd(GameObject notificationTarget)
	{
		Debug.Log("ChimeTransitionStep: end");
	}
	
	public override void stepDidProgress(GameObject notificationTarget, float inProcessTime, float inProcessPercentage, float inProcessExerciseTime, float inProcessExercisePercentage)
	{
	}
}
