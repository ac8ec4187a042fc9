/*
 * Covers the net-model player parts. BaseAvatar drives an Animator from package data, while
 * BaseAudioPlayer and BaseEffectPlayer store clips and effects per animation key and play them by
 * index. ModelData builds a package in code and registers its prefabs as resources, and
 * CustomTemplateTests uses it too. FrameEventReceiver sits on the actor and records which methods
 * the model's frame-event messages reach. Out-of-range indices and unknown keys are checked
 * through logged lines, not exceptions.
 */
using System.Collections.Generic;
using NetModel.Data;
using NetModel.Player;
using Others;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class NetModelTests : EngineTest
    {
        /// <summary>
        /// Records each call in order, with its id, so a single equality assertion checks all the
        /// forwarding.
        /// </summary>
        class FrameEventReceiver : MonoBehaviour
        {
            public List<string> m_Calls = new List<string>();
            void OnPlayEff(int id) { m_Calls.Add("OnPlayEff " + id); }
            void OnStopEff(int id) { m_Calls.Add("OnStopEff " + id); }
            void ClearEffects() { m_Calls.Add("ClearEffects"); }
            void OnPlaySnd(int id) { m_Calls.Add("OnPlaySnd " + id); }
            void OnStopSnd() { m_Calls.Add("OnStopSnd"); }
            void OnBackToIdle() { m_Calls.Add("OnBackToIdle"); }
        }

        // A model package: the model, with one word tag on the clip "wave", and its prefabs.
        public static Data_Nml ModelData()
        {
            GameObject model = new GameObject("Model");
            model.AddComponent<Animator>();
            Child(model, "Ground");
            // Only Mirror gets the FX/Mirror shader. Glass is also listed as a mirror object, but
            // the avatar test expects it to end up without a Mirror component.
            Child(model, "Mirror").AddComponent<MeshRenderer>().material.shader = Shader.Find("FX/Mirror");
            Child(model, "Glass").AddComponent<MeshRenderer>();
            // TextPoint at height 2 and LinePoint at height 1 are the text and line targets of the
            // word tag on "wave".
            Child(model, "TextPoint").transform.localPosition = new Vector3(0, 2, 0);
            Child(model, "LinePoint").transform.localPosition = new Vector3(0, 1, 0);
            GameObject line = new GameObject("Line");
            line.AddComponent<LineRenderer>();
            line.AddComponent<ModelTagLine>();
            GameObject text = new GameObject("Text");
            GameObject word = Child(text, "Word");
            word.AddComponent<TextMesh>();
            Child(word, "BG");
            Resources.Add("Model", model);
            Resources.Add("Line", line);
            Resources.Add("Text", text);

            Data_Nml data = new Data_Nml { m_ModelPrefab = model, m_LinePrefab = line, m_TextPrefab = text };
            // root0 is the trigger the avatar starts on and returns to at idle.
            data.m_AnimatorController = new RuntimeAnimatorController { animationClips = new[] { Clip("root0"), Clip("wave", 2), Clip("jump", 2) } };
            data.m_ModelGroundData.m_ModelGroundObjs = new[] { "Model/Ground" };
            // The mirror list also holds an empty entry between the two names.
            data.m_ModelMirrorData.m_ModelMirrorObjs = new[] { "Mirror", "", "Glass" };
            BaseAnimClipInfoData wave = new BaseAnimClipInfoData { animClipName = "wave" };
            wave.wordTags.Add(new WordTag { textTarget = "TextPoint", lineTarget = "LinePoint", textString = "Hi there" });
            data.animClipInfoDatas.Add(wave);
            data.animClipInfoDatas.Add(new BaseAnimClipInfoData { animClipName = "jump" });
            return data;
        }

        [Fact]
        public void AvatarPlaysTriggersShowsTagsAndForwardsFrameEvents()
        {
            Data_Nml data = ModelData();
            GameObject actor = new GameObject("Actor");
            FrameEventReceiver receiver = actor.AddComponent<FrameEventReceiver>();
            GameObject model = Object.Instantiate(data.m_ModelPrefab);
            model.name = "Model";
            model.transform.SetParent(actor.transform, false);
            BaseAvatar avatar = model.AddComponent<BaseAvatar>();
            Animator animator = model.GetComponent<Animator>();
            int plays = 0;
            avatar.Init(data.m_AnimatorController, data.m_ModelGroundData, data.m_ModelMirrorData, data.animClipInfoDatas,
                data.m_LinePrefab, data.m_TextPrefab, () => plays++);
            Run(0.5f);
            // After 0.5 s the avatar idles on root0. The tag is hidden, with the text target
            // scaled to zero and a line scale of 0, while BG is sized (220,60,1) for "Hi there".
            Assert.Equal("root0", avatar.m_CurrentTrigger);

            Transform textTarget = model.transform.Find("TextPoint");
            ModelTagLine line = model.transform.Find("LinePoint").GetComponentInChildren<ModelTagLine>();
            AssertNear(new Vector3(220, 60, 1), textTarget.Find("Text(Clone)/Word/BG").localScale);
            AssertNear(Vector3.zero, textTarget.localScale);
            Assert.Equal(0, line.m_LineScale);
            Assert.NotNull(model.transform.Find("Mirror").GetComponent<Mirror>());
            Assert.Null(model.transform.Find("Glass").GetComponent<Mirror>());

            // OnPlay starts the first named clip and keeps the rest for PlayNext, and the plays
            // counter goes up once for each clip started.
            avatar.OnPlay("wave", "jump");
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("wave"));
            // ShowWordTag 0 grows the text target to one and the line to 1 within 0.2 s, with the
            // line's end at (0,0.7,0). HideWordTag shrinks the text target back to zero.
            model.SendMessage("ShowWordTag", 0);
            Run(0.2f);
            AssertNear(Vector3.one, textTarget.localScale);
            Assert.Equal(1, line.m_LineScale);
            AssertNear(new Vector3(0, 0.7f, 0), line.GetComponent<LineRenderer>().GetPosition(1));
            model.SendMessage("HideWordTag", 0);
            Run(0.2f);
            AssertNear(Vector3.zero, textTarget.localScale);

            // The first PlayNext moves to jump, making 2 plays. The second finds nothing after
            // jump, so nothing starts and the count stays 2.
            avatar.PlayNext();
            avatar.PlayNext();
            Assert.Equal("jump", avatar.m_CurrentTrigger);
            Assert.Equal(2, plays);

            // With true as the first argument, PlayNext past the end restarts jump from
            // normalizedTime 0. The count goes wave 3, jump 4, then jump again 5.
            avatar.OnPlay(true, "wave", "jump");
            avatar.PlayNext();
            Run(1);
            avatar.PlayNext();
            Assert.Equal(0, animator.GetCurrentAnimatorStateInfo(0).normalizedTime, 3);
            Assert.Equal("jump", avatar.m_CurrentTrigger);
            Assert.Equal(5, plays);

            avatar.ToggleGround(false);
            Assert.False(model.transform.Find("Ground").gameObject.activeSelf);

            // Each message sent to the model reaches the actor's method of the same name with an
            // On prefix and the same id. ClearEff reaches ClearEffects instead.
            foreach (string frameEvent in new[] { "PlayEff", "StopEff", "PlaySnd" })
            {
                model.SendMessage(frameEvent, 2);
            }
            model.SendMessage("ClearEff");
            model.SendMessage("StopSnd");
            model.SendMessage("BackToIdle");
            Assert.Equal(new[] { "OnPlayEff 2", "OnStopEff 2", "OnPlaySnd 2", "ClearEffects", "OnStopSnd", "OnBackToIdle" }, receiver.m_Calls);
        }

        [Fact]
        public void AudioPlayerPlaysByKeyAndIdAndStopsAtTheEnd()
        {
            GameObject go = new GameObject("Actor");
            AudioSource source = go.AddComponent<AudioSource>();
            BaseAudioPlayer player = go.AddComponent<BaseAudioPlayer>();
            AudioClip shortClip = Sound("short");
            AudioClip longClip = Sound("long", 2);
            player.InitAudios("wave", new List<AudioClipData> { new AudioClipData { m_Clip = shortClip }, new AudioClipData { m_Clip = longClip } });
            // A second InitAudios for key wave is refused and logged, so the first two-clip list
            // stays.
            player.InitAudios("wave", new List<AudioClipData> { new AudioClipData { m_Clip = Sound("other") } });
            Assert.True(Logged("wave的音频数据已存在"));

            // Index 1 picks the longer clip: it is still playing at 1.5 s, stopped at 2 s, and the
            // source's clip is then cleared.
            player.Play("wave", 1);
            Assert.Same(longClip, source.clip);
            Run(1.5f);
            Assert.True(source.isPlaying);
            Run(0.5f);
            Assert.False(source.isPlaying);
            Assert.Null(source.clip);

            player.Play("wave", 0);
            Assert.Same(shortClip, source.clip);
            // Pause holds through 1.5 s of run time, and UnPause after Stop does not restart the
            // clip.
            player.Pause();
            Run(1.5f);
            Assert.False(source.isPlaying);
            player.UnPause();
            Assert.True(source.isPlaying);
            player.Stop();
            player.UnPause();
            Assert.False(source.isPlaying);

            // Index 2 on a two-clip list and the unknown key "none" only log a line.
            player.Play("wave", 2);
            player.Play("none", 0);
            Assert.True(Logged("播放音频ID越界： 动画名：wave;   id: 2"));
            Assert.True(Logged("动画不存在： none"));
            // ToggleMute returns the new mute state: on, then off again.
            Assert.True(player.ToggleMute());
            Assert.False(player.ToggleMute());
        }

        [Fact]
        public void EffectPlayerCreatesPlaysAndStopsEffects()
        {
            GameObject actor = new GameObject("Actor");
            BaseEffectPlayer player = actor.AddComponent<BaseEffectPlayer>();
            GameObject prefab = new GameObject("Sparks");
            Child(prefab, "Particles").AddComponent<ParticleSystem>();
            Resources.Add("Sparks", prefab);
            List<EffectData> effects = new List<EffectData>();
            for (int i = 0; i < 2; i++)
            {
                effects.Add(new EffectData { m_EffData = new BaseEffData { m_EffectObj = prefab } });
            }
            // Both coroutines register under wave. The second, empty list is refused and logged,
            // so the two instances from the first list stay under the actor.
            player.StartCoroutine(player.InitEffect("wave", effects, actor.transform));
            player.StartCoroutine(player.InitEffect("wave", new List<EffectData>(), actor.transform));
            Run(0.3f);
            Assert.True(Logged("该动画数据已存在： wave"));
            Assert.Equal(2, actor.transform.childCount);
            Assert.Same(actor.transform, effects[1].m_EffData.m_Eff.transform.parent);
            ParticleSystem first = effects[0].m_EffData.m_Eff.GetComponentInChildren<ParticleSystem>();
            ParticleSystem second = effects[1].m_EffData.m_Eff.GetComponentInChildren<ParticleSystem>();

            // Reset leaves both effects stopped. Play by index then starts only that effect, and
            // Stop halts it again.
            player.Reset();
            Assert.False(first.IsAlive() || second.IsAlive());
            player.Play("wave", 1);
            Assert.True(second.IsAlive());
            Assert.False(first.IsAlive());
            player.Stop("wave", 1);
            Assert.False(second.IsAlive());

            // Index 2 and the unknown key "none" only log, with no effect started or stopped.
            player.Play("wave", 2);
            player.Stop("none", 0);
            Assert.True(Logged("播放特效ID越界： 动画名wave___________id：2"));
            Assert.True(Logged("动画未使用或者动画不存在： none"));
        }
    }
}
