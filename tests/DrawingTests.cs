/*
 * Checks the pixels drawn by the dial, bar and pie renderers and the point-in-shape helpers behind
 * them. The constructor starts the main scene so the app's active skin can supply the colours
 * compared. It then builds a one-exercise pattern with inhale 1 and exhale 3, so inhale takes a
 * quarter of each drawing. The dial and bar tests first draw the whole pattern, then clear it and
 * draw progress for one step, checking which pixels took the step colour and which kept the clear
 * colour.
 */
using System;
using UnityEngine;
using Xunit;

public class DrawingTests : SceneTest
{
    private readonly AppSkin skin_;
    private readonly WorkoutExercise exercise_;

    public DrawingTests()
    {
        StartMain();
        skin_ = app.activeSkin;
        // The session from sessionWithHash is needed only for its first exercise; its steps[0] is
        // the inhale and steps[1] the exhale, as the progress calls below rely on.
        exercise_ = WorkoutSessionLibrary.sharedManager.sessionWithHash(iTween.Hash("name", "", "inhale", 1, "exhale", 3)).exercises[0];
    }

    [Fact]
    public void DialColoursEachStepWithBordersAndFillsProgressToTheStepsEnd()
    {
        DialRenderer dial = new DialRenderer(128, true, 2) { skin = skin_, exercise = exercise_ };

        dial.render();
        Assert.Equal(skin_.dialInhaleColor, At(dial.texture, -0.125f));
        Assert.Equal(skin_.dialExhaleColor, At(dial.texture, -0.6f));
        // Both white pixels lie on step boundaries. (100, 64) is on the line at fraction 0, where
        // inhale starts, and (64, 40) is on the line at -0.25, where inhale ends and exhale
        // starts.
        Assert.Equal(Color.white, dial.texture.GetPixel(100, 64));
        Assert.Equal(Color.white, dial.texture.GetPixel(64, 40));

        dial.clearTexture();
        // After clearing, the former border pixel gives the clear colour used as the reference
        // below.
        Color clear = dial.texture.GetPixel(64, 40);
        app.StartCoroutine(dial.render(exercise_.steps[0].guid, 0.1f, Color.white));
        Assert.Equal(skin_.dialInhaleColor, At(dial.texture, -0.05f));
        Assert.Equal(clear, At(dial.texture, -0.2f));
        app.StartCoroutine(dial.render(exercise_.steps[0].guid, 0.5f, Color.white));
        Assert.Equal(skin_.dialInhaleColor, At(dial.texture, -0.2f));
        // At 0.5 the fill reaches -0.2, but -0.375 lies past the inhale share's end at -0.25, and
        // the test expects it to stay clear.
        Assert.Equal(clear, At(dial.texture, -0.375f));
    }

    [Fact]
    public void BarDrawsEachStepToItsFractionAndAddsProgressWhereItStopped()
    {
        BarRenderer bar = new BarRenderer(64, 2) { skin = skin_, exercise = exercise_ };

        bar.render();
        // On a 64-pixel bar, inhale's quarter covers columns 0 to 15, so column 8 is inhale and
        // column 40 is exhale.
        Assert.Equal(skin_.dialInhaleColor, bar.texture.GetPixel(8, 2));
        Assert.Equal(skin_.dialExhaleColor, bar.texture.GetPixel(40, 2));

        bar.updateWithExcercise(exercise_);
        bar.render(exercise_.steps[0].guid, -0.25f, Color.white);
        bar.render(exercise_.steps[1].guid, -0.5f, Color.white);
        Assert.Equal(skin_.dialInhaleColor, bar.texture.GetPixel(8, 2));
        Assert.Equal(skin_.dialExhaleColor, bar.texture.GetPixel(24, 2));
        // With -0.5 on the exhale step, which spans columns 16 to 63, column 24 is expected
        // coloured and column 40 is expected clear.
        Assert.Equal(bar.clearColor, bar.texture.GetPixel(40, 2));
    }

    [Fact]
    public void PieRadiusLeavesAMarginOnlyOnKnownTextureSizes()
    {
        Texture2D known = new Texture2D(128, 128);
        new PieIndicator(known, Color.clear).withBorders(true, 2).initialize().drawBorders();
        Assert.Equal(Color.white, known.GetPixel(125, 64));
        // On a 128 texture the border stops at column 125 and leaves column 126 untouched; on 130
        // it reaches the last column, 129.
        Assert.Equal(Color.clear, known.GetPixel(126, 64));

        Texture2D other = new Texture2D(130, 130);
        new PieIndicator(other, Color.clear).withBorders(true, 2).initialize().drawBorders();
        Assert.Equal(Color.white, other.GetPixel(129, 65));
    }

    [Fact]
    public void PointInPolygonAndInTriangleTellInsideFromOutside()
    {
        float[] xs = { 10f, 10f, 90f };
        float[] ys = { 10f, 90f, 80f };
        Assert.True(Barycentric.pointInPolygon(3, xs, ys, 30f, 50f));
        Assert.False(Barycentric.pointInPolygon(3, xs, ys, 80f, 20f));
        Assert.False(Barycentric.pointInPolygon(3, xs, ys, 5f, 50f));

        // (50, 44) lies just below the edge from (10, 10) to (90, 80).
        BarycentricUVW uvw = new BarycentricUVW();
        Assert.True(Barycentric.isPointInTriangle(10f, 10f, 10f, 90f, 90f, 80f, 30f, 50f, uvw));
        Assert.False(Barycentric.isPointInTriangle(10f, 10f, 10f, 90f, 90f, 80f, 50f, 44f, uvw));
    }

    /// <summary>The pixel halfway out from the dial's centre at that fraction of the circle.</summary>
    private static Color At(Texture2D texture, float fraction)
    {
        // For example, fraction -0.125 gives angle -π/4 and pixel (85, 43).
        double angle = 2 * Math.PI * fraction;
        return texture.GetPixel((int)Math.Round(64 + 30 * Math.Cos(angle)), (int)Math.Round(64 + 30 * Math.Sin(angle)));
    }
}
