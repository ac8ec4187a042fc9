/*
 * Drives one animated model. Init loads its animator controller, finds ground and mirror children,
 * wraps word labels so they face the camera, builds text and line tags per animation clip, and
 * registers listeners for each animation start. OnPlay queues triggers and plays the first, and
 * PlayNext plays the following one. AnimatorPlay hides all tags, fires the trigger or restarts the
 * current state, and raises the listeners. Animation frame events call ShowWordTag and HideWordTag
 * for the current clip, or forward effect and sound requests to the parent object with
 * SendMessage.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using NetModel.Data;
using Common;


namespace NetModel.Player
{
    public class BaseAvatar : MonoBehaviour
    {
        #region 变量定义


        protected Animator m_Animator;

        protected Queue<string> m_TriggersWaitPlay = new Queue<string>();
        /// <summary>
        /// Reading this dequeues, so read it only when the trigger will be played. In loop mode the
        /// last trigger is put back when it empties the queue: for [a, b], reads give a, b, b, b
        /// and so on.
        /// </summary>
        protected string m_NextTrigger
        {
            get
            {
                if (m_TriggersWaitPlay.Count <= 0) return null;

                string t = m_TriggersWaitPlay.Dequeue();

                if (m_IsAnimTriggersLoop)
                    if (m_TriggersWaitPlay.Count == 0)
                        m_TriggersWaitPlay.Enqueue(t);

                return t;
            }
        }

        private bool m_IsAnimTriggersLoop = false;


        private GameObject[] m_Grounds;
        private GameObject[] m_Words;

        protected UnityEvent m_Events_PlayAnim;

        public static string m_IdleTriggerName = "root0";
        private static readonly string m_WordCtrlName = "Text_Ctrl";

        /// <summary>
        /// These hold the names of the PlayEff and PlaySnd methods below, so renaming those methods
        /// means updating these strings.
        /// </summary>
        public static readonly string EffectFunName = "PlayEff";
        public static readonly string SoundFunName = "PlaySnd";
        #endregion


        /// <summary>  
        /// 初始化设置组件，动画组件  
        /// </summary>  
        public virtual void Init(RuntimeAnimatorController animCtrl, ModelGroundData modelGroundData, ModelMirrorData modelMirrorData,
                                                                    List<BaseAnimClipInfoData> animClipInfoDatas, GameObject linePrefab, GameObject textPrefab, params UnityAction[] actions_TriggerAnim)
        {

            // StartCoroutine runs InitAnimCtrl up to its first yield right away, so m_Animator is
            // set before the following steps; m_CurrentTrigger is only filled one frame later.
            StartCoroutine(InitAnimCtrl(animCtrl));

            InitGround(modelGroundData.m_ModelGroundObjs);

            InitWords();

            InitModelMirror(modelMirrorData.m_ModelMirrorObjs);

            // The tags are built over several frames, since InitWordTags yields after each
            // instantiation, and they are not in place until it finishes.
            StartCoroutine(InitWordTags(animClipInfoDatas, linePrefab, textPrefab,WordTag.LanguageType.Chinese));

            // AnimatorPlay invokes this event, so it has to exist before the first play.
            RegisterPlayAnimEvent(actions_TriggerAnim);

        }

        /// <summary>
        /// Word tags per animation clip name; ShowWordTag and HideWordTag look them up by
        /// m_CurrentTrigger.
        /// </summary>
        protected Dictionary<string, List<WordTag>> m_WordTags = new Dictionary<string, List<WordTag>>();


        /// <summary>  
        /// 平滑加载动画控制器  
        /// </summary>  
        private IEnumerator InitAnimCtrl(RuntimeAnimatorController animCtrl)
        {
            m_Animator = gameObject.GetComponent<Animator>();
            if (!m_Animator)
            {
                Debug.Log("No Animator Found on this GameObject: " + gameObject.name);
            }
            else
            {
                // Speed 0 keeps the model frozen on its first pose until AnimatorPlay sets speed
                // 1.
                m_Animator.speed = 0; // 起始时动画不播放
                m_Animator.runtimeAnimatorController = animCtrl;

                // Waiting one frame lets the new controller enter its default state, so the clip
                // on layer 0 can be read. That clip name becomes m_CurrentTrigger, so a trigger
                // with the same name is replayed rather than set.
                yield return null;

                m_CurrentTrigger = m_Animator.GetCurrentAnimatorClipInfo(0)[0].clip.name;
            }
        }

        /// <summary>
        /// 初始化地面
        /// </summary>
        private void InitGround(string[] groundStrings)
        {
            //  查找地面
            m_Grounds = new GameObject[groundStrings.Length];
            // Names prefixed with this object's name lose that prefix and one separator character;
            // "Model/Ground" on object "Model" becomes "Ground". The change is written back into
            // the given array, and each resulting path must resolve to a child.
            for (int i = 0; i < m_Grounds.Length; i++)
            {
                //去掉 模型名，保证所有资源不分模型  用硬编码
                if (groundStrings[i].StartsWith(gameObject.name)) groundStrings[i] = groundStrings[i].Remove(0, gameObject.name.Length + 1);
                m_Grounds[i] = transform.FindChild(groundStrings[i]).gameObject;
            }
        }
        /// <summary>
        /// 初始化文字
        /// </summary>
        private void InitWords()
        {
            // Word labels sit under the Text_Ctrl child; without it the model has no labels and
            // m_Words stays null.
            Transform ctrlTrans = transform.FindChild(m_WordCtrlName);
            if (!ctrlTrans) { Debug.LogWarning("No Word?"); return; }

            m_Words = new GameObject[ctrlTrans.childCount];
            for (int i = 0; i < m_Words.Length; i++)
            {
                Transform wordTrans = ctrlTrans.GetChild(i).FindChild(string.Format(GenelDefine.m_WordName, i));
                // A child without the expected word leaves a null slot in m_Words.
                if (!wordTrans) { Debug.LogError("不符合标准的字体模型：" + i); continue; }

                // Each label gets a new parent with the same name at its old local position and
                // scale and zero world rotation. The label is then moved under it with identity
                // local position and scale, so the LookToCam added below rotates the wrapper and
                // the label follows.
                GameObject go = new GameObject(string.Format(GenelDefine.m_WordName, i));
                go.transform.SetParent(wordTrans.parent);
                go.transform.localScale = wordTrans.localScale;
                go.transform.eulerAngles = Vector3.zero;
                go.transform.localPosition = wordTrans.localPosition; //调整 Text_Title的父节点的 世界坐标


                wordTrans.SetParent(go.transform);
                wordTrans.localPosition = Vector3.zero;
                wordTrans.localScale = Vector3.one;

                m_Words[i] = go;


                m_Words[i].AddComponent<Common.LookToCam>();
            }
        }
        /// <summary>
        /// 从添加模型身上的子模型（线条和cube）
        /// </summary>
        private IEnumerator InitWordTags(List<BaseAnimClipInfoData> animClipInfoDatas, GameObject linePrefab, GameObject wordPrefab, WordTag.LanguageType languageType = WordTag.LanguageType.Chinese)
        {
            Debug.Log("InitWordTags");
            if (animClipInfoDatas != null)
            {
                for (int i = 0; i < animClipInfoDatas.Count; i++)
                {
                    var animClipInfoData = animClipInfoDatas[i];
                    string animClipName = animClipInfoData.animClipName;

                    List<WordTag> wordTags = animClipInfoData.wordTags;

                    Debug.Log("animClipName  " + animClipName);
                    Debug.Log("wordTags  " + wordTags);

                    // Dictionary.Add throws if two entries share a clip name.
                    m_WordTags.Add(animClipName, wordTags);
                }

                Debug.Log("m_WordTags.Count  " + m_WordTags.Count);

                foreach (var item in m_WordTags)
                {
                    foreach (var data in item.Value)
                    {
                        // Tags missing either target name are skipped, so they never get a line
                        // and ToggleWordTag ignores them.
                        if (string.IsNullOrEmpty(data.textTarget) || string.IsNullOrEmpty(data.lineTarget))
                        {
                            Debug.LogError("字体面片目标未指定！");
                            continue;
                        }

                        //  找到面片目标
                        Transform textTarget = this.transform.FindChild(data.textTarget);

                        Transform lineTarget = this.transform.FindChild(data.lineTarget);

                        Debug.Log("==lineTarget==11" + lineTarget.localPosition);
                        Debug.Log("==lineTarget==22" + lineTarget.lossyScale);
                        data.SetTrans(lineTarget, textTarget);

                        //  实例化
                        GameObject textObj = Instantiate(wordPrefab, textTarget.localPosition, textTarget.localRotation) as GameObject;
                        Debug.Log("Bxxxx");
                        // Yielding the new object waits one frame before it is set up.
                        yield return textObj;

                        // 先隐藏 字体Cube
                        textObj.transform.GetChild(0).localScale = Vector3.zero;

                        Debug.Log("===data.textString===" + data.textString);

                        textObj.transform.GetComponentInChildren<TextMesh>().text = data.textString;

                        int length = data.textString.GetStringLength();
                        var bgTrans = textObj.transform.FindChild("Word/BG");

                        // Background width grows with text length: a length of 4 gives 25 * 4 + 20
                        // = 120 by 60 units. The line is later drawn against this scale divided by
                        // 100, here 1.2 by 0.6.
                        bgTrans.localScale = new Vector3(25 * length + 20, 60, 1);

                        Debug.Log("Bccc");

                        GameObject lineObj = Instantiate(linePrefab, lineTarget.localPosition, lineTarget.localRotation) as GameObject;

                        yield return lineObj;

                        // 先隐藏线条
                        lineObj.GetComponent<LineRenderer>().enabled = false;
                        Debug.Log("===textObj.transform.GetChild(0)===" + textObj.transform.GetChild(0));
                        Debug.Log("===bgTrans.localScale / 100f)===" + bgTrans.localScale / 100f);
                        // The line is drawn toward the text's first child while its renderer is
                        // off, before either object is moved under its target.
                        lineObj.GetComponent<Others.ModelTagLine>().DrawLine_New(textObj.transform.GetChild(0), bgTrans.localScale / 100f);

                        Debug.Log("Bvvvv");

                        // Once placed, the text object sits at its target's origin with the cube
                        // at 0.3 scale, and the target itself is scaled to zero, so the tag stays
                        // hidden until it is scaled up again.
                        textObj.transform.SetParent(textTarget);

                        textObj.transform.localScale = Vector3.one;

                        textObj.transform.localPosition = Vector3.zero;
                        textObj.transform.localEulerAngles = Vector3.zero;

                        textObj.transform.GetChild(0).localScale = Vector3.one * 0.3f;
                        Debug.Log("Bbbbb");

                        textTarget.localScale = Vector3.zero;

                        Debug.Log("Bzzzzz");
                        // The line is likewise centered on its target with identity scale and
                        // rotation before every renderer under it is turned on.
                        lineObj.transform.SetParent(lineTarget);

                        lineObj.transform.localScale = Vector3.one;

                        lineObj.transform.localPosition = Vector3.zero;
                        lineObj.transform.localEulerAngles = Vector3.zero;

                        lineObj.GetComponent<LineRenderer>().enabled = true;

                        Debug.Log("Bzzzzz2222222");

                        Renderer[] lineRenders = lineObj.transform.GetComponentsInChildren<Renderer>();

                        foreach(var lineRender in lineRenders)
                        {
                            lineRender.enabled = true;
                        }
                    }
                }
            }
        }


        /// <summary>  
        /// 初始化镜面  
        /// </summary>  
        private void InitModelMirror(string[] mirrorStrings)
        {
            // Unlike InitGround, empty entries are skipped here, and the same name prefix
            // stripping is applied.
            if (mirrorStrings.IsArrayEmpty()) return;

            for (int i = 0; i < mirrorStrings.Length; i++)
            {
                if (!string.IsNullOrEmpty(mirrorStrings[i]))
                {
                    //去掉 模型名，保证所有资源不分模型  用硬编码
                    if (mirrorStrings[i].StartsWith(gameObject.name)) mirrorStrings[i] = mirrorStrings[i].Remove(0, gameObject.name.Length + 1);
                    GameObject go = transform.FindChild(mirrorStrings[i]).gameObject;

                    // Reading Renderer.material gives this object its own material instance; only
                    // objects whose shader name contains "Mirror" get a Mirror component.
                    Material mtl = go.GetComponent<Renderer>().material;
                    if (mtl.shader.name.Contains("Mirror"))
                    {
                        go.AddComponent<Mirror>();
                    }

                }
            }
        }


        public void RegisterPlayAnimEvent(UnityAction[] actions)
        {
            // Each call replaces the event, dropping listeners from earlier calls.
            m_Events_PlayAnim = new UnityEvent();
            for (int i = 0; i < actions.Length; i++)
            {
                m_Events_PlayAnim.AddListener(actions[i]);
            }
        }


        /// <summary>  
        /// 给外部接口调用，根据当前模式执行对应操作  
        /// </summary>  
        public virtual void OnPlay(params string[] triggers)
        {
            this.OnPlay(false, triggers);
        }

        public virtual void OnPlay(bool isLoop, params string[] triggers)
        {
            m_IsAnimTriggersLoop = isLoop; // 是否循环

            // A new call replaces any pending triggers, including a looping sequence.
            m_TriggersWaitPlay.Clear(); // 清空排队队列

            for (int i = 0; i < triggers.Length; i++)
            {
                m_TriggersWaitPlay.Enqueue(triggers[i]); // 先排好队
            }

            // Without an Animator, triggers stay queued and PlayNext skips them, since
            // AnimatorPlay uses m_Animator.
            if (m_Animator)
            {
                string wait = m_NextTrigger;
                if (!string.IsNullOrEmpty(wait))
                {
                    AnimatorPlay(wait); // 有序列可以播放
                }
            }
        }


        #region 播放动画

        public string m_CurrentTrigger;
        /// <summary>  
        /// 播放触发器
        /// </summary>  
        protected virtual void AnimatorPlay(string trigger)
        {   
            // Every tag of every clip is hidden before the new animation starts.
            ClearWordTags(); //  清空显示

            m_Animator.speed = 1;
            // When the trigger equals the current one, the state is restarted directly. Otherwise
            // SetTrigger leaves the move to the controller's transitions, and the trigger name is
            // stored as current.
            if (trigger == m_CurrentTrigger) // 指向当前 trigger 则通过代码播放
            {
                // 通过播放
                RePlayAnim();
            }
            else
            {
                m_Animator.SetTrigger(trigger);
                m_CurrentTrigger = trigger;
            }

            m_Events_PlayAnim.Invoke(); // 动画播放时调用事件
        }

        public virtual void RePlayAnim()
        {
            m_Animator.speed = 0;
            // Restarts layer 0 at normalized time 0 using m_CurrentTrigger as a state name, so
            // this path needs trigger and state names to match.
            m_Animator.Play(m_CurrentTrigger, 0, 0);
            m_Animator.speed = 1;
        }

        public void ToggleGround(bool able)
        {
            // m_Grounds stays null until Init runs.
            if (m_Grounds != null)
            {
                for (int i = 0; i < m_Grounds.Length; i++)
                {
                    m_Grounds[i].SetActive(able);
                }
            }
        }

        protected virtual void ToggleWordTag(WordTag wordTag, int scale)
        {
            Transform textTrans = wordTag.GetTextTrans();
            Transform lineTrans = wordTag.GetLineTrans();
            // A tag that InitWordTags skipped, or has not placed yet, has no line to toggle.
            if (!lineTrans || !lineTrans.GetComponentInChildren<Others.ModelTagLine>()) return;

            // Scale 1 shows and 0 hides. The text is tweened to that scale over 0.1 s, and the
            // line's m_LineScale is tweened from its current value by calling SetLineScale on the
            // line's first child each update.
            iTween.ScaleTo(textTrans.gameObject, iTween.Hash("scale", Vector3.one * scale, "time", 0.1f, "easetype", "linear"));


            float from = lineTrans.GetComponentInChildren<Others.ModelTagLine>().m_LineScale;
            iTween.ValueTo(lineTrans.gameObject, iTween.Hash("from", from, "to", scale, "time", 0.1f, "easeType", "linear", "onupdate", "SetLineScale", "onupdatetarget", lineTrans.GetChild(0).gameObject));
        }

        protected virtual void ClearWordTags()
        {
            foreach (var item in m_WordTags)
            {
                for (int j = 0; j < item.Value.Count; j++)
                {
                    ToggleWordTag(item.Value[j], 0);
                }
            }
        }

        #region 动画帧事件
        /// <summary>
        /// These frame event handlers forward to the parent with SendMessage, so the model needs a
        /// parent with a matching receiver; SendMessage's default options log an error when none is
        /// found.
        /// </summary>
        public void PlayEff(int effID) { gameObject.transform.parent.SendMessage("OnPlayEff", effID); }
        public void StopEff(int effID) { gameObject.transform.parent.SendMessage("OnStopEff", effID); }
        public void ClearEff() { gameObject.transform.parent.SendMessage("ClearEffects"); }

        public void PlaySnd(int sndID) { gameObject.transform.parent.SendMessage("OnPlaySnd", sndID); }
        public void StopSnd() { gameObject.transform.parent.SendMessage("OnStopSnd"); }

        protected virtual void ShowWordTag(int wordID)
        {
            List<WordTag> list = null;

            // Tags are looked up under the current trigger name although they are keyed by clip
            // name, so they only show when the two match. An unknown name or an out-of-range
            // wordID does nothing.
            if (m_WordTags.TryGetValue(m_CurrentTrigger, out list) && wordID < list.Count && wordID >= 0)
            {
                ToggleWordTag(list[wordID], 1);
            }
        }

        protected virtual void HideWordTag(int wordID)
        {
            List<WordTag> list = null;
            if (m_WordTags.TryGetValue(m_CurrentTrigger, out list) && wordID < list.Count && wordID >= 0)
            {
                ToggleWordTag(list[wordID], 0);
            }
        }
        #endregion

        /// <summary>
        /// Passes the request to the parent; this class does not play the idle trigger itself.
        /// </summary>
        public void BackToIdle() { gameObject.transform.parent.SendMessage("OnBackToIdle"); }

        /// <summary>  
        /// 和外部相关：触发播放  
        /// </summary>  
        public virtual void PlayNext()
        {
            Debug.Log("==PlayNext=tttttt=");
            // The trigger is dequeued before the Animator check, so each call consumes one even
            // when there is no Animator.
            string wait = m_NextTrigger;
            if (m_Animator && !string.IsNullOrEmpty(wait))
            {
                AnimatorPlay(wait); // 有序列可以播放
            }
        }

        #endregion
    }
}
