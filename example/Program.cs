/*
 * Runs the game as a console program. Main reads the level from the first argument, loads the
 * scene, runs one frame and prints a state line. It then reads one command per line until input
 * ends or a scene load is requested, printing a fresh state line after each command or an error
 * line if it fails. The commands are wait, axis, music, sound, or the name of a public method
 * declared on a controller. PlayerPrefs are written out only on the way out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the GamePlay scene for the level given, then hands the scripts the
/// player's clicks and input, read one command a line from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // With no argument the level is 0. A non-numeric argument throws here, before anything is
        // loaded.
        LevelSelection.levelSelected = args.Length > 0 ? int.Parse(args[0]) : 0;
        GameApplication game = GamePlayScene.Load();
        // One frame lets Start and the first Update run before the first state line.
        GamePlayScene.Wait(GamePlayScene.FrameTime);
        Console.WriteLine(Seen(game));
        string line;
        // The loop stops as soon as SceneManager.LoadScene has recorded a scene.
        while (SceneManager.requestedScene == null && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces are ignored, and a blank line is skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            try
            {
                Run(game, words);
                Console.WriteLine(Seen(game));
            }
            catch (Exception e)
            {
                // GetBaseException unwraps the exception that MethodInfo.Invoke wraps around a
                // controller's own, so its message is printed. No state line follows an error, and
                // the loop carries on.
                Console.WriteLine("error: " + line + ": " + e.GetBaseException().Message);
            }
        }
        PlayerPrefs.Save();
    }

    static void Run(GameApplication game, string[] words)
    {
        if (words[0] == "wait")
        {
            // For example, "wait 0.5" runs 25 frames. A missing number fails as an error line.
            GamePlayScene.Wait(Number(words[1]));
        }
        else if (words[0] == "axis")
        {
            Input.SetAxis(words[1], Number(words[2]));
        }
        else if (words[0] == "music")
        {
            // The slider fires its listener, and so the sound controller, only if the value
            // differs from the current one.
            game.model.ui.musics.value = Number(words[1]);
        }
        else if (words[0] == "sound")
        {
            game.model.ui.sounds.value = Number(words[1]);
        }
        else
        {
            // As a button's persistent call: a public method of a controller, with one argument.
            MonoBehaviour controller = new MonoBehaviour[] { game.controller.general, game.controller.level, game.controller.sound }
                .FirstOrDefault(c => c.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null);
            // The controllers are searched in the order general, level, sound, and the first that
            // declares the method wins. DeclaredOnly keeps inherited methods from being commands.
            if (controller == null)
            {
                throw new ArgumentException("no such command");
            }
            MethodInfo method = controller.GetType().GetMethod(words[0]);
            ParameterInfo[] parameters = method.GetParameters();
            // The command must have exactly as many words as the method has parameters.
            if (parameters.Length != words.Length - 1)
            {
                throw new ArgumentException(words[0] + " takes " + parameters.Length + " argument(s)");
            }
            // A method with no parameters gets an empty argument array; a parameter is built from
            // words[1] by Argument.
            method.Invoke(controller, parameters.Select(p => Argument(p.ParameterType, words[1])).ToArray());
        }
    }

    static float Number(string word)
    {
        // The invariant culture means "0.5" parses the same on every machine.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static object Argument(Type type, string word)
    {
        // Other types are converted from the word, e.g. "3" to an int.
        if (type != typeof(GameObject) && type != typeof(Button))
        {
            return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
        }
        // GameObject and Button arguments are looked up by name among active objects only.
        GameObject found = GameObject.Find(word);
        if (found == null)
        {
            throw new ArgumentException("no active object " + word);
        }
        // For a Button, the button component of the found object is passed.
        return type == typeof(Button) ? (object)found.GetComponent<Button>() : found;
    }

    /// <summary>
    /// One line of what the player would see and hear.
    /// </summary>
    static string Seen(GameApplication game)
    {
        GeneralModel general = game.model.general;
        List<string> seen = new List<string>();
        // The indices of the active panels, e.g. "panels 0,7".
        seen.Add("panels " + string.Join(",", Enumerable.Range(0, general.panels.Length).Where(i => general.panels[i].activeSelf)));
        if (general.panels[7].activeSelf)
        {
            seen.Add("objective \"" + general.objText.text + "\"");
        }
        foreach (GameObject popup in new[] { general.WatchVideoPanel, general.RateUsDialogue, game.model.hints.HintBox, general.GrapCameraImage })
        {
            if (popup.activeSelf)
            {
                seen.Add(popup == game.model.hints.HintBox ? popup.name + " \"" + game.model.hints.hintText.text + "\"" : popup.name);
            }
        }
        foreach (Text text in new[] { game.model.level.levelCompleteText, game.model.level.levelFailedText })
        {
            if (text.gameObject.activeSelf)
            {
                seen.Add(text.gameObject.name + " \"" + text.text + "\"");
            }
        }
        seen.Add("timeScale " + Time.timeScale);
        // The bike shown is the one chosen by selected_vehicle.
        GameObject bike = general.player_vehicles[general.selected_vehicle];
        SoundsModel sounds = game.model.sounds;
        // The six scene sources come first, followed by the bike's own sources and those of its
        // children, such as Engine.
        foreach (AudioSource source in new[] { sounds.PanelsSource, sounds.CameraSource, sounds.LevelsSource, sounds.ButtonSource, sounds.OtherSource1, sounds.OtherSource2 }.Concat(bike.GetComponentsInChildren<AudioSource>()))
        {
            // For example "LevelsSource GamePlay muted", or "-" in place of the clip name when the
            // source is not playing.
            seen.Add(source.gameObject.name + " " + (source.isPlaying ? source.clip.name : "-") + (source.mute ? " muted" : ""));
        }
        seen.Add("bike " + bike.transform.position + (general.isGapplerOpen ? " grappler open" : " grappler closed"));
        return string.Join(" | ", seen);
    }
}
