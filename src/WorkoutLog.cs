/*
 * Keeps a running total of workout time in a JSON object stored in PlayerPrefs under "log", with
 * keys of the form "<code>-<counts>". logWorkout adds a finished workout's duration through a
 * read-modify-write of the whole object, getLogData parses it back, and resetLog empties it. A
 * separate coroutine fetches a log from the server and passes the parsed result, or null on error,
 * to a named method.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
 
public class WorkoutLog : MonoBehaviour {

	private static string defaultValues_ = "{ }";

	private JsonData webResult_;
	
	public static void resetLog() {
		PlayerPrefs.SetString("log", defaultValues_);
	}

	/// <summary>
	/// Must run as a coroutine. It needs a GameObject named Application with an
	/// ApplicationController that supplies the user name and code, and it calls function on del
	/// once the request completes.
	/// </summary>
	public static IEnumerator getLogDataFromServer(GameObject del, string function) {
		ApplicationController app = (ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController");

		string prefix = "https://www.breathlog.example";

		string url = prefix + "/images/stories/breathlog/registered/pranayama/pranayama_get_traditional_log.php?user=" + WWW.EscapeURL(app.webUser_userName) + "&usercode=" + app.webUser_userCode;
		WWW svc = new WWW (url);
		
		yield return svc;
		
		if (svc.error == null) {
			del.SendMessage(function, JsonMapper.ToObject(svc.text));
		} else {
			del.SendMessage(function, null);
		}
	}
	
	public static JsonData getLogData() {
		string logData = PlayerPrefs.GetString("log", defaultValues_);
		return JsonMapper.ToObject(logData);
	}

	/// <summary>
	/// Any exception from the lookup or the int cast, such as a missing key, gives 0, so a key's
	/// first entry starts from zero.
	/// </summary>
	private static int getDurationForExerciseAndCount(JsonData log, int ex, int count) {
		int previousDuration = 0;
		try {
			previousDuration = (int)log[ex.ToString() + "-" + count.ToString()];
		} catch (System.Exception) {
			previousDuration = 0;
		}
		return previousDuration;
	}

	/// <summary>
	/// Only stock sessions are logged, and each recognised stockId has a fixed key prefix; any
	/// other id writes the log back unchanged. Example: prefix 1, counts 4, a stored 120 and a
	/// duration of 60 give "1-4": 180.
	/// </summary>
	private static void writeWorkoutToLocalLog(Workout workout, int duration) {
		if (workout.session.isStock) {
			int id = workout.session.stockId;
			JsonData log = getLogData();
			string count = workout.session.counts.ToString();

			if (id == (int)PrimaryExerciseType.BalanceBreath) {
				log["1-" + count] = getDurationForExerciseAndCount(log, 1, workout.session.counts) + duration;
			} else if (id == (int)PrimaryExerciseType.Breath) {
				log["2-" + count] = getDurationForExerciseAndCount(log, 2, workout.session.counts) + duration;
			} else if (id == (int)PrimaryExerciseType.StarKapalabati) {
				log["10-" + count] = getDurationForExerciseAndCount(log, 10, workout.session.counts) + duration;
			} else if (id == (int)PrimaryExerciseType.QuickRelaxBreath) {
				log["11-" + count] = getDurationForExerciseAndCount(log, 11, workout.session.counts) + duration;
			} else if (id == (int)PrimaryExerciseType.CycleBreath) {
				log["12-" + count] = getDurationForExerciseAndCount(log, 12, workout.session.counts) + duration;
			} else if (id == (int)PrimaryExerciseType.Powerbreath) {
				log["20-" + count] = getDurationForExerciseAndCount(log, 20, workout.session.counts) + duration;
			} else if (id == (int)PrimaryExerciseType.Sudarshan) {
				log["21-" + count] = getDurationForExerciseAndCount(log, 21, workout.session.counts) + duration;
			}

			// write the scores back to the player prefs needs AN ACTUAL string for playerprefs
			string logJson = JsonMapper.ToJson(log);
			PlayerPrefs.SetString("log", logJson);
		}
		
	}

	public static void logWorkout(Workout workout, int duration) {
		writeWorkoutToLocalLog(workout, duration);
	}
}
