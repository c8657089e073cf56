/*
 * Exhale step built from a name, a duration and a ratio. It broadcasts exhaleStepDidBegin,
 * exhaleStepDidEnd and exhaleStepDidProgress to the notification target and its children, using
 * DontRequireReceiver so a missing handler raises no error; its other hooks do nothing.
 */
using UnityEngine;

public class ExhaleActivity : ActivityStep
{
	public ExhaleActivity(string n, float d, int r)
	{
		name = n;
		duration = d;
		ratio = r;
	}

	public override void stepWillBegin(GameObject notificationTarget)
	{
	}

	public override void stepDidBegin(GameObject notificationTarget)
	{
		notificationTarget.BroadcastMessage("exhaleStepDidBegin", this, SendMessageOptions.DontRequireReceiver);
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
		notificationTarget.BroadcastMessage("exhaleStepDidEnd", this, SendMessageOptions.DontRequireReceiver);
	}

	public override void stepDidProgress(GameObject notificationTarget, float inProcessTime, float inProcessPercentage, float inProcessExerciseTime, float inProcessExercisePercentage)
	{
		// progressNotificationData is refilled in place on every tick with this step, the step's
		// elapsed time and fraction, and the same two values for the whole exercise.
		progressNotificationData.data = this;
		progressNotificationData.elapsedTime = inProcessTime;
		progressNotificationData.percentComplete = inProcessPercentage;
		progressNotificationData.elapsedExerciseTime = inProcessExerciseTime;
		progressNotificationData.percentExerciseComplete = inProcessExercisePercentage;

		notificationTarget.BroadcastMessage("exhaleStepDidProgress", progressNotificationData, SendMessageOptions.DontRequireReceiver);
	}
}
