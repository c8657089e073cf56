/*
 * Runs a breathing workout tick by tick in FixedUpdate: begin takes the session's first exercise,
 * then each tick advances repetitions and steps, while pause, resume and end switch the state that
 * FixedUpdate checks. Events go out as BroadcastMessage calls on notificationTarget, and each step
 * is told when it begins, progresses and ends. One delay timer holds both the 0.5 second gap after
 * a step and the pause after an exercise, and no step advances while it runs. notificationTarget
 * must be set before begin.
 */
using System;
using UnityEngine;

/// <summary>
/// paused is held between pause and resume. stopped is set only inside end, so only receivers of
/// its workoutDidStop and workoutDidEnd broadcasts can see it before the state returns to idle.
/// </summary>
public enum WorkoutProcessingState {
  idle,
  inprocess,
  paused,
  stopped
}

/// <summary>
/// Drives one workout from FixedUpdate: exercises in order, each run its repetitions times, each
/// repetition stepping through its steps, with a short gap between steps and the exercise's pause
/// between exercises.
/// </summary>
public class WorkoutProcessor : MonoBehaviour {
  private GameObject notificationTarget_;
  private float elapsedStepTime_;
  private float elapsedExerciseTime_;
  private float totalElapsedTime_;
  private float exerciseDuration_;
  private WorkoutProcessingState state_;
  private int currentRep_;
  private float delayTimer_;
  private bool activeStepWaitingToBegin_;
  private bool exerciseWaitingToBeginNextRep_;
  private Workout activeWorkout_;
  private WorkoutExercise activeExercise_;
  private WorkoutStep activeStep_;
  private System.Collections.Generic.List<WorkoutStep>.Enumerator stepsEnumerator_;
  private System.Collections.Generic.List<WorkoutExercise>.Enumerator exercisesEnumerator_;
  /// <summary>
  /// One object is reused for every workoutDidProgress broadcast, so receivers see its fields
  /// overwritten on the next tick.
  /// </summary>
  private ActivityProgressNotificationData progressNotificationData_;

  public WorkoutProcessingState processingState {
    get {
      return state_;
    }
  }

  public GameObject notificationTarget {
    get {
      return notificationTarget_;
    }
    set {
      notificationTarget_ = value;
    }
  }

  public void Awake() {
    state_ = WorkoutProcessingState.idle;
    activeStep_ = null;
    activeExercise_ = null;
    activeWorkout_ = null;
    progressNotificationData_ = new ActivityProgressNotificationData();
    progressNotificationData_.data = this;
    delayTimer_ = 0.0f;
    activeStepWaitingToBegin_ = false;
    exerciseWaitingToBeginNextRep_ = false;
  }

  /// <summary>
  /// Restarts the current repetition at its first step and counts this tick as the first in both
  /// step and repetition time, so elapsedExerciseTime_ runs per repetition. The exercise needs at
  /// least one step.
  /// </summary>
  private void prepareFirstExerciseStep() {
    stepsEnumerator_ = activeExercise_.steps.GetEnumerator();
    stepsEnumerator_.MoveNext();
    activeStep_ = stepsEnumerator_.Current;
    activeStep_.stepWillBegin(this.notificationTarget_);
    activeStep_.stepDidBegin(this.notificationTarget_);
    elapsedExerciseTime_ = Time.deltaTime;
    elapsedStepTime_ = Time.deltaTime;
    exerciseDuration_ = activeExercise_.duration();
  }

