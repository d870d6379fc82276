// The start: does the engine's part for the opening of the game (splash, consent, main menu, first
// activity scene) on the engine stand-in, printing the game's log and each scene load.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main()
    {
        EngineHost.Reset();
        // These names, in this order, form the build list that LoadScene looks names up in.
        EngineHost.SetBuildScenes("Splash", "GDPR Consent", "PSM_Mob_MainMenu0", "PSM_Mob_Scene1");
        // No scene has content of its own here, so this handler builds each scene's objects when
        // its load is reported; it is added before the first LoadScene so the Splash load is seen
        // too.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("== scene loaded: " + scene.name);
            if (scene.name == "Splash")
            {
                MakeSplash();
            }
            else if (scene.name == "GDPR Consent")
            {
                // The consent scene is not part of this code: the player accepts there.
                Console.WriteLine("(player accepts the consent)");
                // Stores the acceptance under the key GDPR before the splash loads again, so the
                // second splash run can read it.
                PlayerPrefs.SetInt("GDPR", 1);
                SceneManager.LoadScene("Splash");
            }
            else if (scene.name == "PSM_Mob_MainMenu0")
            {
                var menu = new GameObject("PSM_Mob_MainMenuManager").AddComponent<PSM_Mob_MainMenuManager>();
                Console.WriteLine("(player presses Play)");
                // The Play press is simulated by calling the button's handler directly, right
                // after the menu object is made.
                menu.OnClickLoadScene();
            }
            else if (scene.name == "PSM_Mob_Scene1")
            {
                MakeScene1();
            }
        };

        SceneManager.LoadScene("Splash");
        // Drives frames for 10 seconds of game time; the lookup below expects Scene1 to have been
        // built within that time.
        EngineHost.Run(10f);
        // A slash path: Packet1 as a child of Task1.
        Transform packet = GameObject.Find("Task1/Packet1").transform;
        Console.WriteLine("first tool at x " + packet.localPosition.x.ToString("0.00") + " in " + SceneManager.GetActiveScene().name);
    }

    static void MakeSplash()
    {
        // The splash loads twice (before and after consent); while SoundManager.instance is set,
        // this block is skipped, so a second sound object and ad handler are not made.
        if (SoundManager.instance == null)
        {
            var sound = new GameObject("SoundManager");
            SoundManager sm = sound.AddComponent<SoundManager>();
            sm.efxSource = sound.AddComponent<AudioSource>();
            sm.musicSource = sound.AddComponent<AudioSource>();
            sm.efxBackgrondSource = sound.AddComponent<AudioSource>();
            sm.click = new AudioClip { name = "click", length = 0.2f };
            sm.BG = new AudioClip { name = "BG", length = 30f };
            new GameObject("AdsHandler").AddComponent<AdsHandler>();
        }
        // The splash's animation ends by asking for the next scene.
        new GameObject("LoadNextScene").AddComponent<LoadNextScene>().LoadNewLevel();
    }

    static void MakeScene1()
    {
        var manager = new GameObject("PSM_Mob_Scene1Manager").AddComponent<PSM_Mob_Scene1Manager>();
        var task1 = new GameObject("Task1");
        var bowl = new GameObject("BowlArea");
        // Passing false keeps local values as they are, so every child sits at its parent's
        // origin.
        bowl.transform.SetParent(task1.transform, false);
        foreach (string corner in new[] { "BL", "BR", "TR", "TL" })
        {
            new GameObject(corner).transform.SetParent(bowl.transform, false);
        }
        manager.tools = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            var packet = new GameObject("Packet" + (i + 1));
            packet.transform.SetParent(task1.transform, false);
            // Packets start at local x -8, at y 0 and 1, so the printed x shows where Packet1 is
            // after the run.
            packet.transform.localPosition = new Vector3(-8f, i, 0f);
            // The collider lets pointer events such as OnMouseDown reach the packet.
            packet.AddComponent<BoxCollider>();
            packet.AddComponent<DragPacket>().area = bowl;
            manager.tools[i] = packet;
        }
        manager.rays = new GameObject("Rays");
    }
}
