/*
 * Loads a custom interactive template and its model, then wires up tap triggers that play
 * animations, audio, images, video or web pages on the actor. startLoad is the main pipeline: it
 * downloads the template data, the encoded model bundle, the interaction media and the born effect
 * in that order, then builds triggers, idles the actor and plays the entrance.
 * StartLoadPreviewModel is a lighter path that loads only the model and adds one button per
 * animation clip. The loaded data sits in fields that later playback reads, so loading must finish
 * before any trigger is tapped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

using UnityEngine.UI;
using NetModel.Resource;
using NetModel.Data;
using NetModel.Player;
using DG.Tweening;
using Common;
using GloBalScript;

namespace CustomTemplet
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Init, so the GameManager initialized last is the one every caller reaches.
        /// </summary>
        public static GameManager _Instance { get; protected set; }
        /// <summary>
        /// Cloned once for every trigger that InitTrigger_Normal or InitTrigger_Sub builds.
        /// </summary>
        public GameObject m_Prefab_Trigger;
        public CustomActor m_Actor { get; protected set; }
        public PreProcessData m_PreProcessorData { get; protected set; }
        public Data_Nml m_Data_Nml { get; protected set; }
        public CustomData m_CustomData { get; protected set; }

        /// <summary>
        /// Assigned only by Init_Model. Reset and SetModelTransfromPos read it, so they need
        /// Init_Model to have run first.
        /// </summary>
        private GameObject fourDModel = null;
        private GyroGameUpdate m_gyrogameupdate;
        /// <summary>
        /// Set by startLoad and read by PlayInteraction_Video to find video files.
        /// </summary>
        private string ResRootPath;

        private Vector3 modelPosition = new Vector3(0, 0.2f, 5);
        private Vector3 modelEulerAngles = new Vector3(0, 180, 0);

        void Awake()
        {
            Init();
        }

        /// <summary>
        /// Needs a scene object named "Actor" that carries CustomActor, and a main camera with
        /// GyroGameUpdate; otherwise the lookups here throw. The actor's image player is given the
        /// image manager before the manager's own Init runs.
        /// </summary>
        public void Init()
        {
            _Instance = this;

            m_Actor = GameObject.Find("Actor").GetComponent<CustomActor>();
            m_gyrogameupdate = Camera.main.GetComponent<GyroGameUpdate>();
            UIImageManager imgMgr = transform.GetComponentInChildren<UIImageManager>();
            m_Actor.GetComponentInChildren<CustomUIImgPlayer>().Init(imgMgr);
            imgMgr.Init();
        }

        IEnumerator TestLoad()
        {
            // Builds editor-side paths under Application.dataPath/Resources_Edit and runs the full
            // load with them.
            string modelPath = string.Format("{0}/{1}/{2}/{3}", Application.dataPath, "Resources_Edit", GlobalPath.s_Path_Bundle, GlobalPath.s_Name_Bundle);
            string customTempletPath = string.Format("{0}/{1}/{2}", Application.dataPath, "Resources_Edit", "CustomTemplete");

            yield return StartCoroutine(startLoad(modelPath, customTempletPath, m_Actor));
        }

        /// <summary>
        /// Main load pipeline. Any failed download of the template data or the model file ends the
        /// coroutine early, and later steps do not run.
        /// </summary>
        public IEnumerator startLoad(string nmlPath, string customTempletePath,CustomActor actor)
        {
            //1，下载Nml文件，从Nml里读取模板数据、得到查询引擎上下文ModelContext数据（模型、动作的下载信息）
             Debug.Log("startLoad_DataPath:  " + customTempletePath + "/" + Common.GenelDefine.s_DataName_Custom);

             ResRootPath = customTempletePath.Substring(7, customTempletePath.Length - 7) + "/" + Common.GenelDefine.s_CustomVideoPath;

             CustomWWW customDataWWW = new CustomWWW(customTempletePath + "/" + Common.GenelDefine.s_DataName_Custom);
             yield return customDataWWW.www;
            // A template download error stops the load before any model or media is fetched.
            if (!string.IsNullOrEmpty(customDataWWW.www.error))
            {
                 Debug.LogError("Load Custom Templet Data Error: " + customDataWWW.www.error);
                customDataWWW.Dispose();
                yield break;
            }
             // Parses the downloaded text into the template model. Its animInteractions list
             // drives both the media loading and the trigger building below.
             m_CustomData = CustomData.Json2CustomData(customDataWWW.www.text);
             customDataWWW.Dispose();

            AssetBundle nmlBundle = null;
            Debug.Log("startLoad_nmlPath:  " + nmlPath);
             CustomWWW nmlDataWWW = new CustomWWW(nmlPath);
             yield return nmlDataWWW.www;
            if (!string.IsNullOrEmpty(nmlDataWWW.www.error))
            {
                 Debug.Log("Load Data_Nml Error: " + nmlDataWWW.www.error);
                nmlDataWWW.Dispose();
                yield break;
            }
            byte[] nmlBytes = nmlDataWWW.www.bytes;
            // The bundle is built only when both ByteHelper calls return true, and both work on
            // the byte array in place. Otherwise m_Data_Nml keeps its previous value and loading
            // carries on.
            if (ByteHelper.DefineIsRSA(ref nmlBytes) && ByteHelper.DecodeBytes(ref nmlBytes))
            {
                AssetBundleCreateRequest abcr = AssetBundle.CreateFromMemory(nmlBytes);
                yield return abcr;
                nmlBundle = abcr.assetBundle;
                 m_Data_Nml = nmlBundle.mainAsset as Data_Nml;
                 // Unload(false) frees the bundle itself but keeps the already-loaded Data_Nml
                 // asset alive.
                 nmlBundle.Unload(false);
            }
             nmlDataWWW.Dispose();

            //2，根据模板信息、Nml数据，实例化模板角色、预处理器数据
             m_PreProcessorData = PreProcessData.GetPreProcessData();

             yield return StartCoroutine(ResourcesManager._Instance.LoadNetworkResources<CustomAvatar>(m_Data_Nml, m_Actor));//加入模型到actor上、动画表生成和添加到模型上
           
            //3，加载互动资源文件（音频、图片）
             yield return StartCoroutine(LoadArtResForInteraction(m_CustomData, customTempletePath));
            //4，加载出生特效文件
            string bornEffectPath = string.Format("{0}/{1}", Application.streamingAssetsPath, "Res_BornEffects");
            Debug.Log("===bornEffectPath===" + bornEffectPath);
             // With effName "Fire" the bundle path is
             // <streamingAssets>/Res_BornEffects/Fire/BornEffect_Android.unity3d.
             yield return StartCoroutine(LoadBornEffect(bornEffectPath, m_PreProcessorData.bornEffData));
            Debug.Log("OK=====124");

            //5，初始化触发器
            this.InitTriggers(m_CustomData.animInteractions);

            //6，角色待机
            m_Actor.BackToIdle_Custom();

            //7，播放或显示出生特效
            StartCoroutine(InitActor_New());
        }

        public IEnumerator StartLoadPreviewModel(string u3dModelPath)
        {
            // Yielding any plain value such as 1 waits exactly one frame before the download
            // starts.
            yield return 1;
            AssetBundle nmlBundle = null;
            Debug.Log("===u3dModelPath==="+u3dModelPath);
	        CustomWWW nmlDataWWW = new CustomWWW(u3dModelPath);
            yield return nmlDataWWW.www;
            if (!string.IsNullOrEmpty(nmlDataWWW.www.error))
            {
                Debug.Log("Load Data_Nml Error: " + nmlDataWWW.www.error);
                nmlDataWWW.Dispose();
                yield break;
            }
            byte[] nmlBytes = nmlDataWWW.www.bytes;
            // Same decoding step as startLoad: the model is read only if both ByteHelper calls
            // succeed.
            if (ByteHelper.DefineIsRSA(ref nmlBytes) && ByteHelper.DecodeBytes(ref nmlBytes))
            {
                AssetBundleCreateRequest abcr = AssetBundle.CreateFromMemory(nmlBytes);
                yield return abcr;
                nmlBundle = abcr.assetBundle;
                m_Data_Nml = nmlBundle.mainAsset as Data_Nml;
                nmlBundle.Unload(false);
            }
            nmlDataWWW.Dispose();

            yield return StartCoroutine(ResourcesManager._Instance.LoadNetworkResources<CustomAvatar>(m_Data_Nml, m_Actor));//加入模型到actor上、动画表生成和添加到模型上
            GameObject actorParent = m_Actor.transform.parent.gameObject;
            // Resets the actor's local offset and scale before the course-ware control repositions
            // its parent.
            m_Actor.transform.localPosition =Vector3.zero;
            m_Actor.transform.localScale = Vector3.one;
            GameObject player = m_Actor.transform.GetComponentInChildren<BaseAvatar>().gameObject;
            player.transform.localPosition = Vector3.zero;
            // The mode is set before Init_ModelTransform, which then places the actor's parent.
            GameGlobal.m_NewCourseWareControl.courseWareMode = NewCourseWareModes.TwoStageNode;
            GameGlobal.m_NewCourseWareControl.Init_ModelTransform(actorParent);
            Debug.Log("==InitActor_New==1="+m_Actor.transform.eulerAngles+"=="+m_Actor.transform.position+"=="+m_Actor.transform.localEulerAngles);
            yield return 1;
            GameInteraction.MsgRemoveCWModelLoadingView();
            Debug.Log("===m_Data_Nml.animClipInfoDatas==="+m_Data_Nml.animClipInfoDatas.Count);
            m_Actor.BackToIdle_Custom();
            // Run last, once animClipInfoDatas has been filled by the model load.
            BuildBtn();
        }

        public void OnClickPreviewBtn(GameObject button)
        {
            Debug.Log("button.name===="+button.name);
            // Plays the clip whose name matches the button name, since BuildBtn names each button
            // after its clip.
            m_Actor.PlayAnimation(false, button.name);
        }
        /// <summary>
        /// Each call adds a new canvas. Buttons stack 200 units apart from y = -100, so clip 0 sits
        /// at (150, -100) and clip 2 at (150, -500). Nothing is built when the clip list is null or
        /// empty.
        /// </summary>
        public void BuildBtn()
        {
            GameObject canvasPrefab = Resources.Load("CustomModel/CanvasPreview") as GameObject;
            GameObject buttonPrefab = Resources.Load("CustomModel/ButtonPreview") as GameObject;
            GameObject myCanvas = Instantiate(canvasPrefab);
            if (m_Data_Nml.animClipInfoDatas != null && m_Data_Nml.animClipInfoDatas.Count != 0)
            {
                for (int i = 0; i < m_Data_Nml.animClipInfoDatas.Count; i++)
                {
                    GameObject target = Instantiate(buttonPrefab);
                    target.transform.SetParent(myCanvas.transform);
                    target.name = m_Data_Nml.animClipInfoDatas[i].animClipName;
                    Debug.Log(target.name);
                    target.GetComponent<RectTransform>().anchoredPosition = new Vector3(150.0f,  - 100.0f- 200.0f * i,
                        0);
                    target.GetComponent<RectTransform>().localScale = Vector3.one;
                    target.GetComponentInChildren<Text>().text = target.name;
                    // target is declared inside the loop, so each listener captures its own button
                    // and not the last one.
                    target.GetComponent<Button>().onClick.AddListener(delegate()
                    {
                        OnClickPreviewBtn(target); 
                    });
                }
            }
        }
        /// <summary>
        /// 加载互动资源文件
        /// </summary>
        IEnumerator LoadArtResForInteraction(CustomData customData, string interactionResPath)
        {
            // Downloads run one at a time in list order. Items that are neither audio nor image
            // are skipped here.
            foreach (AnimInteraction animInteraction in customData.animInteractions)
            {
                for (int j = 0; j < animInteraction.interactionDatas.Count; j++)
                {
                    var interactionData = animInteraction.interactionDatas[j];
                    if (interactionData is InteractionData_AudioPlay)
                    {
                        yield return StartCoroutine(LoadAudioClip_Inter(interactionResPath, (InteractionData_AudioPlay)interactionData));
                    }
                    if (interactionData is InteractionData_ImagePlay)
                    {
                        yield return StartCoroutine(LoadImage_Inter(interactionResPath, (InteractionData_ImagePlay)interactionData));
                    }
                }
            }
        }

        IEnumerator LoadAudioClip_Inter(string interResPath, InteractionData_AudioPlay interaction)
        {
            // An item with no clip name is left with no clip.
            if (string.IsNullOrEmpty(interaction.clipName)) { yield break; }
            string clipPath = string.Format("{0}/{1}/{2}", interResPath, GenelDefine.s_CustomDubbingPath, interaction.clipName);
            Debug.Log("==clipPath=="+clipPath);
            CustomWWW www = new CustomWWW(clipPath);
            yield return www.www;
            if (!string.IsNullOrEmpty(www.www.error))
            {
                Debug.LogError("Load Audio Clip of Interaction is Error: " + www.www.error);
                www.Dispose();
                yield break;
            }
            AudioClip clip = null;
            // The extension check ignores case, so "Hi.MP3" and "hi.Wav" both match. Because
            // clipPath ends with clipName, the two checks look at the same suffix.
            if (interaction.clipName.ToLower().EndsWith(".mp3"))
            {
                clip = www.www.audioClip;
            }
            else if (clipPath.ToLower().EndsWith(".wav"))
            {
                Debug.Log("=EndsWith wav=");
                clip = www.www.GetAudioClip(false, false, AudioType.WAV);
                // A .wav file whose WAV decode gives a zero-length clip is decoded again as MPEG.
                if (clip.length == 0.0f) 
                {
                    clip = www.www.GetAudioClip(false, false, AudioType.MPEG);
                }
            }

            Debug.Log("=interaction.clipName=" + interaction.clipName);
            // Any extension other than .mp3 or .wav leaves clip null: the item keeps no clip.
            if (clip == null)
            {
                www.Dispose();
                yield break;
            }
            // Named after the file so that PlayInteraction_Audio's log shows it. SetClip stores it
            // for GetClip to return at playback.
            clip.name = interaction.clipName;
            Debug.Log("=clip.length=" + clip.length);
            Debug.Log("=www.www.bytes.Length=" + www.www.bytes.Length);
            interaction.SetClip(clip);
            www.Dispose();
        }

        IEnumerator LoadImage_Inter(string interResPath, InteractionData_ImagePlay interaction)
        {
            // An item with no image name is left with no image.
            if (string.IsNullOrEmpty(interaction.imageName)) { yield break; }
            string imagePath = string.Format("{0}/{1}/{2}", interResPath, GenelDefine.s_CustomImagePath, interaction.imageName);
            CustomWWW www = new CustomWWW(imagePath);
            yield return www.www;
            if (!string.IsNullOrEmpty(www.www.error))
            {
                Debug.LogError("Load Image of Interaction is Error: " + www.www.error);
                www.Dispose();
                yield break;
            }
            Texture2D tex = www.www.texture;
            // The texture is named after its file before being stored on the item for GetImage.
            tex.name = interaction.imageName;
            interaction.SetImage(tex);
            www.Dispose();
        }

        /// <summary>
        /// 加载出生特效
        /// </summary>
        IEnumerator LoadBornEffect(string bornEffPath, PreProcessData.BornEffData bornEffData)
        {
            AssetBundle ab = null;
            // With no effect selected nothing is loaded, so GetBornEffect later returns null and
            // InitActor_New skips the effect.
            if (string.IsNullOrEmpty(bornEffData.effName))
            {
                Debug.Log("No Born Effect Selected!");
                yield break;
            }
            string effPath = string.Format("{0}/{1}/{2}", bornEffPath, bornEffData.effName, GenelDefine.BornEffectName);
            Debug.Log("=====effPath====" + effPath);
            CustomWWW www = new CustomWWW(effPath);
            yield return www.www;
            if (!string.IsNullOrEmpty(www.www.error))
            {
                Debug.LogError("Load Born Effect Error: " + www.www.error);
                www.Dispose();
                yield break;
            }
            ab = www.www.assetBundle;
            BornEffect bornEffect = ab.mainAsset as BornEffect; 
            // The bundle is unloaded with false after the BornEffect is stored, which keeps that
            // asset usable.
            bornEffData.SetBornEffect(bornEffect);
            www.Dispose(); 
            ab.Unload(false);
        }
        /// <summary>
        /// 播放出生特效
        /// </summary>
        IEnumerator InitActor_New()
        {
            // Removes the loading view, shows the reset button and puts the avatar at the actor's
            // origin before placing the model.
            GameInteraction.MsgRemoveCWModelLoadingView();
            GameInteraction.MsgActiveResetButton();
            GameObject actorParent = m_Actor.transform.parent.gameObject;
            GameObject player = m_Actor.transform.GetComponentInChildren<BaseAvatar>().gameObject;
            player.transform.localPosition = Vector3.zero;
            GameGlobal.m_NewCourseWareControl.Init_ModelTransform(actorParent);
            Debug.Log("==InitActor_New==1="+actorParent.transform.eulerAngles+"=="+actorParent.transform.position+"=="+m_Actor.transform.localEulerAngles+"=="+Camera.main.transform.position);

            // One frame for the placement to take effect before the effect is spawned.
            yield return 1;
            // Without a born effect (none selected, or its download failed) the actor is already
            // idle, so the entrance ends with frame tracking on.
            if (m_PreProcessorData.bornEffData.GetBornEffect() == null)
            {
                Globals.TrackMgr.RunFrameTrack = true;
                yield break;
            }
            // Spawned at the actor parent's pose, then parented and zeroed so it follows that
            // parent.
            GameObject effInstance = Instantiate(m_PreProcessorData.bornEffData.GetBornEffect().m_EffectObj, actorParent.transform.position, actorParent.transform.rotation) as GameObject;
            effInstance.transform.SetParent(actorParent.transform);
            effInstance.transform.localPosition = Vector3.zero;
            effInstance.transform.localEulerAngles = Vector3.zero;

            // Reuses an existing Animation component or adds one. The clip is registered under its
            // own name and set as the default, so Play() with no name plays it.
            Animation anim_Actor = m_Actor.gameObject.GetComponent<Animation>();
            if (!anim_Actor)
            {
                anim_Actor = m_Actor.gameObject.AddComponent<Animation>();
            }
            AnimationClip bornEffAnim = m_PreProcessorData.bornEffData.GetBornEffect().m_ActorAnim;
            anim_Actor.AddClip(bornEffAnim, bornEffAnim.name);
            anim_Actor.clip = bornEffAnim;
            Debug.Log("==InitActor_New==2="+actorParent.transform.eulerAngles+"=="+actorParent.transform.position+"=="+m_Actor.transform.localEulerAngles+"=="+Camera.main.transform.position);

            // A GameObject is not a yield instruction, so this waits one frame.
            yield return effInstance;

            float animTime = m_PreProcessorData.bornEffData.GetBornEffect().m_ActorAnimDelyTime;
            float soundTime = m_PreProcessorData.bornEffData.GetBornEffect().m_SoundDelyTime;

            // The sound timer and the animation timer both start here and run in parallel. With
            // soundTime 0.2, animTime 0.5 and bornTime 3, the sound starts at 0.2 s, the animation
            // at 0.5 s and cleanup runs at 3 s. With bornTime 0.3, the clamp to zero makes cleanup
            // follow the animation start at once.
            effInstance.transform.GetComponentInChildren<AudioSource>().PlayDelayed(soundTime);
            yield return new WaitForSeconds(animTime);
            anim_Actor.Play();
            float bornTime = m_PreProcessorData.bornEffData.GetBornEffect().bornTime;

            yield return new WaitForSeconds(Mathf.Clamp(bornTime - animTime, 0, float.PositiveInfinity));
            // Removes the Animation component even when it was already on the actor before the
            // entrance.
            Destroy(anim_Actor);
            Destroy(effInstance);
            m_Actor.BackToIdle_Custom();
            // Frame tracking starts half a second after the actor returns to idle.
            yield return  new WaitForSeconds(0.5f);
            Globals.TrackMgr.RunFrameTrack = true;
            Debug.Log("==InitActor_New==3=" + actorParent.transform.eulerAngles + "==" + actorParent.transform.position + "==" + m_Actor.transform.localEulerAngles + "==" + Camera.main.transform.position);

        }

        public void DestroyPrefabs()
        {
           
        }
        /// <summary>
        /// 初始化触发器
        /// </summary>
        protected void InitTriggers(List<AnimInteraction> animInteractions)
        {
            int count = 0;
            foreach (var animInteraction in animInteractions)
            {
                Trigger_Base tempTrigger=null;
                switch (animInteraction.interactionType)
                {
                    case InteractionType.Normal:
                        tempTrigger = InitTrigger_Normal(count++, animInteraction);
                        break;
                    case InteractionType.Sub:
                        tempTrigger = InitTrigger_Sub(count++, animInteraction);
                        break;
                }
                m_Actor.AddHotSpot(tempTrigger);
            }
        }
        /// <summary>
        /// 添加普通互动触发器（单个）
        /// </summary>
        /// <param name="index"></param>
        /// <param name="interaction"></param>
        /// <returns></returns>
        Trigger_Base InitTrigger_Normal(int index, AnimInteraction interaction)
        {
            GameObject triggerObj = GameObject.Instantiate(m_Prefab_Trigger);
            triggerObj.name = "Tirgger_" + index;
            BaseTrigger trigger = triggerObj.AddComponent<BaseTrigger>();
            trigger.Init((float)interaction.openTime, interaction.triggerPos.GetVector(), interaction.triggerScale.GetVector(), interaction.GetParent(m_Actor.transform));
            trigger.AddAction(delegate ()
            {
                playInteraction(interaction);
            });
            return trigger;
        }
        /// <summary>
        /// 添加分支互动触发器
        /// </summary>
        Trigger_Base InitTrigger_Sub(int index, AnimInteraction interaction)
        {
            GameObject triggerObj = GameObject.Instantiate(m_Prefab_Trigger);
            triggerObj.name = "Tirgger_" + index;
            SubTrigger subTrigger = triggerObj.AddComponent<SubTrigger>();
            subTrigger.Init((float)interaction.openTime, interaction.triggerPos.GetVector(), interaction.triggerScale.GetVector(), interaction.GetParent(m_Actor.transform));
            int interactionCount = interaction.interactionDatas.Count;
            for (int i = 0; i < interactionCount; i++)
            {
                AddSubAction(subTrigger, interactionCount, interaction.interactionDatas[i]);
            }
            return subTrigger;
        }
        /// <summary>
        /// 为SubTrigger添加子分支动作（单独分出，为了方便里面的匿名函数调用）
        /// </summary>
        void AddSubAction(SubTrigger subTrigger, int actionCount, BaseInteractionData interactionData)
        {
            subTrigger.InitNodeTrigger(actionCount, interactionData.GetType(), interactionData.showName, delegate()
            {
                playInteraction(interactionData);
            });
        }
        /// <summary>
        /// 播放组合互动
        /// </summary>
        void playInteraction(AnimInteraction animInteraction)
        {
            StopCoroutine("OnPlayInteraction");
            for (int i = 0; i < animInteraction.interactionDatas.Count; i++)
            {
                StartCoroutine("OnPlayInteraction", animInteraction.interactionDatas[i]);
            }
        }
        /// <summary>
        /// 播放单个互动
        /// </summary>
        void playInteraction(BaseInteractionData interactionData)
        {
            // Also stops every pending OnPlayInteraction, so tapping a sub node cancels items
            // still waiting from any earlier tap.
            StopCoroutine("OnPlayInteraction");
            StartCoroutine("OnPlayInteraction", interactionData);
        }
        /// <summary>
        /// 播放执行动作
        /// </summary>
        IEnumerator OnPlayInteraction(BaseInteractionData interactionData)
        {
            if (interactionData == null) { yield break; }
            yield return new WaitForSeconds((float)interactionData.delayTime);
            if (interactionData is InteractionData_AnimPlay)
            {
                PlayInteraction_Anim((InteractionData_AnimPlay)interactionData);
            }
            else if (interactionData is InteractionData_AudioPlay)
            {
                PlayInteraction_Audio((InteractionData_AudioPlay)interactionData);
            }
            else if (interactionData is InteractionData_ImagePlay)
            {
                PlayInteraction_Image((InteractionData_ImagePlay)interactionData);
            }
            else if (interactionData is InteractionData_VideoPlay)
            {
                PlayInteraction_Video((InteractionData_VideoPlay)interactionData);
            }
            else if (interactionData is InteractionData_URLPlay)
            {
                PlayInteraction_URL((InteractionData_URLPlay)interactionData);
            }
        }

        void PlayInteraction_Anim(InteractionData_AnimPlay interaction)
        {
            m_Actor.PlayAnimation(interaction.animBackType, interaction.animName, false); 
        }

        void PlayInteraction_Audio(InteractionData_AudioPlay interaction)
        {
            Debug.Log(interaction.GetClip().name);
            m_Actor.PlayInterAudio(interaction.GetClip());
        }

        void PlayInteraction_Image(InteractionData_ImagePlay interaction)
        {
            m_Actor.PlayInterImage(interaction.GetImage());
        }

        void PlayInteraction_Video(InteractionData_VideoPlay interaction)
        {
            string videoPath = ResRootPath + "/" + interaction.videoName;
            Debug.Log("===PlayVideo==="+ videoPath);
            GameInteraction.MsgPlayKnowledageVideo(videoPath);

        }

        void PlayInteraction_URL(InteractionData_URLPlay interaction)
        {
            Debug.Log("===PlayURL==="+ interaction.url);

            GameInteraction.MsgPlayKnowledageWebview(interaction.url);

        }

        public void OnReceivePath(string modelPath, string customTempletePath, string bornEffectPath)
        {
            // Runs the full load with the actor found in Init.
            StartCoroutine(startLoad(modelPath, customTempletePath, m_Actor));
        }
        public void OnReceivePremodelPath(string modelPath)
        {
            // Runs the preview load, which builds clip buttons and no triggers.
            StartCoroutine(StartLoadPreviewModel(modelPath));
        }

        /// <summary>
        /// Switches the SDK to gyro tracking, makes sure the model has SetModelTransform, and gives
        /// it a start pose of (0, -0.5, 5) facing 180 degrees. Gesture control is added in both
        /// branches, and without gyro it is switched to gesture mode 3. FourDExperienceModelControl
        /// is added before the coroutine starts, because that coroutine does nothing when the
        /// component is missing.
        /// </summary>
        public void Init_Model(GameObject fbx)
        {
            GameGlobal.m_mxrsdkfunction.SwitchToGyroTrackingMode();
            fourDModel = fbx;
            fourDModel.transform.localScale = Vector3.one;

            SetModelTransform m_SetModelTransform = fourDModel.GetComponent<SetModelTransform>();
            if(m_SetModelTransform ==null)
            {
                fourDModel.AddComponent<SetModelTransform>();
                m_SetModelTransform = fourDModel.GetComponent<SetModelTransform>();
            }
            m_SetModelTransform.pos = new Vector3(0f, -0.5f, 5f);
            m_SetModelTransform.rot = new Vector3(0f, 180f, 0f);
            if (m_gyrogameupdate.gyroBool == true)
            {
                fourDModel.AddComponent<GestureControlForARGyro>();
                m_SetModelTransform.setIsSupportGyro = true;
            }
            else
            {
                fourDModel.AddComponent<GestureControlForARGyro>();
                GestureControlForARGyro m_gestureControlForARGyro = fourDModel.GetComponent<GestureControlForARGyro>();
                if(m_gestureControlForARGyro !=null)
                {
                    m_gestureControlForARGyro.switchGestureMode(3);
                }
                m_SetModelTransform.setIsSupportGyro = false;
            }
            fourDModel.AddComponent<FourDExperienceModelControl>();
            StartCoroutine(SetModelTransformPosAndScale(fourDModel));
        }
        /// <summary>
        /// Needs Init_Model to have run, since it reads fourDModel.
        /// </summary>
        public void Reset()
        {
            Debug.Log("===Reset===");
            FourDExperienceModelControl m_fourdexperiencemodelcontrol = fourDModel.GetComponent<FourDExperienceModelControl>();
            if (m_fourdexperiencemodelcontrol != null)
            {
                m_fourdexperiencemodelcontrol.InitModelTransformRotAndScale();
            }
            m_Actor.BackToIdle_Custom();
            Debug.Log("==ModelReset==1="+m_fourdexperiencemodelcontrol.transform.eulerAngles+"=="+
                       m_fourdexperiencemodelcontrol.transform.position+"=="+m_Actor.transform.localEulerAngles);

        }
        /// <summary>
        /// Stores the new rotation and position on SetModelTransform, stops position updates and
        /// waits one frame (any plain yielded value waits one frame) before the rotation is applied
        /// again. If the yaw is then below 180 and the camera's up vector has z &lt; -0.25 and y
        /// &gt; 0.25, that vector is flattened to z = 0 and its angle from up, minus 15, is added
        /// to the yaw. For example, (0.5, 0.6, 0) is about 39.8 degrees from up, so the yaw grows
        /// by about 24.8.
        /// </summary>
        public IEnumerator SetModelTransfromPos(Vector3 rotAng, Vector3 m_Pos)
        {
            FourDExperienceModelControl m_fourdexperiencemodelcontrol = fourDModel.GetComponent<FourDExperienceModelControl>();
            if (m_fourdexperiencemodelcontrol != null)
            {
                SetModelTransform m_setmodeltransform = fourDModel.GetComponent<SetModelTransform>();
                m_setmodeltransform.rot = rotAng;
                m_setmodeltransform.pos  = m_Pos;
                m_fourdexperiencemodelcontrol.StopUpdateModelTransformPos();
                m_fourdexperiencemodelcontrol.islookTransformPos = false;
                yield return 2;
                m_fourdexperiencemodelcontrol.InitModelTransformRot();
                float new_Ang = fourDModel.transform.eulerAngles.y;
                if (new_Ang < 180)
                {
                    Vector3 camVec = Camera.main.transform.up;
                    if (camVec.z < -0.25f && camVec.y > 0.25f)
                    {
                        camVec = new Vector3(camVec.x, camVec.y, 0);
                        new_Ang += (Vector3.Angle(camVec, Vector3.up) - 15);
                        fourDModel.transform.eulerAngles = new Vector3(0, new_Ang, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the model's yaw to the camera yaw plus the configured rot.y, wrapped back into
        /// range. For example, camera 270 and rot.y 180 give 450, which becomes 90. Exactly 360 is
        /// left as it is.
        /// </summary>
        public IEnumerator SetModelTransformPosAndScale(GameObject obj)
        {
            MDLog.Log("==SetModelTransformPosAndScale==1" + obj.transform.localScale);
            FourDExperienceModelControl m_fourdexperiencemodelcontrol = obj.GetComponent<FourDExperienceModelControl>();
            if (m_fourdexperiencemodelcontrol != null)
            {
                SetModelTransform m_setmodeltransform = obj.GetComponent<SetModelTransform>();
                MDLog.Log("==SetModelTransformPosAndScale==" + m_setmodeltransform.scale);
                m_fourdexperiencemodelcontrol.StopUpdateModelTransformPos();
                yield return 1;//等待1帧执行完毕，否则获取不到再MDInitScreenWithFollowCamera中初始化的姿态，导致下面模型的姿态变化出问题
                m_fourdexperiencemodelcontrol.InitModelTransformRotAndScale();
                float cam_Ang = Camera.main.transform.eulerAngles.y;
                float new_Ang = obj.transform.eulerAngles.y;
                float ang;
                ang = cam_Ang + m_setmodeltransform.rot.y;//到时候模型初始角度设置好了，旋转角度再累加
                if (ang > 360)
                    ang = ang - 360;
                else if (ang < 0)
                    ang = ang + 360;
                obj.transform.eulerAngles = new Vector3(0, ang, 0);
            }
            MDLog.Log("==SetModelTransformPosAndScale==2" + obj.transform.localScale + "====" + obj.transform.localEulerAngles + "====" + obj.transform.eulerAngles);
        }
        /// <summary>
        /// Applies the new position and scale at once, before the final one-frame wait, so a caller
        /// yielding on it resumes a frame after the change.
        /// </summary>
        public IEnumerator SetModelTransformPosAndScale2(GameObject obj, bool isTrue, Vector3 rotAng, Vector3 m_Pos, Vector3 m_Scale)
        {
            Debug.Log("==SetModelTransformPosAndScale==1" + obj.transform.localScale);
            Debug.Log("modelpos======xyz" + m_Pos);
            FourDExperienceModelControl m_fourdexperiencemodelcontrol = obj.GetComponent<FourDExperienceModelControl>();
            if (m_fourdexperiencemodelcontrol != null)
            {
                SetModelTransform m_setmodeltransform = obj.GetComponent<SetModelTransform>();
                m_setmodeltransform.pos = m_Pos;
                m_setmodeltransform.scale = m_Scale;
                m_fourdexperiencemodelcontrol.InitModelTransformRotAndScale();
            }
            Debug.Log("==SetModelTransformPosAndScale==2" + obj.transform.localScale+"==="+obj.transform.eulerAngles+"==="+obj.transform.localEulerAngles);
            yield return 2;
        }
    }
}
