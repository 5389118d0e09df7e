using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The typed commands: wait S, down, up, click NAME [N], escape, show.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "down":
                var panel = UnityEngine.Object.FindObjectsOfType<EventTrigger>().FirstOrDefault();
                if (panel == null || !Engine.PointerDown(panel.gameObject))
                {
                    Console.WriteLine("(the press reaches nothing)");
                }
                break;
            case "up":
                Engine.PointerUp();
                break;
            case "click":
                int index = words.Length > 2 ? int.Parse(words[2]) - 1 : 0;
                var button = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.name == words[1]).ElementAtOrDefault(index);
                if (button == null)
                {
                    Console.WriteLine("(no button " + words[1] + ")");
                }
                else if (!Engine.Click(button))
                {
                    Console.WriteLine("(" + words[1] + " can't be clicked)");
                }
                break;
            case "escape":
                Engine.PressKey(KeyCode.Escape);
                Engine.Frames(1);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("(unknown command " + words[0] + ")");
                break;
        }
    }

    /// <summary>
    /// The screen as text: active texts, images, sliders, the player and its looks, and the volume.
    /// </summary>
    static void Show()
    {
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine("text " + text.name + ": " + text.text.Replace("\n", " / "));
        }
        foreach (var image in UnityEngine.Object.FindObjectsOfType<Image>())
        {
            Console.WriteLine("image " + image.name + ": " + (image.sprite ? image.sprite.name : "-") +
                (image.fillAmount < 1f ? string.Format(CultureInfo.InvariantCulture, " fill {0:F2}", image.fillAmount) : ""));
        }
        foreach (var slider in UnityEngine.Object.FindObjectsOfType<Slider>())
        {
            Console.WriteLine("slider " + slider.name + ": " + slider.value + "/" + slider.maxValue);
        }
        var player = PlayerController.Instance.transform;
        var model = PlayerController.Instance.PlayerModelTransform.GetComponent<SpriteRenderer>().sprite;
        var tool = PlayerController.Instance.PlayerToolController.GetComponent<SpriteRenderer>().sprite;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "player: position ({0:F2}, {1:F2}) angle {2:F1} skin {3} tool {4}",
            player.position.x, player.position.y, player.eulerAngles.z, model ? model.name : "-", tool ? tool.name : "-"));
        Console.WriteLine("volume: " + AudioListener.volume);
    }
}
