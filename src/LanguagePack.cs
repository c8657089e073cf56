/*
 * Holds one language's display strings as inspector-set fields; other code reads the active pack
 * to label things, for example beginner, intermediate and advanced as course names and counts in a
 * session's title.
 */
using UnityEngine;

public class LanguagePack : MonoBehaviour {
  public string languageName;
  public string info_pranayama;
  public string info_breathing;
  public string info_exercise;
  public string info_music;
  public string info_animation;
  public string beginner;
  public string intermediate;
  public string advanced;
  public string addCustomSession;
  public string breathsPerMin;
  public string inhale;
  public string retain;
  public string exhale;
  public string sustain;
  public string create;
  public string newSessionName;
  public string paused;
  public string counts;
  public string reset;
  public string timeSpent;
  public string atLevel;
  public string style;
  public string foregroundVolume;
  public string backgroundVolume;
  public string chimeBetweenExercises;
  public string chimeAtEndOfWorkout;
  /// <summary>
  /// Shown as a second course name in lite mode.
  /// </summary>
  public string buyFullVersion;
  public string language;
}
