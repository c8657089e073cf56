/*
 * Reports each phase of the hold after exhaling to the given target object. Begin and end
 * broadcast the step itself, and progress broadcasts a filled progress record. The will-begin,
 * pause and will-end hooks do nothing. BroadcastMessage reaches every component on the target and
 * on its children, and DontRequireReceiver lets a message pass when nothing handles it.
 */
using UnityEngine;

/// <summary>
/// The hold after exhaling; it reports its begin, end and progress to the screen under the
/// exhaleRetain message names.
/// </summary>
public class ExhaleRetainActivity : ActivityStep {
	
	public ExhaleRetainActivity(string n, float d, int r) {
		name = n;
		duration = d;
		ratio = r;
	}

	public override void stepWillBegin (GameObject notificationTarget) {
		
	}

	public override void stepDidBegin (GameObject notificationTarget) {
		notificationTarget.BroadcastMessage("exhaleRetainStepDidBegin", this, SendMessageOptions.DontRequireReceiver);
	}

	public override void stepWillPause (GameObject notificationTarget) {
		
	}

	public override void stepDidPause (GameObject notificationTarget) {
		
	}

	public override void stepWillEnd (GameObject notificationTarget) {
		
	}

	public override void stepDidEnd (GameObject notificationTarget) {
		notificationTarget.BroadcastMessage("exhaleRetainStepDidEnd", this, SendMessageOptions.DontRequireReceiver);
	}


	/**
	 * Announce activity
	 */
	public override void stepDidProgress(GameObject notificationTarget, float inProcessTime, float inProcessPercentage, float inProcessExerciseTime, float inProcessExercisePercentage) {
		// Sets data to this step so a receiver can tell which step the elapsed and percent values
		// belong to; the four values are copied in before the broadcast.
		progressNotificationData.data = this;
		progressNotificationData.elapsedTime = inProcessTime;
		progressNotificationData.percentComplete = inProcessPercentage;
		progressNotificationData.elapsedExerciseTime = inProcessExerciseTime;
		progressNotificationData.percentExerciseComplete = inProcessExercisePercentage;
		
			notificationTarget.BroadcastMessage("exhaleRetainStepDidProgress", progressNotificationData, SendMessageOptions.DontRequireReceiver);
		
	}
	
	
}
