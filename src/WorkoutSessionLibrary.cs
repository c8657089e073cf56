/*
 * Builds and keeps the breathing sessions: seven stock sessions in three level lists, made in
 * code, and custom sessions loaded from and saved back to a JSON string in
 * UserOptionsManager.customSessions. Every list accessor, and getLastPerformedSession, builds
 * everything on first use through init. getLastPerformedSession turns the user's level, pattern,
 * timing and duration options into one ready session, rescaling step durations and repetitions on
 * the shared session object itself. Custom sessions are edited through createNewSession,
 * addExerciseToSession and deleteCustomSessionAtIndex, and persistCustomSessions writes the list
 * out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

// This abstraction assists in separating the persistence model from the seesion access model,
// so that we can potentially separate the two if need be.
public class WorkoutSessionLibrary {
  private Boolean initialized_;
  private List<WorkoutSession> stockBeginnerSessions_;
  private List<WorkoutSession> stockIntermediateSessions_;
  private List<WorkoutSession> stockAdvancedSessions_;
  private List<WorkoutSession> customSessions_;
  //  singleton implementation
  private static readonly WorkoutSessionLibrary _sharedInstance = new WorkoutSessionLibrary();
  /// <summary>
  /// Lists are created lazily, so creating the singleton loads nothing.
  /// </summary>
  public static WorkoutSessionLibrary sharedManager { get { return _sharedInstance; } }

  /// <summary>
  /// Levels 0 to 2 pick a stock course, and level 3 picks a custom session by
  /// workoutPattern_course. The returned sessions are the library's own instances, so each call
  /// overwrites their timing fields and earlier callers see the change.
  /// </summary>
  public WorkoutSession getLastPerformedSession()
  {
    if (!initialized_)
      init();

    WorkoutSession session = null;

    // to protect if custom pattern courses get removed.
    if (UserOptionsManager.sharedManager.workoutLevel == 3 && UserOptionsManager.sharedManager.workoutPattern_course > (this.customSessions_.Count - 1))
    {
      // reset to course guide.
      // this is a clumsy approach for course selection exception when unavailable.
      UserOptionsManager.sharedManager.workoutLevel = 0;
      UserOptionsManager.sharedManager.workoutPattern_course = 0;
      UserOptionsManager.sharedManager.workoutTiming_course = 2;      // default is 2 : 3
    }

    if (UserOptionsManager.sharedManager.workoutLevel < 3)  // using course guide
    {
      // Requires a scene object named Application carrying an ApplicationController, otherwise the
      // chained calls fail with a NullReferenceException.
      ApplicationController appCtr = (GameObject.Find("Application").GetComponent("ApplicationController") as ApplicationController);
      List<string> courseNames = new List<string>();
      LanguagePack language = appCtr.activeLanguage;

      // Lite and free modes force the level to 0, so the course name index below stays within
      // their shorter lists.
      if (appCtr.appFeatureMode == AppFeatureMode.full) {
        courseNames.Add(language.beginner);
        courseNames.Add(language.intermediate);
        courseNames.Add(language.advanced);
      } else if (appCtr.appFeatureMode == AppFeatureMode.lite) {
        UserOptionsManager.sharedManager.workoutLevel = 0;
        courseNames.Add(language.beginner);
        courseNames.Add(language.buyFullVersion);
      } else if (appCtr.appFeatureMode == AppFeatureMode.free) {
        UserOptionsManager.sharedManager.workoutLevel = 0;
        courseNames.Add(language.beginner);
      }

      // Index i holds the count i + 2, so workoutTiming_course 2, the reset default, means 4
      // counts.
      List<string> courseTimings = new List<string>();
      courseTimings.Add("2");
      courseTimings.Add("3");
      courseTimings.Add("4");
      courseTimings.Add("5");
      courseTimings.Add("6");

      // Minutes per workout. Free and lite force index 0, which selects 7.
      List<string> courseDurations = new List<string>();
      if (appCtr.appFeatureMode == AppFeatureMode.free || appCtr.appFeatureMode == AppFeatureMode.lite) {
        UserOptionsManager.sharedManager.workoutDuration_course = 0;
        courseDurations.Add("7");
      } else {
        courseDurations.Add("5");
        courseDurations.Add("10");
        courseDurations.Add("15");
        courseDurations.Add("20");
        courseDurations.Add("25");
        courseDurations.Add("30");
        courseDurations.Add("40");
        courseDurations.Add("50");
        courseDurations.Add("60");
      }

      // Indexes the level's stock list with workoutPattern_course, which must be within that list
      // (2, 3 and 2 entries) or the indexer throws. Example: level 0, pattern 0 and timing 2 give
      // the beginner word, then " - 1 : 2 (4 ", the counts word and ")", with counts 4.
      session = courseSessionFromUserOptions();
      session.scratchName = courseNames[UserOptionsManager.sharedManager.workoutLevel]
        + " - " + session.name + " (" + courseTimings[UserOptionsManager.sharedManager.workoutTiming_course] + " " + language.counts + ")";
      session.counts = int.Parse(courseTimings[UserOptionsManager.sharedManager.workoutTiming_course]);
      
      // set rythm
      for (int i = 0; i < session.exercises[0].steps.Count; i++) {
        // Each ratio unit lasts 1.25 seconds per count. With workoutTiming_course 2, a ratio-2
        // exhale lasts 2 * 1.25 * 4 = 10 seconds. Only exercises[0] is rescaled, which covers
        // stock sessions because sessionWithHash gives them one exercise.
        session.exercises[0].steps[i].duration = session.exercises[0].steps[i].ratio * (1.25f*(UserOptionsManager.sharedManager.workoutTiming_course + 2));
      }

      // set repetition.
      session.exercises[0].repetitions = (int)((float.Parse(courseDurations[UserOptionsManager.sharedManager.workoutDuration_course]) * 60) / session.exercises[0].duration());
    }
    else
    {
      // An index past the end of the custom list returns null, so callers must handle a missing
      // session.
      if (UserOptionsManager.sharedManager.workoutPattern_course > (customSessions_.Count - 1))
        session = null;
      else {
        session = customSessions_[UserOptionsManager.sharedManager.workoutPattern_course > (customSessions_.Count - 1) ? 0 : UserOptionsManager.sharedManager.workoutPattern_course];
        for (int i = 0; i < session.exercises.Count; ++i) {
          // Custom exercises round up instead: 1 minute over a duration() of 7 seconds is 60 / 7,
          // about 8.57, which gives 9 repetitions.
          float currRepetitions = (session.exercises[i].selectedDuration * 60) / session.exercises[i].duration();
          session.exercises[i].repetitions = (int)Mathf.Ceil(currRepetitions);
        }
      }
    }
    return session;
  }

  /// <summary>
  /// Needs the library already initialized, since it appends to customSessions_ directly. The new
  /// session is written to storage at once, with a 2-count inhale and a 3-count exhale whose
  /// durations are 2 and 3 seconds until a reload rescales them.
  /// </summary>
  public WorkoutSession createNewSession(string name) {
    WorkoutSession session = sessionWithHash(iTween.Hash(
      "stock", false,
      "name", name,
      "scratch_name", name,
      "inhale", 2,
      "exhale", 3));
    customSessions_.Add(session);
    persistCustomSessions();

    return session;
  }

  /// <summary>
  /// An index at or past the end is ignored, and a negative one makes RemoveAt throw. Returns the
  /// live list.
  /// </summary>
  public List<WorkoutSession> deleteCustomSessionAtIndex(int idx) {
    if (idx < customSessions_.Count) {
      customSessions_.RemoveAt(idx);
      persistCustomSessions();
    }
    return customSessions_;
  }

  // returns null if course guide is off
  private WorkoutSession courseSessionFromUserOptions() {
    WorkoutSession session = null;

    if (UserOptionsManager.sharedManager.workoutLevel < 3)
    {
      if (UserOptionsManager.sharedManager.workoutLevel == 0)
        session = stockBeginnerSessions_[UserOptionsManager.sharedManager.workoutPattern_course];
      else if (UserOptionsManager.sharedManager.workoutLevel == 1)
        session = stockIntermediateSessions_[UserOptionsManager.sharedManager.workoutPattern_course];
      else if (UserOptionsManager.sharedManager.workoutLevel == 2)
        session = stockAdvancedSessions_[UserOptionsManager.sharedManager.workoutPattern_course];
    }

    return session;
  }

  /// <summary>
  /// Builds a session with exactly one exercise from the keys name, scratch_name, stock, stock-id
  /// and the four step keys. Numeric values must be boxed ints, since the (int) unboxing casts
  /// throw on any other type, and a missing name throws at ToString.
  /// </summary>
  public WorkoutSession sessionWithHash(Hashtable info) {
    WorkoutSession session = new WorkoutSession();

    session.name = info["name"].ToString();

    if (info.ContainsKey("scratch_name"))
      session.scratchName = info["scratch_name"].ToString();

    // The value of "stock" marks the session as stock or not, as with createNewSession's false.
    if (info.ContainsKey("stock")) {
      session.isStock = (bool)info["stock"];
      if (info.ContainsKey("stock-id"))
        session.stockId = (int)info["stock-id"];
    }

    // Defaults are one repetition, one selected minute and no pause; getLastPerformedSession
    // changes the repetitions later.
    WorkoutExercise exercise = new WorkoutExercise();
    exercise.name = string.Empty;
    exercise.repetitions = 1;
    exercise.selectedDuration = 1f;
    exercise.pauseDuration = 0f;

    // Steps always come in the order inhale, inhale retain, exhale, exhale retain, whatever the
    // key order. Each takes the value as its ratio and as its duration in seconds, so 2 gives a 2
    // second step.
    if (info.ContainsKey("inhale"))
      exercise.steps.Add(new InhaleActivity("inhale", 1f * (int)info["inhale"], (int)info["inhale"]));

    if (info.ContainsKey("inhaleretain"))
      exercise.steps.Add(new InhaleRetainActivity("inhale retain", 1f * (int)info["inhaleretain"], (int)info["inhaleretain"]));

    if (info.ContainsKey("exhale"))
      exercise.steps.Add(new ExhaleActivity("exhale", 1f * (int)info["exhale"], (int)info["exhale"]));

    if (info.ContainsKey("exhaleretain"))
      exercise.steps.Add(new ExhaleRetainActivity("exhale retain", 1f * (int)info["exhaleretain"], (int)info["exhaleretain"]));
    
    session.exercises.Add(exercise);

    return session;
  }

  private void init() {
    initStockSessions();
    initCustomSessions();
    initialized_ = true;
  }

  /// <summary>
  /// Saves only names, scratch names and, for each exercise, its step ratios, selected duration and
  /// pause. Durations and repetitions are recomputed on load and use. Both times are truncated to
  /// int, so a 1.5 minute selection is stored as 1.
  /// </summary>
  public void persistCustomSessions() {
    // serialize our sessions to a String that we can save to user defaults
    ArrayList serializedSessions = new ArrayList();
    for (int i=0;i<customSessions_.Count;i++) {
      Hashtable serializedSession = new Hashtable();

      serializedSession.Add("name", customSessions_[i].name);
      serializedSession.Add("scratch_name", customSessions_[i].scratchName);

      ArrayList serializedExercises = new ArrayList();
      for (int j=0;j<customSessions_[i].exercises.Count;j++) {
        Hashtable serializedExercise = new Hashtable();
        // have to provide empty name for compatibility to existing persisted workout patterns.
        serializedExercise.Add("name", string.Empty);
        serializedExercise.Add("selectedduration", (int)customSessions_[i].exercises[j].selectedDuration);
        serializedExercise.Add("pauseduration", (int)customSessions_[i].exercises[j].pauseDuration);

        // Hashtable.Add throws on a duplicate key, so each exercise may hold at most one step of
        // each kind.
        for (int k = 0; k < customSessions_[i].exercises[j].steps.Count; k++) {
          if (customSessions_[i].exercises[j].steps[k] is InhaleActivity)
            serializedExercise.Add("inhale", customSessions_[i].exercises[j].steps[k].ratio);

          if (customSessions_[i].exercises[j].steps[k] is InhaleRetainActivity)
            serializedExercise.Add("inhaleretain", customSessions_[i].exercises[j].steps[k].ratio);

          if (customSessions_[i].exercises[j].steps[k] is ExhaleActivity)
            serializedExercise.Add("exhale", customSessions_[i].exercises[j].steps[k].ratio);

          if (customSessions_[i].exercises[j].steps[k] is ExhaleRetainActivity)
            serializedExercise.Add("exhaleretain", customSessions_[i].exercises[j].steps[k].ratio);
        }

        serializedExercises.Add(serializedExercise);
      }

      serializedSession.Add("exercises", serializedExercises);

      serializedSessions.Add(serializedSession);

    }
    
    string jsonSessions = JsonMapper.ToJson(serializedSessions);
    UserOptionsManager.sharedManager.customSessions = jsonSessions;
  }

  // JsonMapper does not provide possibility to check if particular attribute is contained. So Exception is used.
  private JsonData helper_getAttribute(JsonData inp, String key) {
    JsonData retVal = null;
    try
    {
      retVal = inp[key];
    }
    catch (System.Exception)
    {
      // do nothing.
    }
    return retVal;
  }

  // added for new custom pattern feature.
  public void addExerciseToSession(WorkoutSession sess) {
    // Borrows the one exercise of a throwaway session with a 2 : 2 pattern. Nothing is saved here,
    // so the change reaches storage only when persistCustomSessions runs.
    WorkoutSession session = sessionWithHash(iTween.Hash(
      "name", string.Empty,
      "inhale", 2,
      "exhale", 2));
    sess.exercises.Add(session.exercises[0]);
  }
  

  private void initCustomSessions() {
    customSessions_ = new List<WorkoutSession>();
    
    string jsonSessions = UserOptionsManager.sharedManager.customSessions;
    // An empty string means no custom sessions were saved. Each saved session must have name,
    // scratch_name and exercises, which are read without the missing-key check used for the
    // optional keys.
    if (jsonSessions.Length > 0) {
      JsonData serializedSessions = JsonMapper.ToObject(jsonSessions);
      for (int i=0;i<serializedSessions.Count;i++) {
        WorkoutSession session = new WorkoutSession();
        
        session.name = (string)serializedSessions[i]["name"];
        session.scratchName = (string)serializedSessions[i]["scratch_name"];

        for (int j=0;j<serializedSessions[i]["exercises"].Count;j++) {
          WorkoutExercise exercise = new WorkoutExercise();
          exercise.name = "Pattern " + (j+1);           // it should not provide name of any live reference, because multiple steps may share same references.
          exercise.selectedDuration = 1f;               // default value
          exercise.pauseDuration = 0f;                  // default value

          if (helper_getAttribute(serializedSessions[i]["exercises"][j], "inhale") != null)
            exercise.steps.Add(new InhaleActivity("inhale", 1f, (int)serializedSessions[i]["exercises"][j]["inhale"]));

          if (helper_getAttribute(serializedSessions[i]["exercises"][j], "inhaleretain") != null) 
            exercise.steps.Add(new InhaleRetainActivity("inhale retain", 1f, (int)serializedSessions[i]["exercises"][j]["inhaleretain"]));

          if (helper_getAttribute(serializedSessions[i]["exercises"][j], "exhale") != null)
            exercise.steps.Add(new ExhaleActivity("exhale", 1f, (int)serializedSessions[i]["exercises"][j]["exhale"]));

          if (helper_getAttribute(serializedSessions[i]["exercises"][j], "exhaleretain") != null)
            exercise.steps.Add(new ExhaleRetainActivity("exhale retain", 1f, (int)serializedSessions[i]["exercises"][j]["exhaleretain"]));

          if (helper_getAttribute(serializedSessions[i]["exercises"][j], "selectedduration") != null)
            exercise.selectedDuration = (int)serializedSessions[i]["exercises"][j]["selectedduration"];

          if (helper_getAttribute(serializedSessions[i]["exercises"][j], "pauseduration") != null)
            exercise.pauseDuration = (int)serializedSessions[i]["exercises"][j]["pauseduration"];

          // Each ratio unit lasts 1.25 seconds here, so a ratio-3 exhale lasts 3.75 seconds.
          for (int k = 0; k < exercise.steps.Count; k++)
            exercise.steps[k].duration = exercise.steps[k].ratio * 1.25f;

          // Stays 1 until getLastPerformedSession derives repetitions from selectedDuration.
          exercise.repetitions = 1;

          session.exercises.Add(exercise);
        }
        
        customSessions_.Add(session);
      }
    }
  }

  /// <summary>
  /// The order inside each list is what workoutPattern_course indexes: beginner 0 is 1 : 2,
  /// beginner 1 is 1 : 1 : 2, and so on. Step durations stay at the raw ratio in seconds until
  /// getLastPerformedSession rescales them.
  /// </summary>
  private void initStockSessions() {
    stockBeginnerSessions_ = new List<WorkoutSession>();
    stockIntermediateSessions_ = new List<WorkoutSession>();
    stockAdvancedSessions_ = new List<WorkoutSession>();

    stockBeginnerSessions_.Add(sessionWithHash(iTween.Hash(
      "stock", true,
      "stock-id", (int)PrimaryExerciseType.BalanceBreath,
      "name", "1 : 2",
      "inhale", 1,
      "exhale", 2)));

    stockBeginnerSessions_.Add(sessionWithHash(iTween.Hash(
      "stock", true,
      "stock-id", (int)PrimaryExerciseType.Breath,
      "name", "1 : 1 : 2",
      "inhale", 1,
      "inhaleretain", 1,
      "exhale", 2)));

    stockIntermediateSessions_.Add(sessionWithHash(iTween.Hash(
      "stock", true,
      "stock-id", (int)PrimaryExerciseType.StarKapalabati,
      "name", "1 : 2 : 2",
      "inhale", 1,
      "inhaleretain", 2,
      "exhale", 2)));

    stockIntermediateSessions_.Add(sessionWithHash(iTween.Hash(
      "stock", true,
      "stock-id", (int)PrimaryExerciseType.QuickRelaxBreath,
      "name", "1 : 3 : 2",
      "inhale", 1,
      "inhaleretain", 3,
      "exhale", 2)));

    stockIntermediateSessions_.Add(sessionWithHash(iTween.Hash(
      "stock", true,
      "stock-id", (int)PrimaryExerciseType.CycleBreath,
      "name", "1 : 4 : 2",
      "inhale", 1,
      "inhaleretain", 4,
      "exhale", 2)));

    stockAdvancedSessions_.Add(sessionWithHash(iTween.Hash(
      "stock", true,
      "stock-id", (int)PrimaryExerciseType.Powerbreath,
      "name", "1 : 3 : 2 : 1",
      "inhale", 1,
      "inhaleretain", 3,
      "exhale", 2,
      "exhaleretain", 1)));

    stockAdvancedSessions_.Add(sessionWithHash(iTween.Hash(
      "stock", true,
      "stock-id", (int)PrimaryExerciseType.Sudarshan,
      "name", "1 : 4 : 2 : 1",
      "inhale", 1,
      "inhaleretain", 4,
      "exhale", 2,
      "exhaleretain", 1)));
  }

  /// <summary>
  /// All four accessors return the live lists, so changes made through them are seen by the library
  /// and by persistCustomSessions.
  /// </summary>
  public List<WorkoutSession> stockBeginnerSessions() {
    if (!initialized_)
      init();
    return stockBeginnerSessions_;
  }
  public List<WorkoutSession> stockIntermediateSessions() {
    if (!initialized_)
      init();
    return stockIntermediateSessions_;
  }
  public List<WorkoutSession> stockAdvancedSessions() {
    if (!initialized_)
      init();
    return stockAdvancedSessions_;
  }
  public List<WorkoutSession> customSessions() {
    if (!initialized_)
      init();
    return customSessions_;
  }

  public WorkoutSession stockSessionByName(String name) {
    return null;
  }
}
