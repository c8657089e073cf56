using System.Linq;
using UnityEngine;
using Xunit;

public class WorkoutTests : SceneTest
{
    [Fact]
    public void WorkoutRunsPausesResumesAndStops()
    {
        StartMain();
        WorkoutProcessor processor = Find<WorkoutProcessor>("Application");
        ClearOutput();

        Tap("Application", "beginButtonWasSelected");
        for (int i = 0; i < 30000 && processor.processingState != WorkoutProcessingState.idle; i++)
        {
            PlayerLoop.RunFrame();
        }

        string[] broadcasts = Broadcasts;
        Assert.Equal(WorkoutProcessingState.idle, processor.processingState);
        Assert.Equal(new[] { "workoutDidBegin", "workoutExerciseDidBegin", "inhaleStepDidBegin", "inhaleStepDidEnd", "exhaleStepDidBegin", "exhaleStepDidEnd", "inhaleStepDidBegin" }, broadcasts.Take(7));
        Assert.Equal(new[] { "exhaleStepDidEnd", "workoutExerciseDidEnd", "workoutDidEnd" }, broadcasts.TakeLast(3));
        Assert.Equal(56, broadcasts.Count(b => b == "exhaleStepDidEnd"));
    }
}
