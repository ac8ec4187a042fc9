/*
 * Tests the scene scripts built around a model system inside a simulated engine. The scripts
 * covered are an animation playlist, car camera control, a car switch, trigger-driven animation
 * and path changes, random AI playback, named sounds and a video player. Each test builds its
 * objects with the Child and MagicModel helpers, advances frames with Engine.Step or Run, then
 * checks component state. Most tests take one frame before calling the scripts, so those calls act
 * on a scene that has already run once. The MagicModel trigger array is the shared state that
 * several scripts switch on and off by index.
 */
using System.IO;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SceneScriptTests : EngineTest
    {
        /// <summary>
        /// Adds a MagicModelSystem and fills TimeDelayEventSystem with the given number of fresh
        /// entries, so scripts that index triggers by number find an object in every slot; with
        /// zero the array is empty.
        /// </summary>
        static MagicModelSystem MagicModel(GameObject go, int triggers)
        {
            MagicModelSystem system = go.AddComponent<MagicModelSystem>();
            system.TimeDelayEventSystem = new MagicModelSystem.TimeDelayEventData[triggers];
            for (int i = 0; i < triggers; i++)
            {
                system.TimeDelayEventSystem[i] = new MagicModelSystem.TimeDelayEventData();
            }
            return system;
        }

        [Fact]
        public void AniPlayCtrlPushesEachEntryInTurn()
        {
            GameObject model = new GameObject("Model");
            MagicModelSystem system = MagicModel(model, 3);
            // The audio sources and the controller are children of the model, and the controller
            // is given no references, so the test expects it to reach them through this layout.
            AudioSource eventAudio = Child(model, "EventAudio").AddComponent<AudioSource>();
            AudioSource teachAudio = Child(model, "TeachAudio").AddComponent<AudioSource>();
            AniPlayCtrl ctrl = Child(model, "Ctrl").AddComponent<AniPlayCtrl>();
            AudioClip action = Sound("action");
            AudioClip teach = Sound("teach");
            ctrl.m_PlayAnimDatas = new[]
            {
                new AniPlayCtrl.PlayAnimData { m_Anim = "fly", m_ActionClip = action, m_TeachClip = teach, m_PlayTime = 4, m_Radius = 2, m_RotateCirle = 1, showIndexs = new[] { 0, 2 } },
                new AniPlayCtrl.PlayAnimData { m_Anim = "dive", m_TeachClip = Sound("teach2"), m_PlayTime = 6, m_Radius = 3, m_RotateCirle = 2, showIndexs = new[] { 1 } },
            };
            Engine.Step(0.1f);

            // The first call applies entry 0: its animation name, both clips, and trigger flags
            // for indices 0 and 2.
            ctrl.SetPlayAnimation();
            Assert.Equal("fly", system.AnimationSystem.EventAniName);
            Assert.Same(action, eventAudio.clip);
            Assert.Same(teach, teachAudio.clip);
            Assert.True(system.TimeDelayEventSystem[0].IsTriggerOnCollider && system.TimeDelayEventSystem[2].IsTriggerOnCollider);

            // Entry 1 has no action clip, and the event audio is expected to keep the earlier
            // "action" clip, while the radius changes to 3.
            ctrl.SetPlayAnimation();
            Assert.Equal("dive", system.AnimationSystem.EventAniName);
            Assert.Equal(3, system.RotateAroundSystem.Radius);
            Assert.Same(action, eventAudio.clip);
            // Only index 1 is listed for this entry, so the earlier flags on 0 and 2 are expected
            // to be cleared rather than left set.
            Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(system.TimeDelayEventSystem, e => e.IsTriggerOnCollider));

            // With two entries, the third call wraps back to entry 0.
            ctrl.SetPlayAnimation();
            Assert.Equal("fly", system.AnimationSystem.EventAniName);
        }

        [Fact]
        public void CarCtrlStopsTheCameraShortOfTheModelAndPausesTheLastCar()
        {
            // A main camera with a disabled child camera, the layout the car controller is
            // expected to work with.
            GameObject cam = MainCamera();
            Camera sonCamera = Child(cam, "SonCamera").AddComponent<Camera>();
            sonCamera.enabled = false;
            GameObject control = new GameObject("Control");
            MagicModelSystemControl systemControl = control.AddComponent<MagicModelSystemControl>();
            CarCtrl carCtrl = control.AddComponent<CarCtrl>();
            GameObject animal = new GameObject("Animal");
            MagicModelSystem animalSystem = MagicModel(animal, 0);
            animalSystem.RotateAroundSystem.Radius = 2;
            animalSystem.RotateAroundSystem.GlassRadius = 1;
            animalSystem.PathSystem.CameraTrackObj = Child(animal, "Track");
            // With the model at x 10, Radius 2 and GlassRadius 1 give the distances the camera
            // checks below rely on.
            animal.transform.position = new Vector3(10, 3, 0);
            Engine.Step(0.1f);

            carCtrl.SetModelSystem(animal);
            Engine.Step(0.1f);
            // The camera at the origin is 10 units away, far outside Radius 2, and is left where
            // it is.
            AssertNear(Vector3.zero, cam.transform.position);
            cam.transform.position = new Vector3(8.9f, 3, 0);
            Engine.Step(0.1f);
            // At 8.9 the camera is 1.1 units from the model, inside Radius 2, and is expected to
            // end exactly GlassRadius 1 away, at x 9.
            AssertNear(new Vector3(9, 3, 0), cam.transform.position);

            GameObject car = new GameObject("Car");
            MagicModel(car, 0).AnimalSystem.IsCar = true;
            // Selecting the animal and then a model flagged IsCar checks that the later selection
            // wins, and that with a car the same close camera is not moved.
            carCtrl.SetModelSystem(animal);
            carCtrl.SetModelSystem(car);
            cam.transform.position = new Vector3(8.9f, 3, 0);
            Engine.Step(0.1f);
            AssertNear(new Vector3(8.9f, 3, 0), cam.transform.position);

            CameraPathBezierAnimator path = car.AddComponent<CameraPathBezierAnimator>();
            car.GetComponent<MagicModelSystem>().PathSystem.Path = path;
            path.Play();
            carCtrl.lastCar = car;
            systemControl.LastCar = new GameObject("NextCar");
            // Pausing stops the path of the recorded last car, and the recorded car is then
            // replaced by the system control's LastCar.
            carCtrl.PauseLastCarAnim();
            Assert.False(path.isPlaying);
            Assert.Same(systemControl.LastCar, carCtrl.lastCar);
        }

        [Fact]
        public void CarSwitchSwapsTriggersAndTexture()
        {
            GameObject go = new GameObject("Switch");
            // The object stays inactive while the fields are assigned, so the activation below is
            // the first enable the script sees, with every field already set.
            go.SetActive(false);
            CarSwitch carSwitch = go.AddComponent<CarSwitch>();
            carSwitch.m_MagicModelSystem = MagicModel(new GameObject("Car"), 2);
            carSwitch.m_ShowTex = new GameObject("Screen").transform;
            Renderer screen = carSwitch.m_ShowTex.gameObject.AddComponent<MeshRenderer>();
            carSwitch.showTexs = new Texture[] { new Texture2D(), new Texture2D() };

            // Enabling sets trigger 1 on, trigger 0 off and shows texture 0; disabling below is
            // expected to swap all three.
            go.SetActive(true);
            Assert.False(carSwitch.m_MagicModelSystem.TimeDelayEventSystem[0].IsTriggerOnCollider);
            Assert.True(carSwitch.m_MagicModelSystem.TimeDelayEventSystem[1].IsTriggerOnCollider);
            Assert.Same(carSwitch.showTexs[0], screen.material.mainTexture);

            carSwitch.enabled = false;
            Assert.True(carSwitch.m_MagicModelSystem.TimeDelayEventSystem[0].IsTriggerOnCollider);
            Assert.False(carSwitch.m_MagicModelSystem.TimeDelayEventSystem[1].IsTriggerOnCollider);
            Assert.Same(carSwitch.showTexs[1], screen.material.mainTexture);
        }

        [Fact]
        public void TriggerChangeOverridesRestoresAndSwitchesPaths()
        {
            GameObject dog = new GameObject("Dog");
            Animation anim = dog.AddComponent<Animation>();
            anim.AddClip(Clip("run"), "run");
            anim.AddClip(Clip("slide"), "slide");
            MagicModelSystem system = MagicModel(dog, 0);
            // "run" is the animation that the second trigger is expected to restore.
            system.AnimationSystem.EventAniName = "run";
            CameraPathBezierAnimator oldPath = new GameObject("OldPath").AddComponent<CameraPathBezierAnimator>();
            oldPath.Play();
            system.PathSystem.Path = oldPath;
            TriggerChange change = dog.AddComponent<TriggerChange>();
            change.m_MagicModelSystem = system;
            change.nowAnim = "slide";
            change.huaSpeed = 3;

            // SendMessage stands in for a physics trigger, and the collider's object name selects
            // the reaction: IsDogTrigger_1 switches to nowAnim and sets the path speed to
            // huaSpeed, which is 3.
            dog.SendMessage("OnTriggerEnter", new GameObject("IsDogTrigger_1").AddComponent<BoxCollider>());
            Assert.Equal("slide", system.AnimationSystem.EventAniName);
            Assert.Equal(3, oldPath.pathSpeed);
            Assert.True(anim.IsPlaying("slide"));

            // IsDogTrigger_2 restores the earlier animation and a path speed of 1.
            dog.SendMessage("OnTriggerEnter", new GameObject("IsDogTrigger_2").AddComponent<BoxCollider>());
            Assert.Equal("run", system.AnimationSystem.EventAniName);
            Assert.Equal(1, oldPath.pathSpeed);
            Assert.True(anim.IsPlaying("run"));

            GameObject pathTrigger = new GameObject("DogPath_Trigger");
            PathCtrl pathCtrl = pathTrigger.AddComponent<PathCtrl>();
            pathCtrl.nowPath = new GameObject("NewPath").AddComponent<CameraPathBezierAnimator>();
            // A DogPath_Trigger object carrying a PathCtrl makes its nowPath the model's path and
            // starts it, while the old path stops.
            dog.SendMessage("OnTriggerEnter", pathTrigger.AddComponent<BoxCollider>());
            Assert.Same(pathCtrl.nowPath, system.PathSystem.Path);
            Assert.True(pathCtrl.nowPath.isPlaying);
            Assert.False(oldPath.isPlaying);
        }

        [Fact]
        public void PlayAICtrlPlaysRandomEntriesOneAtATime()
        {
            GameObject go = new GameObject("AI");
            PlayAICtrl ai = go.AddComponent<PlayAICtrl>();
            ai.m_Anim = go.AddComponent<Animation>();
            ai.m_playAudio = go.AddComponent<AudioSource>();
            string[] clips = { "walk", "run" };
            ai.animDatas = new PlayAICtrl.PlayAnimaData[2];
            for (int i = 0; i < 2; i++)
            {
                ai.m_Anim.AddClip(Clip(clips[i]), clips[i]);
                ai.animDatas[i] = new PlayAICtrl.PlayAnimaData { animStr = clips[i], playAudio = Sound(clips[i]), animTime = 0.5f, minRadom = 2, maxRadom = 3,
                    animPath = new GameObject("Path" + i).AddComponent<CameraPathBezierAnimator>() };
            }

            for (int round = 0; round < 4; round++)
            {
                Engine.Step(0.1f);
                // The index of the one playing path is used to check that the matching clip name
                // is the one animating.
                int playing = System.Array.FindIndex(ai.animDatas, d => d.animPath.isPlaying);
                Assert.Single(ai.animDatas, d => d.animPath.isPlaying);
                Assert.True(ai.m_Anim.IsPlaying(clips[playing]));
                Assert.True(ai.m_playAudio.isPlaying);

                // The clip is stopped by hand, and 0.8 s later it must still be stopped, so the
                // script is not expected to restart it within that span; the next round expects a
                // new pick about one second after the last.
                ai.m_Anim.Stop(clips[playing]);
                Run(0.8f);
                Assert.False(ai.m_Anim.IsPlaying(clips[playing]));
                Run(0.1f);
            }
        }

        [Fact]
        public void NamedSoundsPlayByTimeAndByAnimationEvent()
        {
            GameObject sound = new GameObject("Sound");
            // SoundControl has named child audio sources, which the sound scripts look up by
            // soundName.
            sound.AddComponent<SoundControl>();
            AudioSource boom = Child(sound, "Boom").AddComponent<AudioSource>();
            boom.volume = 0.2f;
            AudioSource bang = Child(sound, "Bang").AddComponent<AudioSource>();
            PlayEffectSoundByTime byTime = new GameObject("ByTime").AddComponent<PlayEffectSoundByTime>();
            byTime.startTime = 1;
            byTime.soundName = "Boom";
            PlayEffectSoundByTime disabled = new GameObject("Disabled").AddComponent<PlayEffectSoundByTime>();
            disabled.startTime = 1;
            disabled.soundName = "Bang";
            PlayEffectSoundInAnimation inAnimation = new GameObject("InAnimation").AddComponent<PlayEffectSoundInAnimation>();
            inAnimation.soundName = "Bang";
            Engine.Step(0.1f);
            // This component is disabled after one frame, so its one-second timer for "Bang" is
            // expected never to fire.
            disabled.enabled = false;

            // The first Step plus nine frames of 0.1 s make 1.0 s, and Boom is still silent; two
            // more frames reach 1.2 s, when it plays at volume 1 instead of its 0.2.
            Run(0.9f);
            Assert.False(boom.isPlaying);
            Run(0.2f);
            Assert.True(boom.isPlaying);
            Assert.Equal(1, boom.volume);
            Assert.False(bang.isPlaying);

            // PlaySound and StopSound are the animation-event messages that start and stop the
            // named source.
            inAnimation.SendMessage("PlaySound");
            Assert.True(bang.isPlaying);
            inAnimation.SendMessage("StopSound");
            Assert.False(bang.isPlaying);
        }

        [Fact]
        public void MoviePlayTrackControlOpensAndPlaysFromTheStart()
        {
            // The control is given no reference to this player, so the test relies on the control
            // finding it in the scene.
            MediaPlayer player = new GameObject("AVPro Video Media Player").AddComponent<MediaPlayer>();
            GameObject plane = new GameObject("VideoPlane");
            MeshRenderer mesh = plane.AddComponent<MeshRenderer>();
            mesh.enabled = false;
            MoviePlayTrackControl control = plane.AddComponent<MoviePlayTrackControl>();
            // A real temporary file serves as the video path that is opened and then deleted at
            // the end.
            string video = Path.GetTempFileName();
            Engine.Step(0.1f);

            control.SetMoviesPath(video);
            Assert.Equal(video, player.OpenedPath);
            Assert.True(player.IsPlaying);
            Run(1);
            // Reopening the same path after a second of playback is expected to restart it from
            // time 0.
            control.SetMoviesPath(video);
            Assert.Equal(0, player.CurrentTime);
            control.stop();
            Assert.False(player.IsPlaying);
            control.play();
            Assert.True(player.IsPlaying);

            // The plane's renderer is expected to stay off at 0.05 s and be on by 0.15 s after
            // openVideoPlane.
            control.openVideoPlane();
            Engine.Step(0.05f);
            Assert.False(mesh.enabled);
            Engine.Step(0.1f);
            Assert.True(mesh.enabled);
            File.Delete(video);
        }
    }
}
