/// <summary>
/// The stock pattern ids of WorkoutSessionLibrary; the log keys start with them.
/// </summary>
public enum PrimaryExerciseType {
  BalanceBreath = 1,
  Breath = 2,
  StarKapalabati = 10,
  QuickRelaxBreath = 11,
  CycleBreath = 12,
  Powerbreath = 20,
  Sudarshan = 21
}
