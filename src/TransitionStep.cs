/*
 * Abstract WorkoutStep subclass that adds only a protected parameterless constructor.
 */
using UnityEngine;

public abstract class TransitionStep: WorkoutStep {
	protected TransitionStep() {}
}
