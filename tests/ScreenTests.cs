/*
 * Drives the main scene's screens by sending the messages their buttons send and then running
 * frames. Each test then reads back component state, saved prefs and the traced console lines that
 * SceneTest collects. The tests cover splash timing, menu panel switching, the music and language
 * settings, and the log badges, filled both from local totals and from an HTTP reply. The last
 * tests cover info text wrapping and the community label. The server test starts a local
 * HttpListener on a free port and points WWW_HOST at it, so the log's request reaches this
 * listener; the variable is cleared in finally so that later tests are not redirected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class ScreenTests : SceneTest
{
    [Fact]
    public void SplashRecordsTheDateLoadsTheMainSceneAndOpensTheFreeVersionsAddress()
    {
        Application.LoadLevel(0);
        Tap("Splash", "didSelectSplash");
        Assert.Contains("OpenURL http://Ez.com/we8d", Lines);

        // Tap already ran one frame, so the level switch is expected after the 41st frame and by
        // the 56th.
        Frames(40);
        Assert.Equal(0, Application.loadedLevel);
        Frames(15);
        Assert.Equal(1, Application.loadedLevel);
        // The null default makes a missing key fail this comparison instead of matching.
        Assert.Equal(DateTime.UtcNow.ToShortDateString(), PlayerPrefs.GetString("last_run_date", null));
    }

    [Fact]
    public void MenuTellsTheOldPanelHidesItShowsTheNewOneAndMovesTheIndicator()
    {
        StartMain();
        // Clearing here leaves only the output produced by the tap in Lines.
        ClearOutput();

        Tap("Menu", "didSelectLog");

        // Skip(1) passes over the first traced line of the tap; the next four give the order: the
        // old panel is told, hidden, the new one shown, then told.
        Assert.Equal(new[] { "message CoursesPanel <- panelDidBecomeInactive UIPanel", "CoursesPanel: hidden", "LogPanel: shown", "message LogPanel <- panelDidBecomeActive UIPanel" }, Lines.Skip(1).Take(4));
        MenuSelectorController menu = Find<MenuSelectorController>("Menu");
        // The selIndicator child under each menu button marks the selected page.
        Assert.True(menu.logButton.transform.FindChild("selIndicator").gameObject.active);
        Assert.False(menu.coursesButton.transform.FindChild("selIndicator").gameObject.active);
        Assert.False(menu.coursesPanel.gameObject.active);

        // A page with no panel hides the old one and shows none; the next page shows as before.
        Tap("Menu", "didSelectSessions");
        Assert.False(menu.logPanel.gameObject.active);
        Tap("Menu", "didSelectLog");
        Assert.True(menu.logPanel.gameObject.active);
    }

    [Fact]
    public void SettingsStepAndWrapSaveTheChoiceAndRelabelTheScreen()
    {
        StartMain();
        Tap("Menu", "didSelectMusic");
        MusicViewController music = Find<MusicViewController>("MusicPanel");

        // Left of english wraps to the last choice, which has no pack: the app keeps english.
        Tap("MusicPanel", "languageDidSelectLeftButton");
        Assert.Equal("italiano", music.languageValue.Text);
        Assert.Equal("english", app.activeLanguage.languageName);
        Assert.Equal("english", UserOptionsManager.sharedManager.language);
        // From italiano, the first right step wraps back to english and the second reaches
        // deutsch, whose labels are checked next.
        Tap("MusicPanel", "languageDidSelectRightButton");
        Tap("MusicPanel", "languageDidSelectRightButton");
        Assert.Equal("deutsch", UserOptionsManager.sharedManager.language);
        Assert.Equal("Sprache", music.languageText.Text);
        Assert.Equal("Musikstil", music.styleText.Text);

        Tap("MusicPanel", "musicDidSelectRightButton");
        Assert.Equal("Tranquility", music.musicLabel.Text);
        Assert.Equal("Tranquility", UserOptionsManager.sharedManager.musicStyle);
        Tap("MusicPanel", "musicDidSelectRightButton");
        // Right and then left returns to the same style, so the saved choice is again Tranquility.
        Tap("MusicPanel", "musicDidSelectLeftButton");
        Assert.Equal("Tranquility", UserOptionsManager.sharedManager.musicStyle);

        music.foregroundVol.Value = 0.25f;
        GameObject.Find("MusicPanel").SendMessage("didChangeForegroundVolume");
        // Fresh prefs give a volume of 1, and the new slider value is saved only once a frame has
        // run.
        Assert.Equal(1f, UserOptionsManager.sharedManager.foregroundVolume);
        PlayerLoop.RunFrame();
        Assert.Equal(0.25f, UserOptionsManager.sharedManager.foregroundVolume);

        music.chimeAtEnd.SetToggleState("Unchecked");
        Tap("MusicPanel", "chimeAtEndDidChange");
        // Only the end chime was unchecked, so its saved flag is 0 and the between-exercise flag
        // stays 1.
        Tap("MusicPanel", "chimeBetweenDidChange");
        Assert.Equal(0, UserOptionsManager.sharedManager.chimeAtEndOfWorkout);
        Assert.Equal(1, UserOptionsManager.sharedManager.chimeBetweenExercise);

        // A style that no pack has is not taken; a saved style or language that has none still starts.
        Tap("Application", "musicStyleDidChange", "Harmony");
        Assert.Equal("Tranquility", UserOptionsManager.sharedManager.musicStyle);
        UserOptionsManager.sharedManager.musicStyle = "Harmony";
        UserOptionsManager.sharedManager.language = "espanol";
        // The values are written straight to the options and the scene is started again, so the
        // saved choices are read at startup.
        StartMain();
        Tap("Menu", "didSelectMusic");
        Assert.Equal("english", app.activeLanguage.languageName);
        Assert.Equal("Serenity", Find<MusicViewController>("MusicPanel").musicLabel.Text);
    }

    [Fact]
    public void LogAddsUpStockWorkoutsAndShowsTheirBadges()
    {
        StartMain();
        // Choosing pattern 1 and timing 1 and then restarting rebuilds the active workout, which
        // the log files under key "2-3".
        Tap("Application", "workoutPattern_CourseDidChange", "1");
        Tap("Application", "workoutTiming_CourseDidChange", "1");
        StartMain();
        WorkoutLog.logWorkout(app.activeWorkout, 1000);
        Assert.Equal(1000, (int)WorkoutLog.getLogData()["2-3"]);

        WorkoutLog.logWorkout(Logged(true, 1, 2), 1000);
        WorkoutLog.logWorkout(Logged(true, 1, 2), 800);
        WorkoutLog.logWorkout(Logged(false, 1, 2), 500);
        WorkoutLog.logWorkout(Logged(true, 11, 2), 1801);
        WorkoutLog.logWorkout(Logged(true, 10, 4), 10800);
        WorkoutLog.logWorkout(Logged(true, 20, 2), 28800);
        WorkoutLog.logWorkout(Logged(true, 21, 4), 28801);
        // The two stock entries with id 1 and 2 counts add up to 1800, and the 500 from the
        // non-stock workout is not added.
        Assert.Equal(1800, (int)WorkoutLog.getLogData()["1-2"]);

        Tap("Menu", "didSelectLog");
        LogViewController log = Find<LogViewController>("LogPanel");
        // This maps each badge index expected to be visible to its material index. The levels rise
        // with the logged totals: 1000 and 1800 give material 0, 1801 gives 1, 10800 gives 2,
        // 28800 gives 3 and 28801 gives 4.
        Dictionary<int, int> levels = new Dictionary<int, int> { [0] = 0, [6] = 0, [15] = 1, [12] = 2, [25] = 3, [32] = 4 };
        foreach (int i in Grid)
        {
            Assert.Equal(levels.ContainsKey(i), log.lotuses[i].renderer.enabled);
            if (levels.ContainsKey(i))
            {
                Assert.Same(log.materials[levels[i]], log.lotuses[i].renderer.material);
            }
        }

        Tap("LogPanel", "didSelectReset");
        // After a reset, every place in Grid is hidden, not only those filled above.
        Assert.All(Grid, i => Assert.False(log.lotuses[i].renderer.enabled));
    }

    [Fact]
    public void ServerLogIsFetchedThroughTheSettingAndShown()
    {
        int port;
        // The probe binds port 0 to get a free port and frees it again, so the HttpListener can
        // take it.
        using (TcpListener probe = new TcpListener(IPAddress.Loopback, 0))
        {
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
        }
        using HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        string asked = null;
        // The listener answers exactly two requests: first a JSON body with two exercises, then an
        // empty 500 reply.
        Task serving = Task.Run(async () =>
        {
            HttpListenerContext context = await server.GetContextAsync();
            asked = context.Request.Url.PathAndQuery;
            byte[] body = Encoding.UTF8.GetBytes("{\"exercises\":[{\"pattern\":\"2\",\"count\":\"3\",\"duration\":\"15\"},{\"pattern\":\"11\",\"count\":\"2\",\"duration\":\"40\"}]}");
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
            context = await server.GetContextAsync();
            context.Response.StatusCode = 500;
            context.Response.Close();
        });
        // The WWW stub keeps the path and query and swaps the scheme and host for this value.
        Environment.SetEnvironmentVariable("WWW_HOST", "http://127.0.0.1:" + port);
        try
        {
            StartMain();
            app.webUser_userName = "anna";
            app.webUser_userCode = "42";
            Tap("Menu", "didSelectLog");
            LogViewController log = Find<LogViewController>("LogPanel");

            log.StartCoroutine(WorkoutLog.getLogDataFromServer(log.gameObject, "webLogRequestDidComplete"));
            // The reply comes on another thread, so frames run until the first badge appears.
            RunUntil(() => log.lotuses[6].renderer.enabled);
            // The user name and code set above must appear as query parameters.
            Assert.EndsWith("?user=anna&usercode=42", asked);
            Assert.Same(log.materials[0], log.lotuses[6].renderer.material);
            Assert.Same(log.materials[1], log.lotuses[15].renderer.material);
            // Only the two exercises in the reply are shown: pattern 2 with count 3 at place 6,
            // and pattern 11 with count 2 at place 15.
            Assert.Equal(2, Grid.Count(i => log.lotuses[i].renderer.enabled));

            // A failed request hands on null, and the screen keeps what it shows.
            log.StartCoroutine(WorkoutLog.getLogDataFromServer(log.gameObject, "webLogRequestDidComplete"));
            // This waits until the listener is done and the completion message has been traced
            // twice.
            RunUntil(() => serving.IsCompleted && Lines.Count(l => l.Contains("<- webLogRequestDidComplete")) == 2);
            Assert.Equal(2, Grid.Count(i => log.lotuses[i].renderer.enabled));
        }
        finally
        {
            Environment.SetEnvironmentVariable("WWW_HOST", null);
        }
    }

    [Fact]
    public void InfoWrapsTheTextsOnceALanguageAndShowsOneTopic()
    {
        StartMain();
        ClearOutput();
        Tap("Menu", "didSelectInfo");
        // Six frames give the text scroller time to print its wrapped lines.
        Frames(6);

        InfoViewController info = Find<InfoViewController>("InfoPanel");
        Assert.Equal("v: 2.05", info.versionInfo.Text);
        string[] wrapped = Lines.Where(l => l.StartsWith("TextScroller: ")).Select(l => l.Substring(14)).ToArray();
        Assert.All(wrapped, l => Assert.InRange(l.Length, 1, 49));
        Assert.Equal(new[] {
            " Breathe in through the nose and let the belly",
            "rise before the chest. Breathe out slowly and",
            "completely.",
            " Never force a hold, and stop if you feel dizzy." }, wrapped.Skip(5).Take(4));

        ClearOutput();
        Tap("Menu", "didSelectLog");
        Tap("Menu", "didSelectInfo");
        Frames(6);
        // Reopening the info page in the same language prints no wrapped lines, so wrapping is
        // done once per language.
        Assert.DoesNotContain(Lines, l => l.StartsWith("TextScroller: "));
        Tap("Application", "languageDidChange", "deutsch");
        Tap("Menu", "didSelectLog");
        Tap("Menu", "didSelectInfo");
        Frames(6);
        // After the language changes, reopening the page wraps the German text.
        Assert.Contains(Lines, l => l.StartsWith("TextScroller:  Atme durch die Nase"));

        // A topic with no panel hides the shown one and marks none.
        Tap("InfoPanel", "didSelectCustom");
        Assert.False(info.videoPanel.gameObject.active);
        Assert.Equal("Normal", info.videoSelector.StateName);

        Tap("InfoPanel", "didSelectBreathing");
        Assert.True(info.breathingPanel.gameObject.active);
        Assert.False(info.videoPanel.gameObject.active);
        Assert.False(info.pranayamaPanel.gameObject.active);
        Assert.Equal("Active", info.breathingSelector.StateName);
        // Selecting a topic shows only its panel and sets only its selector to Active.
        Assert.Equal("Normal", info.videoSelector.StateName);
    }

    [Fact]
    public void CommunityLabelReadsCommunity()
    {
        StartMain();
        Tap("Menu", "didSelectCommunity");
        Assert.Equal("community", Find<CommunityViewController>("CommunityPanel").communityLabel.Text);
    }

    /// <summary>The badges' places: a row of five for each pattern, the first three for counts 2, 3 and 4.</summary>
    private static readonly int[] Grid = Enumerable.Range(0, 7).SelectMany(r => new[] { r * 5, r * 5 + 1, r * 5 + 2 }).ToArray();

    /// <summary>
    /// The Workout carries only the session's stock flag, stock id and counts, with no exercises.
    /// </summary>
    private static Workout Logged(bool stock, int id, int counts)
    {
        return new Workout { session = new WorkoutSession { isStock = stock, stockId = id, counts = counts } };
    }

    /// <summary>
    /// This polls for at most 1000 frames, with a 5 ms sleep after each, to give the listener's
    /// thread time to reply. It returns silently at the cap and leaves the failure to the following
    /// assertion.
    /// </summary>
    private static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++)
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(5);
        }
    }
}
