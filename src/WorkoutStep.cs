/*
 * Base for one timed breathing step. Subclasses supply the lifecycle hooks that WorkoutProcessor
 * calls: will and did begin when the step starts, did progress on each tick with step and exercise
 * times and fractions, and will and did end once its duration is reached. Each instance gets its
 * own Guid and its own progress data object.
 */
using System;
using UnityEngine;

public abstract class WorkoutStep {
  
  private Guid guid_;
  private float duration_;
  /// <summary>
  /// The ratio is the step's share in counts. Library code derives the duration in seconds from it,
  /// for example ratio times 1.25 for loaded custom sessions.
  /// </summary>
  private int ratio_;
  private String name_;

  private ActivityProgressNotificationData progressNotificationData_;
  
  public abstract void stepWillBegin(GameObject notificationTarget);
  public abstract void stepDidBegin(GameObject notificationTarget);
  public abstract void stepWillPause(GameObject notificationTarget);
  public abstract void stepDidPause(GameObject notificationTarget);
  public abstract void stepWillEnd(GameObject notificationTarget);
  public abstract void stepDidEnd(GameObject notificationTarget);
  public abstract void stepDidProgress(GameObject notificationTarget, float inProcessTime, float inProcessPercentage, float inProcessExerciseTime, float inProcessExercisePercentage);

  public WorkoutStep() {
    guid_ = Guid.NewGuid();
    ratio = 1;
    duration = 0.0f;
    name = "workoutStep: no name";
    progressNotificationData_ = new ActivityProgressNotificationData();
  }

  public WorkoutStep(String n, float d, int r) {
    guid_ = Guid.NewGuid();
    duration = d;
    name = n;
    ratio = r;
    progressNotificationData_ = new ActivityProgressNotificationData();
  }
  
  public Guid guid {
    get {
      return guid_;
    }
  }

  public float duration {
    get {
      return duration_;
    }
    set {
      duration_ = value;
    }
  }

  public String name {
    get {
      return name_;
    }
    set {
      name_ = value;
    }
  }

  public int ratio {
    get {
      return ratio_;
    }
    set {
      ratio_ = value;
    }
  }

  public ActivityProgressNotificationData progressNotificationData {
    get {
      return progressNotificationData_;
    }
  }
};
