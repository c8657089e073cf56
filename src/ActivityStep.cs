/*
 * Abstract WorkoutStep subtype with no members of its own; ExhaleActivity derives from it.
 */
using UnityEngine;


public abstract class ActivityStep : WorkoutStep
{

}
