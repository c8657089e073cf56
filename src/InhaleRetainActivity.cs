/*
 * Reports the hold after inhaling under the inhaleRetain message names. Begin and end pass the
 * step itself; progress passes the filled progress record. Only those three hooks send anything,
 * so a receiver never hears about pauses from this step.
 */
using UnityEngine;

public class InhaleRetainActivity : ActivityStep {

	/// <summary>
	/// The three arguments go to the inherited name, duration and ratio members in that order.
	/// </summary>
	public InhaleRetainActivity(string n, float d, int r) {
		name = n;
		duration = d;
		ratio = r;
	}
	
	public override void stepWillBegin (GameObject notificationTarget) {

	}

	public override void stepDidBegin (GameObject notificationTarget) {
		notificationTarget.BroadcastMessage("inhaleRetainStepDidBegin", this, SendMessageOptions.DontRequireReceiver);
	}

	public override void stepWillPause (GameObject notificationTarget) {
		
	}
	
	public override void stepDidPause (GameObject notificationTarget) {
		
	}
	
	public override void stepWillEnd (GameObject notificationTarget) {
		
	}
	
	public override void stepDidEnd (GameObject notificationTarget) {
		notificationTarget.BroadcastMessage("inhaleRetainStepDidEnd", this, SendMessageOptions.DontRequireReceiver);
	}

	
	/**
	 * Announce activity
	 */
	public override void stepDidProgress(GameObject notificationTarget, float inProcessTime, float inProcessPercentage, float inProcessExerciseTime, float inProcessExercisePercentage) {
		// The record is refilled before every broadcast, so each message carries the values of
		// this call.
		progressNotificationData.data = this;
		progressNotificationData.elapsedTime = inProcessTime;
		progressNotificationData.percentComplete = inProcessPercentage;
		progressNotificationData.elapsedExerciseTime = inProcessExerciseTime;
		progressNotificationData.percentExerciseComplete = inProcessExercisePercentage;

		notificationTarget.BroadcastMessage("inhaleRetainStepDidProgress", progressNotificationData, SendMessageOptions.DontRequireReceiver);
	}

}
