// The engine's part that a scene file does in Unity: builds the game's scene in code, wired as its
// Inspector would wire it. Engine scenes are not written, so Ball and StumpsParent are blank placeholders.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Each name must be a public field of UIManager, because Load and Describe look it up with
    /// GetField; a name with no such field gives null there, and the SetValue or GetValue call on
    /// it throws.
    /// </summary>
    static readonly string[] Screens = { "HomeScreen", "ChallengeScreen", "InGameScreen", "ResumeScreen", "GameOverScreen", "VideoAdPanel" };
    static readonly string[] Texts = { "ChallengeText", "CurrentBallsLeft", "CurrentWicketInHand", "CurrentScoreText", "TargetScoreText", "RunTargetter", "WicketTargetter", "ConclusionText", "ConclusionShadowText" };

    public static void Load()
    {
        // Reset comes first, so the objects, coroutines and started behaviours of an earlier Load
        // don't linger; the tests call Load again in the middle of a test.
        EngineLoop.Reset();
        var ui = new GameObject("UIManager").AddComponent<UIManager>();
        foreach (var name in Screens)
        {
            var screen = new GameObject(name);
            // Only HomeScreen starts active, as the launch test expects.
            screen.SetActive(name == "HomeScreen");
            typeof(UIManager).GetField(name).SetValue(ui, screen);
        }
        foreach (var name in Texts)
            typeof(UIManager).GetField(name).SetValue(ui, new GameObject(name).AddComponent<Text>());

        var game = new GameObject("GameManager").AddComponent<GameManager>();
        game.Ball = new GameObject("Ball");
        game.StumpsParent = new GameObject("StumpsParent");
        game.BatCollider = new GameObject("BatCollider");
        // The bat starts inactive; the tests expect InGamePlayTapped to switch it on.
        game.BatCollider.SetActive(false);
        game.Anim = new GameObject("Player").AddComponent<Animator>();
        game.statusLabel = new GameObject("statusLabel").AddComponent<Text>();
    }

    /// <summary>A typed line: a Button's handler, the Escape key, or a field set as in the Inspector.</summary>
    public static void Take(string line)
    {
        // RemoveEmptyEntries makes "CurrentScore   40" two words, and a blank line returns below
        // with no effect.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words.Length == 1 && words[0] == "Escape")
        {
            EngineLoop.PressKey(KeyCode.Escape);
            return;
        }
        var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        var field = typeof(GameManager).GetField(words[0], flags);
        // UIManager is searched before GameManager, so a name both declare runs on UIManager; only
        // public, parameterless, void methods declared on the type itself qualify, which keeps
        // MonoBehaviour's inherited members out of reach.
        var handler = new object[] { UIManager.Instance, GameManager.Instance }
            .Select(target => (target, method: target.GetType().GetMethod(words[0], flags, Type.EmptyTypes)))
            .FirstOrDefault(pair => pair.method != null && pair.method.ReturnType == typeof(void));
        try
        {
            // One word calls a handler and two set a field: "CurrentScore 40" converts "40" to the
            // field's type with the invariant culture, while an enum field takes a member name
            // through Enum.Parse.
            if (words.Length == 1 && handler.method != null)
                handler.method.Invoke(handler.target, null);
            else if (words.Length == 2 && field != null)
                field.SetValue(GameManager.Instance, field.FieldType.IsEnum
                    ? Enum.Parse(field.FieldType, words[1])
                    : Convert.ChangeType(words[1], field.FieldType, CultureInfo.InvariantCulture));
            else
                Console.WriteLine("No handler or field named " + line.Trim());
        }
        catch (Exception ex)
        {
            // A handler's own exception arrives wrapped in TargetInvocationException, so its inner
            // message is logged; a bad value from Enum.Parse or ChangeType has no inner exception
            // and logs its own message.
            Debug.LogError((ex.InnerException ?? ex).Message);
        }
    }

    /// <summary>One line: the screen, the video panel, each wired Text, the animator's Shot, the bat and the ball.</summary>
    public static string Describe()
    {
        var ui = UIManager.Instance;
        var game = GameManager.Instance;
        // statusLabel lives on GameManager, so it is appended after the UIManager texts.
        var texts = Texts.Select(name => (Text)typeof(UIManager).GetField(name).GetValue(ui)).Append(game.statusLabel);
        return ui.CurrentScreenState + " | VideoAdPanel " + (ui.VideoAdPanel.activeSelf ? "open" : "closed") + " | "
            + string.Join(" | ", texts.Select(text => text.name + " \"" + text.text + "\""))
            + " | Shot " + game.Anim.GetInteger("Shot") + " | BatCollider " + (game.BatCollider.activeSelf ? "active" : "inactive")
            + " | Ball " + (GameObject.Find("Ball(Clone)") != null ? "bowled" : "none");
    }
}
