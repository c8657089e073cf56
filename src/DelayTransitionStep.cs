/*
 * Workout step whose lifecycle hooks all do nothing, so it only takes up its duration; placed in
 * an exercise, it still gets a bar or dial segment sized by that duration.
 */
using UnityEngine;

public class DelayTransitionStep : WorkoutStep
{
	public DelayTransitionStep(float d)
	{
		// duration is the only state this step sets.
		duration = d;
	}

	public override void stepWillBegin(GameObject notificationTarget)
	{
	}

	public override void stepDidBegin(GameObject notificationTarget)
	{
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
	}

	public override void stepDidProgress(GameObject notificationTarget, float inProcessTime, float inProcessPercentage, float inProcessExerciseTime, float inProcessExercisePercentage)
	{
	}
}
