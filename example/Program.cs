// The host's part for the custom template: builds the scene that Unity would load, hands the
// template and the model package to GameManager, runs frames and taps each hotspot once it opens.
// Usage: dotnet run --project example -- <template folder> <model package>
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CustomTemplet;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Exactly two arguments are required; any other count prints the usage and returns 1 before any
/// scene object is built.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.WriteLine("Usage: dotnet run --project example -- <template folder> <model package>");
            return 1;
        }
        string templateFolder = Path.GetFullPath(args[0]);
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;

        // The MainCamera tag is what lets Camera.main find this camera.
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<GyroGameUpdate>();
        new GameObject("GameControl").AddComponent<GameControl>();
        GameObject actor = new GameObject("Actor");
        actor.transform.SetParent(new GameObject("ActorParent").transform);
        actor.AddComponent<CustomActor>();
        // ImgPlayer sits under Actor because CustomActor.PlayInterImage finds the
        // CustomUIImgPlayer with GetComponentInChildren on the actor.
        new GameObject("ImgPlayer").transform.SetParent(actor.transform);
        actor.transform.Find("ImgPlayer").gameObject.AddComponent<CustomUIImgPlayer>();
        GameObject manager = new GameObject("GameManager");
        // UI hangs under GameManager and carries both the UIImageManager and the RawImage that its
        // Init looks up among its children; the final report reads that RawImage's texture.
        GameObject ui = new GameObject("UI");
        ui.transform.SetParent(manager.transform);
        ui.AddComponent<UIImageManager>();
        RawImage image = ui.AddComponent<RawImage>();
        // The trigger prefab needs a Collider and at least one child, because Trigger_Base.Init
        // takes its collider with GetComponent and its flash point with GetChild(0).
        GameObject trigger = new GameObject("Trigger");
        trigger.AddComponent<BoxCollider>();
        new GameObject("Flash").transform.SetParent(trigger.transform);
        Resources.Add("Prefabs/Trigger", trigger);
        GameManager gameManager = manager.AddComponent<GameManager>();
        gameManager.m_Prefab_Trigger = trigger;

        // The born effect that the template names, as its asset bundle in StreamingAssets.
        string bornEffName = CustomData.Json2CustomData(File.ReadAllText(templateFolder + "/CustomData.nml")).bornEffName;
        GameObject effect = new GameObject(bornEffName);
        effect.AddComponent<AudioSource>();
        effect.AddComponent<ParticleSystem>();
        Resources.Add("BornEffects/" + bornEffName + "/Effect", effect);
        Resources.Add("BornEffects/" + bornEffName, new BornEffect { m_EffectObj = effect, m_ActorAnim = new AnimationClip { name = "Born" }, bornTime = 1 });
        string bundleFolder = Application.streamingAssetsPath + "/Res_BornEffects/" + bornEffName;
        Directory.CreateDirectory(bundleFolder);
        // The file holds, as UTF-8 text, the same key that the BornEffect asset was registered
        // under just above.
        File.WriteAllBytes(bundleFolder + "/" + Common.GenelDefine.BornEffectName, Encoding.UTF8.GetBytes("BornEffects/" + bornEffName));

        gameManager.OnReceivePath(Path.GetFullPath(args[1]), "file://" + templateFolder, "");
        HashSet<BaseTrigger> tapped = new HashSet<BaseTrigger>();
        // A hundred steps of 0.1 seconds simulate ten seconds of play.
        for (int frame = 0; frame < 100; frame++)
        {
            Engine.Step(0.1f);
            BaseTrigger[] hotSpots = actor.GetComponentsInChildren<BaseTrigger>();
            // GetComponentsInChildren lists a parent before its children, and SubTrigger parents
            // its nodes to itself, so reversing the list puts every node ahead of its hotspot.
            Array.Reverse(hotSpots);
            foreach (BaseTrigger hotSpot in hotSpots)
            {
                // Nodes come before their hotspot, which is tapped again until each node has been.
                bool done = hotSpot is SubTrigger ? Array.TrueForAll(hotSpot.GetComponentsInChildren<BaseTrigger>(), node => node == hotSpot || tapped.Contains(node)) : tapped.Contains(hotSpot);
                // A hotspot goes into tapped only when Engine.Click returns true.
                if (!done && Engine.Click(hotSpot.gameObject))
                {
                    tapped.Add(hotSpot);
                    Console.WriteLine("[Host] tapped " + hotSpot.name);
                }
            }
        }
        // Prints "none" when no texture was ever set on the RawImage.
        Console.WriteLine("[Host] image shown: " + (image.texture != null ? image.texture.name : "none"));
        Console.WriteLine("[Host] last message to the app: " + GameInteraction.LastMessage);
        return 0;
    }
}
