/*
 * Runs the workout model and its processor through the main scene: the default beginner session,
 * begin, pause, resume and stop, saved course options, custom patterns kept in prefs, and the step
 * order built from a pattern hash. Assertions read broadcast names through Broadcasts, which drops
 * progress ticks and repetition changes, so the expected sequences list only step, exercise and
 * workout events. Each test starts from empty prefs, so the first StartMain sees first-run
 * behaviour and default options.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorkoutTests : SceneTest
{
    [Fact]
    public void AppStartBuildsTheBeginnerWorkoutAndWarnsOnTheFirstRunOnly()
    {
        StartMain();

        WorkoutSession session = app.activeWorkout.session;
        Assert.Equal("Beginner - 1 : 2 (2 counts)", session.scratchName);
        Assert.Equal(new[] { 2.5f, 5f }, session.exercises[0].steps.Select(s => s.duration));
        Assert.Equal(56, session.exercises[0].repetitions);
        // The warning appears because prefs start empty. first_time_run is then saved as 0, and
        // the default of 1 makes a missing key fail.
        Assert.Contains("WarningPopup: shown", Lines);
        Assert.Equal(0, PlayerPrefs.GetInt("first_time_run", 1));
        Assert.Contains("appIsReady", Broadcasts);

        ClearOutput();
        // The second start in the same prefs must skip the warning but still report that the app
        // is ready.
        StartMain();
        Assert.DoesNotContain("WarningPopup: shown", Lines);
        Assert.Contains("appIsReady", Broadcasts);
    }

    [Fact]
    public void WorkoutRunsPausesResumesAndStops()
    {
        StartMain();
        WorkoutProcessor processor = Find<WorkoutProcessor>("Application");
        ClearOutput();

        Tap("Application", "beginButtonWasSelected");
        // The 30000-frame cap keeps a workout that never stops from hanging the test.
        for (int i = 0; i < 30000 && processor.processingState != WorkoutProcessingState.idle; i++)
        {
            PlayerLoop.RunFrame();
        }

        string[] broadcasts = Broadcasts;
        Assert.Equal(WorkoutProcessingState.idle, processor.processingState);
        Assert.Equal(new[] { "workoutDidBegin", "workoutExerciseDidBegin", "inhaleStepDidBegin", "inhaleStepDidEnd", "exhaleStepDidBegin", "exhaleStepDidEnd", "inhaleStepDidBegin" }, broadcasts.Take(7));
        Assert.Equal(new[] { "exhaleStepDidEnd", "workoutExerciseDidEnd", "workoutDidEnd" }, broadcasts.TakeLast(3));
        // The 56 exhale ends match the 56 repetitions asserted for the beginner session.
        Assert.Equal(56, broadcasts.Count(b => b == "exhaleStepDidEnd"));

        Tap("Application", "beginButtonWasSelected");
        Frames(200);
        ClearOutput();
        Tap("Application", "pauseButtonWasSelected");
        Tap("Application", "resumeButtonWasSelected");
        // Resuming reports the exercise and its first step beginning again.
        Assert.Equal(new[] { "workoutDidPause", "workoutDidResume", "workoutExerciseDidBegin", "inhaleStepDidBegin" }, Broadcasts);

        ClearOutput();
        Tap("Application", "stopButtonWasSelected");
        // A stop reports workoutDidStop and then workoutDidEnd, and leaves the processor idle.
        Assert.Equal(new[] { "workoutDidStop", "workoutDidEnd" }, Broadcasts);
        Assert.Equal(WorkoutProcessingState.idle, processor.processingState);

        // Paused, or stopped and begun again, in the half-second gap after a step: the first step
        // begins once, and the gap is not reported as a pause between exercises.
        Tap("Application", "beginButtonWasSelected");
        RunToTheGapAfterInhale();
        Tap("Application", "pauseButtonWasSelected");
        Frames(50);
        Tap("Application", "resumeButtonWasSelected");
        Frames(50);
        Assert.Equal(new[] { "inhaleStepDidEnd", "workoutDidPause", "workoutDidResume", "workoutExerciseDidBegin", "inhaleStepDidBegin" }, Broadcasts);
        Assert.DoesNotContain(Lines, l => l.Contains("pauseBetweenExerciseDidProgress"));
        RunToTheGapAfterInhale();
        Tap("Application", "stopButtonWasSelected");
        Tap("Application", "beginButtonWasSelected");
        Frames(50);
        // Beginning again after a stop starts a new workout with exactly one first inhale step.
        Assert.Equal(new[] { "inhaleStepDidEnd", "workoutDidStop", "workoutDidEnd", "workoutDidBegin", "workoutExerciseDidBegin", "inhaleStepDidBegin" }, Broadcasts);
        Assert.DoesNotContain(Lines, l => l.Contains("pauseBetweenExerciseDidProgress"));
    }

    /// <summary>
    /// Clears output and runs frames until inhaleStepDidEnd is broadcast, capped at 500 frames.
    /// This leaves the processor in the gap just after the first inhale.
    /// </summary>
    private void RunToTheGapAfterInhale()
    {
        ClearOutput();
        for (int i = 0; i < 500 && !Broadcasts.Contains("inhaleStepDidEnd"); i++)
        {
            PlayerLoop.RunFrame();
        }
    }

    [Fact]
    public void CourseOptionsAreSavedAndTheNextWorkoutFollowsThemWithinLite()
    {
        StartMain();
        Tap("Application", "workoutLevelDidChange", "1");
        Tap("Application", "workoutPattern_CourseDidChange", "1");
        Tap("Application", "workoutTiming_CourseDidChange", "2");
        Tap("Application", "workoutDuration_CourseDidChange", "3");
        UserOptionsManager options = UserOptionsManager.sharedManager;
        // Each choice is saved to the shared options as soon as its message is handled.
        Assert.Equal(new[] { 1, 1, 2, 3 }, new[] { options.workoutLevel, options.workoutPattern_course, options.workoutTiming_course, options.workoutDuration_course });

        StartMain();
        WorkoutSession session = app.activeSession;
        Assert.Equal("Beginner - 1 : 1 : 2 (4 counts)", session.scratchName);
        Assert.Equal(new[] { 5f, 5f, 10f }, session.exercises[0].steps.Select(s => s.duration));
        Assert.Equal(21, session.exercises[0].repetitions);
        // After the restart, pattern and timing shape the session, while level and duration read
        // back as 0.
        Assert.Equal(0, options.workoutLevel);
        Assert.Equal(0, options.workoutDuration_course);

        Tap("Application", "beginButtonWasSelected");
        WorkoutSession other = WorkoutSessionLibrary.sharedManager.stockBeginnerSessions()[0];
        ClearOutput();
        app.StartCoroutine(app.activateSession(other));
        // Asserted with no frame run: activating another session during a workout stops and ends
        // it before workoutDidChange.
        Assert.Equal(new[] { "workoutDidStop", "workoutDidEnd", "workoutDidChange" }, Broadcasts);
        Assert.Same(other, app.activeSession);
    }

    [Fact]
    public void CustomPatternsAreSavedReadBackRoundedUpAndDeleted()
    {
        StartMain();
        WorkoutSessionLibrary library = new WorkoutSessionLibrary();
        // Custom sessions are loaded before any are created, so the new ones join the existing
        // list.
        library.customSessions();
        WorkoutSession mine = library.createNewSession("mine");
        library.addExerciseToSession(mine);
        library.persistCustomSessions();
        library.createNewSession("other");

        WorkoutSessionLibrary reread = new WorkoutSessionLibrary();
        List<WorkoutSession> saved = reread.customSessions();
        // Both names read back, though persistCustomSessions ran before "other" was created.
        Assert.Equal(new[] { "mine", "other" }, saved.Select(s => s.name));
        // The four ratios are the steps of both exercises in "mine", flattened in order.
        Assert.Equal(new[] { 2, 3, 2, 2 }, saved[0].exercises.SelectMany(e => e.steps).Select(s => s.ratio));

        // 2 : 3 lasts 6.25 s, so a minute takes 9.6 repetitions; 2 : 2 lasts 5 s, exactly 12.
        UserOptionsManager.sharedManager.workoutLevel = 3;
        WorkoutSession custom = reread.getLastPerformedSession();
        // The 9.6 repetitions round up to 10, and the exact 12 stays 12.
        Assert.Equal(new[] { 10, 12 }, custom.exercises.Select(e => e.repetitions));

        reread.deleteCustomSessionAtIndex(0);
        // A fresh library reads only "other", so the deletion was saved.
        Assert.Equal(new[] { "other" }, new WorkoutSessionLibrary().customSessions().Select(s => s.name));

        // A custom pattern that is gone falls back to the course guide.
        UserOptionsManager.sharedManager.workoutPattern_course = 1;
        Assert.Equal("1 : 2", reread.getLastPerformedSession().name);
        // The fallback also sets the saved level back to 0.
        Assert.Equal(0, UserOptionsManager.sharedManager.workoutLevel);
    }

    [Fact]
    public void StepsFollowTheBreathOrderAndWorkoutDurationCountsRepetitions()
    {
        // The keys are given in reverse breath order, yet the steps come out as inhale, inhale
        // retain, exhale and exhale retain.
        WorkoutSession session = WorkoutSessionLibrary.sharedManager.sessionWithHash(iTween.Hash(
            "name", "any", "exhaleretain", 2, "exhale", 8, "inhaleretain", 4, "inhale", 4));
        WorkoutExercise exercise = session.exercises[0];
        Assert.IsType<InhaleActivity>(exercise.steps[0]);
        Assert.IsType<InhaleRetainActivity>(exercise.steps[1]);
        Assert.IsType<ExhaleActivity>(exercise.steps[2]);
        Assert.IsType<ExhaleRetainActivity>(exercise.steps[3]);

        exercise.repetitions = 5;
        session.exercises.Add(WorkoutSessionLibrary.sharedManager.sessionWithHash(iTween.Hash("name", "", "inhale", 3)).exercises[0]);
        // The duration counts five repetitions of the first exercise plus the added exercise, so
        // setting repetitions first changes the expected 93.
        Assert.Equal(93f, WorkoutManager.sharedManager.createWorkout(session, new WorkoutOptions()).duration());
    }

    [Fact]
    public void SavedPatternMissingKeysStillLoads()
    {
        // The saved pattern has only a name, a scratch name and one exhale value, with no other
        // step or timing keys.
        UserOptionsManager.sharedManager.customSessions = "[{\"name\":\"old\",\"scratch_name\":\"old\",\"exercises\":[{\"name\":\"\",\"exhale\":2}]}]";

        WorkoutExercise exercise = new WorkoutSessionLibrary().customSessions()[0].exercises[0];

        Assert.IsType<ExhaleActivity>(Assert.Single(exercise.steps));
        Assert.Equal(2.5f, exercise.steps[0].duration);
        Assert.Equal(1f, exercise.selectedDuration);
        // The missing keys load as a single 2.5-second exhale step, a selected duration of 1 and
        // no pause.
        Assert.Equal(0f, exercise.pauseDuration);
    }
}
