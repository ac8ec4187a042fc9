/*
 * Runs the custom-template player end to end through the test engine. The constructor builds a
 * scene with a camera, course-ware control, actor, UI image manager and trigger prefab. It
 * registers prefabs under resource keys and writes a born-effect bundle into a temporary folder,
 * which becomes Application.dataPath. LoadTemplate writes the template JSON and its media into
 * that folder, hands the model data to the manager and calls OnReceivePath, then waits on a log
 * line. Each test then follows one path: the entrance effect, hotspot clicks with delayed items,
 * the clip preview buttons, the 4D model pose, and loading with no model data.
 */
using System.IO;
using System.Text;
using CustomTemplet;
using NetModel.Data;
using NetModel.Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class CustomTemplateTests : EngineTest
    {
        // Gives the model data that the package protection keeps back.
        class TestGameManager : GameManager
        {
            public void GiveModelData(Data_Nml data)
            {
                m_Data_Nml = data;
            }
        }

        /// <summary>
        /// The template has two hotspots. "Normal" hangs under Model/Ground with a 1 s openTime, a
        /// trigger scale of 2 and five items delayed 0, 0, 0.5, 0.5 and 3 s. "Sub" has no
        /// parentPath and a 0 s openTime, and the showName values of its two items, Jump and Page,
        /// appear as child objects of its trigger.
        /// </summary>
        const string k_Template = @"{""bornEffName"":""Stars"",""animInteractions"":[
{""interactionType"":""Normal"",""openTime"":1,""triggerPos"":{""x"":0,""y"":1,""z"":0},""triggerScale"":{""x"":2,""y"":2,""z"":2},""parentPath"":""Model/Ground"",""interactionDatas"":[
{""type"":""AudioPlay"",""delayTime"":0,""clipName"":""a.wav""},
{""type"":""AnimPlay"",""delayTime"":0,""animName"":""wave"",""animBackType"":true},
{""type"":""ImagePlay"",""delayTime"":0.5,""imageName"":""b.png""},
{""type"":""VideoPlay"",""delayTime"":0.5,""videoName"":""c.mp4""},
{""type"":""URLPlay"",""delayTime"":3,""url"":""https://example.com/""}]},
{""interactionType"":""Sub"",""openTime"":0,""triggerPos"":{""x"":1,""y"":0,""z"":0},""interactionDatas"":[
{""type"":""AnimPlay"",""delayTime"":0,""showName"":""Jump"",""animName"":""jump"",""animBackType"":false},
{""type"":""URLPlay"",""delayTime"":0,""showName"":""Page"",""url"":""https://example.org/""}]}]}";

        /// <summary>
        /// xUnit builds a new instance for each test, so each test writes into its own new
        /// temporary directory.
        /// </summary>
        readonly string m_Folder = Directory.CreateTempSubdirectory().FullName;
        readonly GameObject m_Camera;
        readonly GameObject m_ActorParent;
        readonly CustomActor m_Actor;
        readonly RawImage m_RawImage;
        readonly TestGameManager m_Manager;
        readonly BornEffect m_BornEffect;

        public CustomTemplateTests()
        {
            // Turned off here so the entrance test can watch frame tracking come back on once
            // bornTime has passed.
            Globals.TrackMgr.RunFrameTrack = false;
            // Moves the data path to the temporary folder, so the StreamingAssets bundle written
            // below sits under it.
            Application.dataPath = m_Folder;
            m_Camera = MainCamera();
            m_Camera.AddComponent<GyroGameUpdate>();
            new GameObject("GameControl").AddComponent<GameControl>();
            NewCourseWareControl courseWare = new GameObject("CourseWare").AddComponent<NewCourseWareControl>();
            // The template test expects ActorParent at this position, (0,0,3), after loading.
            courseWare.modelPosition = new Vector3(0, 0, 3);
            courseWare.modelEulerAngles = new Vector3(0, 180, 0);
            m_ActorParent = new GameObject("ActorParent");
            GameObject actor = Child(m_ActorParent, "Actor");
            m_Actor = actor.AddComponent<CustomActor>();
            Child(actor, "ImgPlayer").AddComponent<CustomUIImgPlayer>();
            GameObject managerObj = new GameObject("GameManager");
            Child(managerObj, "UI").AddComponent<UIImageManager>();
            m_RawImage = Child(managerObj.transform.Find("UI").gameObject, "Image").AddComponent<RawImage>();
            m_Manager = managerObj.AddComponent<TestGameManager>();
            GameObject trigger = new GameObject("Trigger");
            trigger.AddComponent<BoxCollider>();
            Child(trigger, "Flash");
            // The same trigger object is registered as the "Trigger" resource and also set as the
            // manager's trigger prefab.
            Resources.Add("Trigger", trigger);
            m_Manager.m_Prefab_Trigger = trigger;

            GameObject effect = new GameObject("StarsEffect");
            effect.AddComponent<AudioSource>();
            effect.AddComponent<ParticleSystem>();
            Resources.Add("StarsEffect", effect);
            // These values drive the entrance timing checked later: the sound starts at 0.2 s, the
            // actor clip "enter" at 0.5 s, and the effect ends after bornTime 1 s.
            m_BornEffect = new BornEffect { m_EffectObj = effect, m_ActorAnim = Clip("enter"), m_ActorAnimDelyTime = 0.5f, m_SoundDelyTime = 0.2f, bornTime = 1 };
            Resources.Add("BornEffects/Stars", m_BornEffect);
            // The bundle's bytes are the same "BornEffects/Stars" key that the BornEffect was
            // registered under just above, and the entrance test asserts that this exact instance
            // comes back.
            Write("StreamingAssets/Res_BornEffects/Stars/BornEffect_Android.unity3d", Encoding.UTF8.GetBytes("BornEffects/Stars"));
            Write("Model.nml", Encoding.ASCII.GetBytes("RSA protected model package"));
        }

        void Write(string path, byte[] bytes)
        {
            // Any missing parent folders are created first, because paths such as
            // Template/Audio/a.wav are nested.
            Directory.CreateDirectory(Path.GetDirectoryName(m_Folder + "/" + path));
            File.WriteAllBytes(m_Folder + "/" + path, bytes);
        }

        void WriteTemplate(string json)
        {
            // Writes the JSON with the audio clip a.wav and the image b.png that the template
            // names. c.mp4 is never written, and the tests only check the message that carries its
            // path.
            Write("Template/CustomData.nml", Encoding.UTF8.GetBytes(json));
            Write("Template/Audio/a.wav", AppGlobalsTests.Wav(8000, 8000));
            Write("Template/UIImage/b.png", new byte[8]);
        }

        /// <summary>
        /// Loads the template, with the model data when it is given; ends when the actor is idle.
        /// </summary>
        void LoadTemplate(Data_Nml data, string json = k_Template)
        {
            WriteTemplate(json);
            // The data, or null, is handed over before OnReceivePath, so the manager already holds
            // it when loading starts.
            m_Manager.GiveModelData(data);
            m_Manager.OnReceivePath(m_Folder + "/Model.nml", "file://" + m_Folder + "/Template", "");
            // The test fails here if the expected log line never appears.
            Assert.True(RunUntil(() => Logged("OK=====124")));
            Engine.Step(0.1f);
        }

        BaseAvatar Avatar
        {
            // Looked up on each access, because the avatar is created under the actor during
            // loading and not in the constructor.
            get { return m_Actor.GetComponentInChildren<BaseAvatar>(); }
        }

        [Fact]
        public void TemplateLoadPlacesTheModelAndPlaysTheEntrance()
        {
            LoadTemplate(NetModelTests.ModelData());
            Assert.Same(m_BornEffect, m_Manager.m_PreProcessorData.bornEffData.GetBornEffect());
            // Tirgger_0 sits under Model/Ground because the first hotspot names that parentPath.
            // Tirgger_1 has no parentPath and sits directly under the actor.
            Assert.NotNull(m_Actor.transform.Find("Model/Ground/Tirgger_0"));
            Assert.NotNull(m_Actor.transform.Find("Tirgger_1"));
            AssertNear(new Vector3(2, 2, 2), m_Actor.transform.Find("Model/Ground/Tirgger_0").localScale);
            Assert.IsType<CustomAvatar>(Avatar);
            // The model sits at the actor's origin, while ActorParent takes the course-ware
            // position (0,0,3).
            AssertNear(Vector3.zero, Avatar.transform.localPosition);
            AssertNear(new Vector3(0, 0, 3), m_ActorParent.transform.position);
            Assert.Equal("root0", Avatar.m_CurrentTrigger);

            AudioSource effectSound = m_ActorParent.transform.Find("StarsEffect(Clone)").GetComponent<AudioSource>();
            Animation entrance = m_Actor.GetComponent<Animation>();
            // Traces the BornEffect timeline. The effect sound must start within 0.3 s (delay
            // 0.2). The enter clip must not play yet, then start within the next 0.5 s (delay
            // 0.5). Frame tracking must resume within 1.2 s (bornTime 1). After that the effect
            // clone is destroyed and the Animation component is removed from the actor.
            Assert.True(RunUntil(() => effectSound.isPlaying, 0.3f));
            Assert.False(entrance.IsPlaying("enter"));
            Assert.True(RunUntil(() => entrance.IsPlaying("enter"), 0.5f));
            Assert.False(Globals.TrackMgr.RunFrameTrack);
            Assert.True(RunUntil(() => Globals.TrackMgr.RunFrameTrack, 1.2f));
            Assert.False(effectSound);
            Assert.Null(m_Actor.GetComponent<Animation>());
        }

        [Fact]
        public void HotspotsPlayTheirItems()
        {
            LoadTemplate(NetModelTests.ModelData());
            // Waits 3 s so the Normal hotspot's 1 s openTime has passed before the first click.
            Run(3);
            GameObject normal = m_Actor.transform.Find("Model/Ground/Tirgger_0").gameObject;
            Assert.True(Engine.Click(normal));
            Engine.Step(0.1f);
            // A second click 0.1 s later is refused, because the hotspot stays closed while its
            // items play.
            Assert.False(Engine.Click(normal));
            Assert.Equal("wave", Avatar.m_CurrentTrigger);
            // The template's audio plays on the actor's second AudioSource.
            AudioSource actorAudio = m_Actor.gameObject.GetComponents<AudioSource>()[1];
            Assert.True(actorAudio.isPlaying);
            Assert.Equal("a.wav", actorAudio.clip.name);
            // Moves past the 0.5 s delay of the image and video items.
            Run(0.5f);
            Assert.Equal("b.png", m_RawImage.texture.name);
            Assert.Equal("PlayKnowledageVideo " + m_Folder + "/Template/Video/c.mp4", GameInteraction.LastMessage);

            // Going back to idle does not stop the audio, and the hotspot stays closed until its 1
            // s openTime has passed again.
            Avatar.SendMessage("BackToIdle");
            Assert.Equal("root0", Avatar.m_CurrentTrigger);
            Assert.True(actorAudio.isPlaying);
            Assert.False(Engine.Click(normal));
            Run(1);
            Assert.True(Engine.Click(normal));
            // The 3.1 s run covers the URL item's 3 s delay. Across two clicks the webview line is
            // logged exactly once, not once per click.
            Run(3.1f);
            Assert.Single(Engine.Logs.FindAll(line => line == "[App] PlayKnowledageWebview https://example.com/"));

            GameObject sub = m_Actor.transform.Find("Tirgger_1").gameObject;
            // Each child button of Sub refuses a click in the same frame the hotspot opens and
            // accepts one after a 0.1 s step.
            Avatar.SendMessage("BackToIdle");
            Run(0.2f);
            Assert.True(Engine.Click(sub));
            Assert.False(Engine.Click(sub.transform.Find("Page").gameObject));
            Engine.Step(0.1f);
            Assert.True(Engine.Click(sub.transform.Find("Page").gameObject));
            Engine.Step(0.1f);
            Assert.Equal("PlayKnowledageWebview https://example.org/", GameInteraction.LastMessage);
            // Page opens a web view without changing the trigger. Jump is closed again afterwards
            // until Sub is clicked once more, and then it sets the trigger "jump".
            Assert.Equal("root0", Avatar.m_CurrentTrigger);
            Assert.False(Engine.Click(sub.transform.Find("Jump").gameObject));
            Assert.True(Engine.Click(sub));
            Engine.Step(0.1f);
            Assert.True(Engine.Click(sub.transform.Find("Jump").gameObject));
            Engine.Step(0.1f);
            Assert.Equal("jump", Avatar.m_CurrentTrigger);
        }

        [Fact]
        public void PreviewBuildsOneButtonPerClip()
        {
            // The preview prefabs are registered under CustomModel/ keys, and the button template
            // carries a RectTransform, a Button and a child Text label.
            GameObject canvas = new GameObject("CanvasPreview");
            GameObject button = new GameObject("ButtonPreview");
            button.AddComponent<RectTransform>();
            button.AddComponent<Button>();
            Child(button, "Label").AddComponent<Text>();
            Resources.Add("CustomModel/CanvasPreview", canvas);
            Resources.Add("CustomModel/ButtonPreview", button);
            m_Manager.GiveModelData(NetModelTests.ModelData());

            // Preview loads from the model path alone, with no template, and switches the
            // course-ware to TwoStageNode.
            m_Manager.OnReceivePremodelPath(m_Folder + "/Model.nml");
            Assert.True(RunUntil(() => GameObject.Find("CanvasPreview(Clone)") != null));
            Assert.Equal(NewCourseWareModes.TwoStageNode, GameGlobal.m_NewCourseWareControl.courseWareMode);
            AssertNear(new Vector3(0, 0, 3), m_ActorParent.transform.position);
            Assert.Equal("RemoveCWModelLoadingView", GameInteraction.LastMessage);
            Transform buttons = GameObject.Find("CanvasPreview(Clone)").transform;
            // The three clips root0, wave and jump yield two buttons named after their clips: wave
            // at y -100 and jump at y -300, 200 apart.
            Assert.Equal(2, buttons.childCount);
            RectTransform jump = (RectTransform)buttons.Find("jump");
            Assert.Equal(-300, jump.anchoredPosition.y);
            Assert.Equal(-100, ((RectTransform)buttons.Find("wave")).anchoredPosition.y);

            Engine.Step(0.1f);
            jump.GetComponent<Button>().onClick.Invoke();
            Assert.Equal("jump", Avatar.m_CurrentTrigger);
        }

        [Fact]
        public void FourDModelFacesTheCameraAndTakesItsPoses()
        {
            // With a camera yaw of 300, the model must land at the camera yaw times (0,-0.5,5) and
            // turn to 300 + 180 = 480, which is 120, to face the camera. Its scale of 3 is reset
            // to one.
            m_Camera.transform.eulerAngles = new Vector3(0, 300, 0);
            Vector3 eye = new Vector3(1, 1.5f, -2);
            GameObject model = new GameObject("FourD");
            model.transform.localScale = new Vector3(3, 3, 3);

            m_Manager.Init_Model(model);
            Run(0.3f);
            SetModelTransform pose = model.GetComponent<SetModelTransform>();
            AssertNear(new Vector3(0, -0.5f, 5), pose.pos);
            Assert.False(pose.setIsSupportGyro);
            // The 4D model gets gesture mode 3 and a pose without gyro support, while the SDK
            // switches to gyro tracking mode.
            Assert.Equal(3, model.GetComponent<GestureControlForARGyro>().GestureMode);
            Assert.True(GameGlobal.m_mxrsdkfunction.IsGyroTrackingMode);
            AssertNear(Quaternion.Euler(0, 300, 0) * new Vector3(0, -0.5f, 5), model.transform.position);
            Assert.Equal(120, model.transform.eulerAngles.y, 3);
            AssertNear(Vector3.one, model.transform.localScale);

            m_Camera.transform.position = eye;
            // With the camera at eye, the pose puts the model at eye plus the camera yaw times
            // (1,0,4), with yaw 90 taken from the given euler angles.
            m_Manager.StartCoroutine(m_Manager.SetModelTransfromPos(new Vector3(0, 90, 0), new Vector3(1, 0, 4)));
            Run(0.3f);
            Assert.Equal(90, model.transform.eulerAngles.y, 3);
            AssertNear(eye + Quaternion.Euler(0, 300, 0) * new Vector3(1, 0, 4), model.transform.position);

            // Reset leaves the model's local euler angles at the last pose, (0,90,0).
            m_Manager.Reset();
            AssertNear(new Vector3(0, 90, 0), model.transform.localEulerAngles);
            m_Manager.StartCoroutine(m_Manager.SetModelTransformPosAndScale2(model, true, Vector3.zero, new Vector3(0, 0, 2), new Vector3(2, 2, 2)));
            // The scale is already (2,2,2) before any Run, so it is applied when StartCoroutine
            // starts. The camera returns to the origin before Run, yet the expected position still
            // uses eye, so the offset comes from the camera pose at the time of the call.
            AssertNear(new Vector3(2, 2, 2), model.transform.localScale);
            m_Camera.transform.position = Vector3.zero;
            Run(0.2f);
            AssertNear(eye + Quaternion.Euler(0, 300, 0) * new Vector3(0, 0, 2), model.transform.position);
        }

        [Fact]
        public void RefusedPackageStillLoadsInteractionAudioAndHotspots()
        {
            // The same 16000-byte buffer is written both as m.mp3 and as fake.wav, so a .wav name
            // on non-WAV content gets tested.
            byte[] mp3 = new byte[16000];
            mp3[0] = 0xFF;
            mp3[1] = 0xFB;
            mp3[2] = 0x90;
            Write("Template/Audio/m.mp3", mp3);
            Write("Template/Audio/fake.wav", mp3);
            // This load has null model data, an empty bornEffName and a single hotspot with no
            // parentPath and an openTime of 0.
            LoadTemplate(null, @"{""bornEffName"":"""",""animInteractions"":[{""interactionType"":""Normal"",""openTime"":0,""interactionDatas"":[
                {""type"":""AudioPlay"",""clipName"":""a.wav""},{""type"":""AudioPlay"",""clipName"":""m.mp3""},{""type"":""AudioPlay"",""clipName"":""fake.wav""}]}]}");
            // Clip lengths in item order are a.wav 0.5 s, m.mp3 1 s and fake.wav 1 s. The
            // .wav-named copy loads like the mp3 but keeps its own file name.
            float[] lengths = m_Manager.m_CustomData.animInteractions[0].interactionDatas.ConvertAll(d => ((InteractionData_AudioPlay)d).GetClip().length).ToArray();
            Assert.Equal(new[] { 0.5f, 1f, 1f }, lengths);
            Assert.Equal("fake.wav", ((InteractionData_AudioPlay)m_Manager.m_CustomData.animInteractions[0].interactionDatas[2]).GetClip().name);
            // Loading continues after the missing model data is logged, and Tirgger_0 under the
            // actor accepts a click within 0.2 s.
            Assert.True(Logged("No model data to load"));
            Assert.True(RunUntil(() => Engine.Click(m_Actor.transform.Find("Tirgger_0").gameObject), 0.2f));
        }
    }
}
