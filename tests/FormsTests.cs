/*
 * Drives the forms on the test thread with xUnit. Each test builds a MainWindow, opens a restart
 * prompt of either type against it, and clicks its buttons or shortens its countdown through
 * reflection. It then pumps messages with WaitFor until the prompt hides and checks what the
 * prompt wrote back to the window. The two limit tests run the real timer path by setting uptime
 * one second short of the limit and answering the modal prompt from a timer that ticks inside its
 * loop.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DLNA_Server;
using DLNA_Server.Properties;
using Xunit;

// The forms share one message loop per thread and the settings are global: run one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FormsTests
{
    /// <summary>
    /// Pumps the thread's messages until done() holds or five seconds pass.
    /// </summary>
    static bool WaitFor(Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        // Checks done() first, so a condition that already holds returns at once; the final call
        // reports whether it held, not whether time ran out.
        while (!done() && watch.ElapsedMilliseconds < 5000)
        {
            // DoEvents lets shows, closes and timer ticks run on this thread, which is what makes
            // the forms progress.
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return done();
    }

    static object Field(Form form, string name)
    {
        return form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    static Form OpenPrompt(Type prompt, MainWindow main)
    {
        // Prompt types are constructed with the main window as their single argument.
        Form ask = (Form)Activator.CreateInstance(prompt, main);
        ask.Show();
        // Show is non-modal, so the test thread keeps control and can click the buttons itself.
        Assert.True(WaitFor(() => ask.Visible));
        return ask;
    }

    [Theory]
    [InlineData(typeof(AskServerRestart))]
    [InlineData(typeof(AskServerRestart_2))]
    public void StopClearsRestartResetsProgressAndCloses(Type prompt)
    {
        // restartServer and a full progress bar are set beforehand so the assertions show that the
        // stop button changed them.
        MainWindow main = new MainWindow { restartServer = true };
        main.progressBar.Value = 100;
        main.labelPercent.Text = "100% completed";
        Form ask = OpenPrompt(prompt, main);

        ((Button)ask.Controls["btnStop"]).PerformClick();

        Assert.True(WaitFor(() => !ask.Visible));
        Assert.False(main.restartServer);
        Assert.Equal("0% completed", main.labelPercent.Text);
        Assert.Equal(0, main.progressBar.Value);
    }

    [Theory]
    [InlineData(typeof(AskServerRestart))]
    [InlineData(typeof(AskServerRestart_2))]
    public void RestartSetsRestartAndCloses(Type prompt)
    {
        MainWindow main = new MainWindow();
        Form ask = OpenPrompt(prompt, main);

        ((Button)ask.Controls["btnRestart"]).PerformClick();

        Assert.True(WaitFor(() => !ask.Visible));
        Assert.True(main.restartServer);
    }

    [Theory]
    [InlineData(typeof(AskServerRestart))]
    [InlineData(typeof(AskServerRestart_2))]
    public void CountdownReachingZeroRestarts(Type prompt)
    {
        MainWindow main = new MainWindow();
        Form ask = OpenPrompt(prompt, main);
        // One second left instead of thirty.
        prompt.GetField("counter", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ask, 1);

        Assert.True(WaitFor(() => !ask.Visible));
        Assert.True(main.restartServer);
    }

    [Theory]
    [InlineData(typeof(AskServerRestart))]
    [InlineData(typeof(AskServerRestart_2))]
    public void NotificationSoundNullPlaysNothingAndANamedSoundPlays(Type prompt)
    {
        try
        {
            // The string "null" is the setting's value for no sound; the test expects no player
            // then, while a named sound creates one and starts playing.
            Settings.Default["NotificationSound"] = "null";
            Form silent = OpenPrompt(prompt, new MainWindow());
            Assert.Null(Field(silent, "player"));
            silent.Close();

            Settings.Default["NotificationSound"] = "Cat meow";
            Form ringing = OpenPrompt(prompt, new MainWindow());
            Assert.NotNull(Field(ringing, "player"));
            Assert.True((bool)Field(ringing, "isPlaying"));
            ringing.Close();
        }
        finally
        {
            // Restores the default so later tests see Bell again, even after a failed assertion.
            Settings.Default["NotificationSound"] = "Bell";
        }
    }

    /// <summary>
    /// Starts the window as Program does, brings the uptime one second short of the limit and
    /// answers the prompt that opens with the given button.
    /// </summary>
    static MainWindow AnswerPromptAtLimit(string button)
    {
        MainWindow main = new MainWindow();
        main.Show();
        Assert.True(WaitFor(() => main.server.IsRunning));
        // The next tick makes uptime equal the limit, so the prompt opens about one second after
        // this line.
        main.uptime = Settings.Default.UptimeLimit * 60 - 1;

        Form ask = null;
        System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 50 };
        // The prompt is modal: this timer ticks inside its message loop.
        answer.Tick += delegate
        {
            // Matches the prompt by owner, since Timer_Tick passes the window to ShowDialog.
            ask = Application.OpenForms.OfType<AskServerRestart_2>().FirstOrDefault(f => f.Visible && f.Owner == main);
            if (ask != null)
            {
                // Stopped before clicking so this handler does not fire again while the prompt
                // closes.
                answer.Stop();
                Assert.Equal(AppColors.Yellow, main.labelStatus.ForeColor);
                ((Button)ask.Controls[button]).PerformClick();
            }
        };
        answer.Start();

        // done() is checked only after DoEvents returns, which is after Timer_Tick has finished
        // its stop or restart.
        Assert.True(WaitFor(() => ask != null && !ask.Visible));
        answer.Dispose();
        return main;
    }

    [Fact]
    public void RestartAtLimitRestartsServerAndCountsFromZero()
    {
        MainWindow main = AnswerPromptAtLimit("btnRestart");

        Assert.True(main.server.IsRunning);
        Assert.Equal("0% completed", main.labelPercent.Text);
        Assert.Equal(AppColors.Green, main.labelStatus.ForeColor);
        // After a restart uptime counts from zero again, so the first tick brings it to 1.
        Assert.True(WaitFor(() => main.uptime == 1));
        main.Close();
    }

    [Fact]
    public void StopAtLimitStopsServer()
    {
        MainWindow main = AnswerPromptAtLimit("btnStop");

        Assert.False(main.server.IsRunning);
        Assert.Equal("0% completed", main.labelPercent.Text);
        Assert.Equal(AppColors.Red, main.labelStatus.ForeColor);
        main.Close();
    }
}
