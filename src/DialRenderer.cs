/*
 * Draws an exercise as a pie on a square texture through PieIndicator. updateWithExcercise
 * rebuilds one piece per step, each ending at its cumulative share of the total duration. render
 * with a guid fills the arc between the last reported fraction and the new one. render without
 * arguments rebuilds the pieces, draws the borders and fills every piece.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class DialRenderer
{
	private static int TEXTURE_DIM = 1024;
	private static float TWO_PI = 2f * Mathf.PI;
	private static Color CLEAR_COLOR = new Color(1f, 1f, 1f, 0f);

	private Texture2D texture_;
	private PieIndicator pie_;
	private AppSkin skin_;
	private WorkoutExercise exercise_;
	private float exercisePercentComplete_;

	public DialRenderer()
	{
		exercisePercentComplete_ = 0f;
		texture_ = new Texture2D(TEXTURE_DIM, TEXTURE_DIM);
		pie_ = new PieIndicator(texture_, CLEAR_COLOR)
			.withBorders(true, 2)
				.initialize();
	}

	public DialRenderer(int textureDim, bool border, int borderThickness)
	{
		exercisePercentComplete_ = 0f;
		texture_ = new Texture2D(textureDim, textureDim);
		pie_ = new PieIndicator(texture_, CLEAR_COLOR)
			.withBorders(border, borderThickness)
				.initialize();
	}

	public Texture2D texture { get { return texture_; } set { texture_ = value; } }

	public AppSkin skin { get { return skin_; } set { skin_ = value; } }

	public WorkoutExercise exercise { get { return exercise_; } set { exercise_ = value; } }

	public void clearTexture()
	{
		clearTexture(CLEAR_COLOR);
	}

	/// <summary>
	/// Swaps in the given clear color only for this call, so the pie's own clear color is unchanged
	/// afterwards.
	/// </summary>
	public void clearTexture(Color clearColor)
	{
		Color c = pie_.clearColor;
		pie_.clearColor = clearColor;
		pie_.clearTexture();
		pie_.clearColor = c;
	}

	public void drawBorders()
	{
		pie_.drawBorders();
	}

	public IEnumerator render(System.Guid guid, float percentage, Color color)
	{
		Piece piece = pie_.findPieceByGuid(guid);

		if (piece != null && piece.percentageOfPie < percentage)
		{
			pie_.fillArcByLine(piece, -(exercisePercentComplete_ * TWO_PI), -(percentage * TWO_PI));
		}

		// Recorded even when nothing was filled, so the next arc starts from this fraction.
		exercisePercentComplete_ = percentage;

		yield return 0;
	}

	public void updateWithExcercise(WorkoutExercise exercise)
	{
		if (exercise != null)
		{
			exercisePercentComplete_ = 0f;

			exercise_ = exercise;

			float total = exercise_.duration();

			float accum = 0f;

			pie_.clearPieces();

			foreach (WorkoutStep step in exercise_.steps)
			{
				accum += step.duration;

				// Each piece gets its negated cumulative fraction: steps of 4, 2 and 2 give -0.5,
				// -0.75 and -1.
				float perc = 1f / total;

				pie_.addPiece(step.guid, step.name, Helper.colorForActivity(skin_, step), -(accum * perc));
			}
		}
	}

	public void render()
	{
		updateWithExcercise(exercise_);

		pie_.drawBorders();

		pie_.fillByLine();
	}

}
