/*
 * Checks small behaviour scripts one at a time by stepping engine time: a label that faces the
 * camera, timed destruction, destruction once particles die, a delayed clip start, and fireworks
 * that alternate bursts with pauses. Each test sets fields right after AddComponent and asserts
 * just before and just after the expected moment.
 */
using Common;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EngineScriptTests : EngineTest
    {
        [Fact]
        public void LookToCamFacesTheCameraWithoutRoll()
        {
            GameObject cam = MainCamera();
            cam.transform.eulerAngles = new Vector3(0, 30, 0);
            GameObject label = new GameObject("Label");
            label.AddComponent<LookToCam>();
            Engine.Step(0.1f);
            // A camera yaw of 30 gives the label a yaw of 30 + 180 = 210. With yaw 90 and roll 15
            // the label turns to 270 and takes none of the roll.
            AssertNear(new Vector3(0, 210, 0), label.transform.localEulerAngles);

            cam.transform.eulerAngles = new Vector3(0, 90, 15);
            Engine.Step(0.1f);
            AssertNear(new Vector3(0, 270, 0), label.transform.localEulerAngles);
        }

        [Fact]
        public void DestroyModelByTimeDestroysAfterItsTimeUnlessDisabled()
        {
            GameObject model = new GameObject("Model");
            model.AddComponent<DestroyModelByTime>().destroyTime = 1;
            GameObject kept = new GameObject("Kept");
            DestroyModelByTime keptScript = kept.AddComponent<DestroyModelByTime>();
            keptScript.destroyTime = 1;
            Run(0.5f);
            // Disabled at 0.5 s, so this one outlives its 1 s destroyTime.
            keptScript.enabled = false;

            Run(0.5f);
            // The model is still present at exactly 1.0 s and gone by 1.2 s.
            Assert.True(model);
            Run(0.2f);
            Assert.True(model == null);
            Assert.True(kept);
        }

        [Fact]
        public void DestroyParticleWaitsUntilTheParticlesAreDead()
        {
            GameObject effect = new GameObject("Effect");
            ParticleSystem particles = Child(effect, "Sparks").AddComponent<ParticleSystem>();
            effect.AddComponent<DestroyParticle>();
            Run(1);
            // The effect survives while its child system is alive, and it is destroyed in the step
            // after Stop.
            Assert.True(effect);

            particles.Stop();
            Engine.Step(0.1f);
            Assert.False(effect);
        }

        [Fact]
        public void PlaySelfAnimationByTimeStartsTheClipAfterPlayTime()
        {
            GameObject model = new GameObject("Model");
            Animation anim = model.AddComponent<Animation>();
            anim.AddClip(Clip("jump"), "jump");
            PlaySelfAnimationByTime script = model.AddComponent<PlaySelfAnimationByTime>();
            script.playTime = 1;
            script.animationName = "jump";

            Run(1);
            // Same pattern: not playing at playTime 1 s, and playing by 1.2 s.
            Assert.False(anim.IsPlaying("jump"));
            Run(0.2f);
            Assert.True(anim.IsPlaying("jump"));
        }

        [Fact]
        public void YanHuaCtrlAlternatesFireworksAndPauses()
        {
            GameObject go = new GameObject("YanHua");
            YanHuaCtrl ctrl = go.AddComponent<YanHuaCtrl>();
            ctrl.m_YanHuaSys = go.AddComponent<ParticleSystem>();
            ctrl.m_YanHuaAudio = go.AddComponent<AudioSource>();
            ctrl.playTime = 0.5f;
            ctrl.minPauseTime = 1;
            ctrl.MaxPauseTime = 2;

            // After 1 s the first 0.5 s burst is over. The loop then steps for up to 30 frames
            // until the next burst starts, which must happen between 1.05 and 2.25 s.
            Run(1);
            Assert.False(ctrl.m_YanHuaSys.IsAlive());
            int frames = 0;
            while (!ctrl.m_YanHuaSys.IsAlive() && frames < 30)
            {
                Engine.Step(0.1f);
                frames++;
            }
            Assert.InRange(Time.time, 1.05f, 2.25f);
            Assert.True(ctrl.m_YanHuaAudio.isPlaying);

            // A burst lasts playTime 0.5 s: alive after 0.4 s, and stopped with its audio after
            // 0.6 s.
            Run(0.4f);
            Assert.True(ctrl.m_YanHuaSys.IsAlive());
            Run(0.2f);
            Assert.False(ctrl.m_YanHuaSys.IsAlive());
            Assert.False(ctrl.m_YanHuaAudio.isPlaying);
        }
    }
}
