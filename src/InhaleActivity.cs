/*
 * Reports the inhale phase to the target object and its children. Begin and end send the step
 * itself under the inhale message names, and progress sends a filled progress record. The
 * will-begin, pause and will-end hooks are empty. DontRequireReceiver keeps a message from raising
 * an error when no component handles it.
 */
using UnityEngine;
 
public class InhaleActivity : ActivityStep {
	
	public InhaleActivity (string n, float d, int r) {
		name = n;
		duration = d;
		ratio = r;
	}

	public override void stepWillBegin (GameObject notificationTarget) {
		
	}

	public override void stepDidBegin (GameObject notificationTarget) {
		notificationTarget.BroadcastMessage("inhaleStepDidBegin", this, SendMessageOptions.DontRequireReceiver);
	}

	public override void stepWillPause (GameObject notificationTarget) {
		
	}

	public override void stepDidPause (GameObject notificationTarget) {
		
	}

	public override void stepWillEnd (GameObject notificationTarget) {
		
	}

	public override void stepDidEnd (GameObject notificationTarget) {
		notificationTarget.BroadcastMessage("inhaleStepDidEnd", this, SendMessageOptions.DontRequireReceiver);
	}

	
	/**
	 * Announce activity
	 */
	public override void stepDidProgress(GameObject notificationTarget, float inProcessTime, float inProcessPercentage, float inProcessExerciseTime, float inProcessExercisePercentage) {
		// The record carries this step together with both the step-level and the exercise-level
		// time and percentage.
		progressNotificationData.data = this;
		progressNotificationData.elapsedTime = inProcessTime;
		progressNotificationData.percentComplete = inProcessPercentage;
		progressNotificationData.elapsedExerciseTime = inProcessExerciseTime;
		progressNotificationData.percentExerciseComplete = inProcessExercisePercentage;

		notificationTarget.BroadcastMessage("inhaleStepDidProgress", progressNotificationData, SendMessageOptions.DontRequireReceiver);
	}

}
