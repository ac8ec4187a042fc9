using System.IO;
using Game.Control;
using TELLALORSpine;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AppGlobalsTests : EngineTest
    {
        [Fact]
        public void GameShowModelShowsTheModelAndRunsOperations()
        {
            GameControl gameControl = new GameObject("GameControl").AddComponent<GameControl>();
            gameControl.customBookModelGameObject = new GameObject("BookModel");
            gameControl.customBookModelGameObject.SetActive(false);
            Animation first = new GameObject("First").AddComponent<Animation>();
            Animation second = new GameObject("Second").AddComponent<Animation>();
            foreach (string clip in new[] { "wave", "jump", "sit", "spin" })
            {
                first.AddClip(Clip(clip), clip);
                second.AddClip(Clip(clip), clip);
            }
            GameObject go = new GameObject("Game");
            NormalGameController controller = go.AddComponent<NormalGameController>();
            controller.Levels = new[]
            {
                new NormalGameController.Level { Operations = new[] { Operation(first, "wave"), Operation(second, "jump") } },
                new NormalGameController.Level { Operations = new[] { Operation(first, "sit"), Operation(second, "spin") } },
            };
            GameShowModel show = go.AddComponent<GameShowModel>();
            Engine.Step(0.1f);

            show.ShowModel();
            Assert.True(gameControl.customBookModelGameObject.activeSelf);
            // Index 1 picks the second operation of level 0, so only the jump clip on the second
            // object should start.
            show.ButtonClickEvent(1);
            Assert.True(second.IsPlaying("jump"));
            Assert.False(first.IsPlaying("wave"));

            show.ChangeLevel(1);
            Assert.True(first.IsPlaying("sit"));
            Run(0.9f);
            Assert.False(second.IsPlaying("spin"));
            Run(0.2f);
            Assert.True(second.IsPlaying("spin"));
        }

        /// <summary>
        /// Every operation gets time 1, which is why the spin clip is expected after Run(0.9f) plus
        /// Run(0.2f) but not after Run(0.9f) alone.
        /// </summary>
        static NormalGameController.Operation Operation(Animation target, string clip)
        {
            return new NormalGameController.Operation { target = target.gameObject, animationName = clip, time = 1 };
        }

        [Fact]
        public void SpineAnimationHelperLoadsPlacesAndReplays()
        {
            string appPath = Directory.CreateTempSubdirectory().FullName + "/";
            Directory.CreateDirectory(appPath + "Book/Audio");
            // 8000 samples per second at 2 bytes each is 16000 bytes per second, so 16000 data
            // bytes make exactly 1 second, the clip length checked below.
            File.WriteAllBytes(appPath + "Book/Audio/story.wav", Wav(8000, 16000));
            GameGlobal.appPath = appPath;
            GameControl gameControl = new GameObject("GameControl").AddComponent<GameControl>();
            gameControl.setBookName = "Book";
            gameControl.modelButtonId = "model-1";
            GameObject loadModel = new GameObject("LoadModel");
            gameControl.customBookModelGameObject = Child(loadModel, "BookModel");
            GameObject prefab = new GameObject("SpineAniPrefab");
            prefab.AddComponent<RectTransform>();
            prefab.AddComponent<TwoDimensionPlayer>().markerSize = new Vector2(2, 3);
            prefab.layer = 5;
            Resources.Add("Spine/Prefabs/SpineAniPrefab", prefab);
            TrackerManager.markerScaleX = 0.5f;
            TrackerManager.markerScaleZ = 0.8f;
            GameGlobal.markerRatio = 1;
            SpineAnimationHelper helper = new GameObject("Spine").AddComponent<SpineAnimationHelper>();
            helper.SpineAnimationAudioPath = "/Audio/story.wav";
            helper.SpineAnimationPath = "story";

            helper.StartCoroutine(helper.LoadAudio());
            Engine.Step(0.1f);
            // The assertions below still expect a playing clip of length 1, so the second load,
            // with the file gone, must leave the first clip in place.
            File.Delete(appPath + "Book/Audio/story.wav");
            helper.StartCoroutine(helper.LoadAudio());
            Engine.Step(0.1f);
            helper.PlaySpineAnimationAudio();
            AudioSource narration = helper.GetComponent<AudioSource>();
            Assert.True(narration.isPlaying);
            Assert.Equal(1, narration.clip.length, 3);

            helper.StartCoroutine(helper.StartPlaySpineAnimation());
            // This is checked before any step, so the message must be sent before the coroutine
            // first yields.
            Assert.Equal("StopAllAudio", GameInteraction.LastMessage);
            Run(0.3f);
            // Assert.False on a GameObject goes through Object's bool conversion, which is false
            // for a destroyed object, so the book model must have been destroyed.
            Assert.False(gameControl.customBookModelGameObject);
            Assert.Equal(string.Empty, gameControl.modelButtonId);
            GameObject spine = helper.m_SpineAnimationGameObject;
            TwoDimensionPlayer player = spine.GetComponent<TwoDimensionPlayer>();
            Assert.Same(loadModel.transform, spine.transform.parent);
            AssertNear(new Vector3(1.45f, 1.45f, 0), spine.transform.localScale);
            Assert.Equal(0, spine.layer);
            Assert.True(player.IsPlaying);
            Assert.Equal("story", player.LoadedPath);
            Assert.Equal(1, GameGlobal.m_mxrsdkfunction.ButtonsAndModelsState);

            helper.Stop();
            Assert.False(player.IsPlaying);
            helper.SpineAnimationPath = "other";
            // The object still exists, so starting with a new path is expected to reuse it and
            // keep the old loaded path.
            helper.StartCoroutine(helper.StartPlaySpineAnimation());
            Run(0.3f);
            Assert.Same(spine, helper.m_SpineAnimationGameObject);
            Assert.True(player.IsPlaying);
            Assert.Equal("story", player.LoadedPath);

            helper.ClearAll();
            Engine.Step(0.1f);
            Assert.False(spine);
            helper.SpineAnimationPath = "other";
            helper.StartCoroutine(helper.StartPlaySpineAnimation());
            Run(0.3f);
            Assert.Equal("other", helper.m_SpineAnimationGameObject.GetComponent<TwoDimensionPlayer>().LoadedPath);
        }

        // A silent 16-bit mono WAV file.
        public static byte[] Wav(int sampleRate, int dataBytes)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // BinaryWriter writes these chars as one byte each and the numbers little-endian, as
            // RIFF needs. The header is 44 bytes, and the size field after it counts all but its
            // first 8 bytes.
            writer.Write("RIFF".ToCharArray());
            writer.Write(36 + dataBytes);
            writer.Write("WAVEfmt ".ToCharArray());
            // 16 is the fmt chunk length; the two shorts after it are format 1 (uncompressed PCM)
            // and 1 channel.
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(sampleRate);
            // Byte rate and block align both count 2 bytes per frame for one 16-bit channel.
            writer.Write(sampleRate * 2);
            writer.Write((short)2);
            writer.Write((short)16);
            writer.Write("data".ToCharArray());
            writer.Write(dataBytes);
            writer.Write(new byte[dataBytes]);
            return stream.ToArray();
        }
    }
}
