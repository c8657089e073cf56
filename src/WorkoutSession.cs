/*
 * Holds one session's names, stock flags and ordered list of exercises. The library fills and
 * changes these, setting counts and scratchName for course sessions.
 */
using System;
using System.Collections.Generic;

public class WorkoutSession {
  private String name_;
  private String scratchName_;
  private String description_;
  private String author_;
  private String createDate_;
  private String source_;
  private List<WorkoutExercise> exercises_;
  private Boolean isStock_;
  private int stockId_;
  private int counts_;

  /// <summary>
  /// Starts with an empty exercise list and empty names, while author, date and source are left
  /// null.
  /// </summary>
  public WorkoutSession () {
    name_ = string.Empty;
    description_ = string.Empty;
    scratchName = string.Empty;
    isStock_ = false;
    stockId_ = 0;
    counts_ = 0;
    exercises_ = new List<WorkoutExercise>();
  }

  public String name {
    get {
      return name_;
    }
    set {
      name_ = value;
    }
  }

  public String scratchName {
    get {
      return scratchName_;
    }
    set {
      scratchName_ = value;
    }
  }

  public String description{
    get {
      return description_;
    }
    set {
      description_ = value;
    }
  }

  public Boolean isStock {
    get {
      return isStock_;
    }
    set {
      isStock_ = value;
    }
  }

  public int stockId {
    get {
      return stockId_;
    }
    set {
      stockId_ = value;
    }
  }

  public int counts {
    get {
      return counts_;
    }
    set {
      counts_ = value;
    }
  }

  /// <summary>
  /// The property is get-only, but the list itself is live: callers add exercises to it in place,
  /// and WorkoutProcessor enumerates it in order.
  /// </summary>
  public List<WorkoutExercise> exercises {
    get {
      return exercises_;
    }
  }
};
