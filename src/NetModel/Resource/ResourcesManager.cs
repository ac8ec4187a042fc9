using System.Collections;
using UnityEngine;
using NetModel.Data;
using NetModel.Player;
using CustomTemplet;

namespace NetModel.Resource
{
    /// <summary>
    /// Puts a loaded model package on an actor.
    /// </summary>
    public class ResourcesManager
    {
        public static readonly ResourcesManager _Instance = new ResourcesManager();

        /// <summary>
        /// Instantiates the model under the actor at its origin, under the prefab's name, adds the avatar T and initializes
        /// it (the actor's players reset on every play), then hands each clip's audio and effects
        /// to the actor's players.
        /// </summary>
        public IEnumerator LoadNetworkResources<T>(Data_Nml data, CustomActor actor) where T : BaseAvatar
        {
            if (data == null)
            {
                Debug.LogError("No model data to load on " + actor.name);
                yield break;
            }
            GameObject model = Object.Instantiate(data.m_ModelPrefab);
            // BaseAvatar takes the model's name off the ground and mirror paths.
            model.name = data.m_ModelPrefab.name;
            model.transform.SetParent(actor.transform);
            model.transform.localPosition = Vector3.zero;
            model.transform.localEulerAngles = Vector3.zero;
            T avatar = model.AddComponent<T>();
            avatar.Init(data.m_AnimatorController, data.m_ModelGroundData, data.m_ModelMirrorData, data.animClipInfoDatas,
                data.m_LinePrefab, data.m_TextPrefab, actor.m_AudioPlayer.Reset, actor.m_EffectPlayer.Reset);
            foreach (BaseAnimClipInfoData clipInfo in data.animClipInfoDatas)
            {
                actor.m_AudioPlayer.InitAudios(clipInfo.animClipName, clipInfo.audioClipDatas);
                yield return actor.m_EffectPlayer.InitEffect(clipInfo.animClipName, clipInfo.effectDatas, actor.transform);
            }
        }
    }
}
