// The host program (no Unity here): starts the game at its Intro scene and plays one session as a
// player would, printing what the player sees at each step.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Carries the step's label as its message, so Main can print where the session stopped.
    /// </summary>
    class StepFailed : Exception
    {
        public StepFailed(string step) : base(step) { }
    }

    static int Main()
    {
        // A fresh storage folder per run, as on a newly installed app.
        Host.persistentDataPath = Path.Combine(Path.GetTempPath(), "runner-session-" + Guid.NewGuid().ToString("N"));
        MainScene.Register();
        Host.LoadScene("Intro");
        try
        {
            // Play throws StepFailed at the first step not reached, and the finally block below
            // removes the storage folder after a pass, a failure or any other exception.
            Play();
        }
        catch (StepFailed failed)
        {
            Console.WriteLine("Session failed at step: " + failed.Message);
            return 1;
        }
        finally
        {
            // Recursive Delete throws on a missing folder, so the check covers a run that never
            // created it.
            if (Directory.Exists(Host.persistentDataPath))
            {
                Directory.Delete(Host.persistentDataPath, true);
            }
        }
        Console.WriteLine("Session complete");
        return 0;
    }

    static void Play()
    {
        // A non-empty selected name shows that the launch carousel has selected a character.
        Check("intro logos -> launch", Until(() => Object.FindObjectOfType<CanvasUI>() != null && GameManager.instance.state == GameState.LaunchState
            && Selector.instance.GetNameSelected() != string.Empty, 10f));
        var canvas = Object.FindObjectOfType<CanvasUI>();

        canvas.OnSelectUpButtonPressed();
        // One step lets the selection change settle before the name is checked.
        Host.Step();
        Check("pick " + Selector.instance.getClearName, Selector.instance.GetNameSelected().Contains("Kristina"));

        canvas.OnGoButtonPressed();
        Check("press Go", Until(() => GameManager.instance.state == GameState.GameState && Object.FindObjectOfType<PlayerControl>() != null, 3f));
        var player = Object.FindObjectOfType<PlayerControl>().transform;

        Host.Run(1f);
        // After one second of running, the distance must already exceed 10.
        Check("run", GameController.instance.distance.getValue > 10f);

        Host.PressKey(KeyCode.LeftArrow);
        Host.Run(0.5f);
        // The left lane sits at x -2, so -1.9 allows for a side move that has not quite finished.
        Check("change lane left", player.position.x < -1.9f);
        Host.PressKey(KeyCode.RightArrow);
        Host.Run(0.5f);
        Check("change lane back", Mathf.Abs(player.position.x) < 0.1f);

        // The jump count is read first, so the check below needs an increase rather than any
        // particular total.
        float jumps = GameController.instance.jumps.getValue;
        Host.PressKey(KeyCode.UpArrow);
        Host.Run(0.2f);
        Check("jump", GameController.instance.jumps.getValue > jumps);
        Check("collect coins", Until(() => GameController.instance.coinsThisGame.getValue > 0, 3f));

        // On each frame the player is steered toward an obstacle, and then GameOver is tested, for
        // up to 30 seconds.
        Check("crash into an obstacle", Until(() =>
        {
            SteerToObstacle(player);
            return GameManager.instance.GameOver;
        }, 30f));
        Check("save-me popup", Until(() => Object.FindObjectOfType<SaveMePopupController>() != null, 3f));
        Check("save-me runs out -> game over", Until(() => Object.FindObjectOfType<GameOverPopupController>() != null, 10f));

        Object.FindObjectOfType<GameOverPopupController>().OnLeaveButtonPressed();
        // A different CanvasUI instance shows that the launch screen was rebuilt rather than
        // reused.
        Check("back on the launch screen", Until(() => Object.FindObjectOfType<CanvasUI>() != canvas && GameManager.instance.state == GameState.LaunchState
            && Object.FindObjectOfType<PlayerControl>() == null, 3f));
    }

    /// <summary>Moves one lane toward the nearest obstacle ahead while it is far enough away.</summary>
    static void SteerToObstacle(Transform player)
    {
        var target = Object.FindObjectsOfType<Enemy>().Where(e => e.transform.position.z > player.position.z)
            .OrderBy(e => e.transform.position.z).FirstOrDefault();
        // Rounds x to the nearest lane centre: x -1.6 gives Round(-0.8) = -1, which is lane -2.
        float lane = Mathf.Round(player.position.x / 2f) * 2f;
        // No move when there is no obstacle ahead, when it is under 8 units away, or when it is
        // already within 0.5 of this lane.
        if (target == null || target.transform.position.z - player.position.z < 8f || Mathf.Abs(target.transform.position.x - lane) < 0.5f)
        {
            return;
        }
        // Moves one lane per call; Until calls again on later frames until the lanes match.
        Host.PressKey(target.transform.position.x < lane ? KeyCode.LeftArrow : KeyCode.RightArrow);
        Host.Run(0.2f);
    }

    /// <summary>Steps frames until the condition holds or the time runs out.</summary>
    static bool Until(Func<bool> condition, float seconds)
    {
        // Allows 60 frames per second of budget, so 3 seconds means up to 180 steps and then one
        // final test.
        for (int frame = 0; frame < seconds * 60f; frame++)
        {
            if (condition())
            {
                return true;
            }
            Host.Step();
        }
        return condition();
    }

    static void Check(string step, bool reached)
    {
        var game = GameController.instance;
        // Before any run exists only the label is printed, since there are no counters to show.
        if (game == null)
        {
            Console.WriteLine(step);
        }
        else
        {
            var mission = game.currentMission;
            // {0,-30} left-aligns the label in 30 characters, and f0 prints the distance and
            // mission progress without decimals.
            Console.WriteLine(string.Format("{0,-30} state={1} distance={2:f0} coins={3} (run {4}) keys={5} mission: {6} [{7:f0}/{8}]",
                step, GameManager.instance.state, game.distance.getValue, game.coins, game.coinsThisGame, game.key,
                mission.GetTask(), mission.GetProgress(), mission.GetNumericIndicator()));
        }
        if (!reached)
        {
            throw new StepFailed(step);
        }
    }
}