  public void FixedUpdate() {
    // A pending gap takes the whole tick. It counts down even while paused, since state_ is not
    // checked here, and pauseBetweenExerciseDidProgress goes out only when no step is active,
    // which is the gap between exercises.
    if (delayTimer_ > 0) {
      delayTimer_ -= Time.deltaTime;

      if (activeStep_ == null) {
        notificationTarget.BroadcastMessage("pauseBetweenExerciseDidProgress", delayTimer_, SendMessageOptions.DontRequireReceiver);
      }
    }
    else {
      if (state_ == WorkoutProcessingState.inprocess && activeWorkout_ != null && activeExercise_ != null) {
        if (activeStep_ == null) {
          notificationTarget.BroadcastMessage("workoutExerciseDidBegin", activeExercise_, SendMessageOptions.DontRequireReceiver);
        }
        else if (activeStepWaitingToBegin_) {
          activeStepWaitingToBegin_ = false;

          elapsedStepTime_ = Time.deltaTime;

          activeStep_.stepWillBegin(this.notificationTarget_);
          activeStep_.stepDidBegin(this.notificationTarget_);
        }
        else if (exerciseWaitingToBeginNextRep_) {
          exerciseWaitingToBeginNextRep_ = false;
          notificationTarget.BroadcastMessage("workoutExerciseRepetitionDidChange", currentRep_+1, SendMessageOptions.DontRequireReceiver);
          prepareFirstExerciseStep();
        }
        if (currentRep_ < activeExercise_.repetitions) {
          totalElapsedTime_ += Time.deltaTime;

          elapsedExerciseTime_ += Time.deltaTime;

          progressNotificationData_.data = this.activeWorkout_;
          progressNotificationData_.elapsedTime = totalElapsedTime_;
          progressNotificationData_.percentExerciseComplete = elapsedExerciseTime_/exerciseDuration_;

          notificationTarget.BroadcastMessage("workoutDidProgress", progressNotificationData_, SendMessageOptions.DontRequireReceiver);

          if (activeStep_ == null) {
            notificationTarget.BroadcastMessage("workoutExerciseRepetitionDidChange", currentRep_+1, SendMessageOptions.DontRequireReceiver);
            prepareFirstExerciseStep();
          }
          else
            elapsedStepTime_ += Time.deltaTime;

          // Example: a 5 second step with a 0.02 second fixed step ends on about the 250th tick,
          // and a 0.5 second gap then follows before the next step or repetition.
          if (elapsedStepTime_ >= activeStep_.duration) {
            activeStep_.stepWillEnd(this.notificationTarget_);
            activeStep_.stepDidEnd(this.notificationTarget_);

            delayTimer_ = 0.5f;

            if (stepsEnumerator_.MoveNext()) {
              activeStep_ = stepsEnumerator_.Current;

              activeStepWaitingToBegin_ = true;
            }
            else {
              progressNotificationData_.percentExerciseComplete = 1.0f;
              notificationTarget.BroadcastMessage("workoutDidProgress", progressNotificationData_, SendMessageOptions.DontRequireReceiver);

              // After the last repetition the 0.5 second gap still runs and activeStep_ stays on
              // the last step, so no between-exercise progress is broadcast during that gap.
              currentRep_ += 1;

              if (currentRep_ < activeExercise_.repetitions) {
                delayTimer_ = 0.5f;
                exerciseWaitingToBeginNextRep_ = true;
              }
            }
          }
          else {
            // A zero duration never reaches this division, because the branch above ends any step
            // whose elapsed time has reached its duration. The step percentage is capped at 1.
            activeStep_.stepDidProgress(this.notificationTarget_, elapsedStepTime_, (elapsedStepTime_/activeStep_.duration) > 1.0f ? 1.0f : (elapsedStepTime_/activeStep_.duration), elapsedExerciseTime_, elapsedExerciseTime_/exerciseDuration_);
          }
        }
        else {
          notificationTarget.BroadcastMessage("workoutExerciseDidEnd", activeExercise_, SendMessageOptions.DontRequireReceiver);

          if (exercisesEnumerator_.MoveNext()) {
            // The pause read here belongs to the exercise just finished, because activeExercise_
            // changes on the next line. Setting activeStep_ to null lets the countdown broadcast
            // between-exercise progress.
            delayTimer_ = activeExercise_.pauseDuration;
            activeExercise_ = exercisesEnumerator_.Current;
            elapsedExerciseTime_ = 0.0f;
            activeStep_ = null;
            currentRep_ = 0;
          }
          else {
            state_ = WorkoutProcessingState.idle;

            notificationTarget.BroadcastMessage("workoutDidEnd", activeWorkout_, SendMessageOptions.DontRequireReceiver);
          }
        }
      }
    }
  }

  /// <summary>
  /// Starts only from idle and returns whether it did. FixedUpdate advances nothing while
  /// activeExercise_ is null.
  /// </summary>
  public Boolean begin(Workout workout) {
    Boolean retVal = false;
    if (this.state_ == WorkoutProcessingState.idle) {
      currentRep_ = 0;
      elapsedStepTime_ = 0.0f;
      totalElapsedTime_ = 0.0f;
      activeStep_ = null;
      activeWorkout_ = workout;
      exercisesEnumerator_ = workout.session.exercises.GetEnumerator();
      exercisesEnumerator_.MoveNext();
      activeExercise_ = exercisesEnumerator_.Current;
      state_ = WorkoutProcessingState.inprocess;
      retVal = true;
      notificationTarget.BroadcastMessage("workoutDidBegin", workout, SendMessageOptions.DontRequireReceiver);
    }
    return retVal;
  }

  /// <summary>
  /// Discards the current repetition's progress. Total time is rolled back by the repetition's
  /// elapsed time, and because activeStep_ is null, the first tick after resume restarts that
  /// repetition from its first step at the same currentRep_. Returns true in every state.
  /// </summary>
  public Boolean pause() {
    Boolean retVal = true;

    if (state_ == WorkoutProcessingState.inprocess) {
      notificationTarget.BroadcastMessage("workoutDidPause", activeWorkout_, SendMessageOptions.DontRequireReceiver);
      // A gap after a step goes with the step, so it is not counted as a pause between exercises.
      if (activeStep_ != null) delayTimer_ = 0.0f;
      activeStepWaitingToBegin_ = false;
      exerciseWaitingToBeginNextRep_ = false;
      activeStep_ = null;
      totalElapsedTime_ -= elapsedExerciseTime_;
      state_ = WorkoutProcessingState.paused;
    }

    return retVal;
  }

  /// <summary>
  /// Only switches state_ back. The repetition restarts because of the null step that pause left
  /// behind.
  /// </summary>
  public Boolean resume() {
    Boolean retVal = true;

    if (state_ == WorkoutProcessingState.paused) {
      notificationTarget.BroadcastMessage("workoutDidResume", activeWorkout_, SendMessageOptions.DontRequireReceiver);
      state_ = WorkoutProcessingState.inprocess;
    }

    return retVal;
  }

  public Boolean end() {
    Boolean retVal = false;
    if (state_ == WorkoutProcessingState.inprocess || state_ == WorkoutProcessingState.paused) {
      state_ = WorkoutProcessingState.stopped;
      // A gap under way ends with the workout, so the next one starts clean.
      delayTimer_ = 0.0f;
      activeStepWaitingToBegin_ = false;
      exerciseWaitingToBeginNextRep_ = false;
      notificationTarget.BroadcastMessage("workoutDidStop", activeWorkout_, SendMessageOptions.DontRequireReceiver);
      notificationTarget.BroadcastMessage("workoutDidEnd", activeWorkout_, SendMessageOptions.DontRequireReceiver);
      state_ = WorkoutProcessingState.idle;
    }
    return retVal;
  }
}
