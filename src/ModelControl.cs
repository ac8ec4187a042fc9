/*
 * Stateless static helpers that act on a given GameObject and, for most of them, on every active
 * descendant returned by GetComponentsInChildren. They cover visibility, collider checks,
 * instantiation under a parent, layers, destruction, legacy Animation playback and camera
 * coordinate conversion. Because they keep no state, calls can be made in any order.
 */
using UnityEngine;

public class ModelControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}


    //##########################################
    // 模型的显示和隐藏
 public static void modelSetVisible(GameObject model,bool isTrue)
 {
     model.SetActiveRecursively(isTrue);
 }

	//通过设置材料球的Enable来控制显示和隐藏
   /// <summary>
   /// 模型材料球显示和隐藏
   /// </summary>
   /// <param name="model">模型名称</param>
   /// <param name="Visible">显示（true)隐藏（false）</param>
   public static void modelMaterialsSetVisible( GameObject model,bool Visible)
   {
       // GetComponentsInChildren includes the root, so the model's own renderer is switched too.
       // Objects without a Renderer are skipped.
       Transform[] modelTrans =  model.transform.GetComponentsInChildren<Transform>();
       if (modelTrans.Length!=0)
       {
           foreach(Transform childTrans in modelTrans)
           {
               if (childTrans.GetComponent<Renderer>())
               {
                   childTrans.GetComponent<Renderer>().enabled = Visible;
               }
           }
       }
   }
   //粒子系统显示和隐藏
   public static void modelParticleRendererSetVisible(GameObject model, bool Visible)
   {
       // Only legacy ParticleRenderer components are affected. ParticleSystem emission is handled
       // by ctlParticleSystem.
       ParticleRenderer[] partRenderer = model.transform.GetComponentsInChildren<ParticleRenderer>();
       if (partRenderer.Length != 0)
       {
           foreach (ParticleRenderer renderer in partRenderer)
           {
               renderer.enabled = Visible;
           }
       }
   }

    //################################
   //模型控制区

   //是否含有Collider
   public static bool modelContainTouchCollider(GameObject model)
   {
       bool Contain = false;
       Transform[] childTrans = model.transform.GetComponentsInChildren<Transform>();
       if (childTrans.Length != 0)
       {
           foreach (Transform child in childTrans)
           {                        
               // A match needs three things: a name containing "ollider" (Collider and collider
               // both match), a BoxCollider, and that collider enabled. The first match ends the
               // search, and inactive children are never returned.
               if(child.name.Contains("ollider") && child.gameObject.GetComponent<BoxCollider>()!=null
                   && child.gameObject.GetComponent<BoxCollider>().enabled)
               {
                   Contain = true;
                   break;
               }
           }
       }
       return Contain;
   }

   //####################################
   //模型的增删查改操作
   /// <summary>
   /// 独立的模型增加到场景中（位置：父物体的左下角）
   /// </summary>
   /// <param name="modelPrefab">模型名称</param>
   /// <param name="modelParent">父物体名称</param>
   public static void modelInstantiateInScene( GameObject modelPrefab,GameObject modelParent)
   {
       // Assigning a parent keeps the world transform, so local position, rotation and scale are
       // reset afterwards. This puts the copy at the parent's origin with the parent's orientation
       // and scale.
       GameObject modelGameObject = Instantiate(modelPrefab);
       modelGameObject.transform.parent = modelParent.transform;
       modelGameObject.transform.localPosition = new Vector3(0, 0, 0);
       modelGameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
       modelGameObject.transform.localScale = new Vector3(1, 1, 1);
   }

   /// <summary>
   /// Places the copy the same way as modelInstantiateInScene, but returns it so the caller can
   /// keep working with it.
   /// </summary>
   public static GameObject modelInstantiateInScene2( GameObject modelPrefab,GameObject modelParent)
   {
       GameObject modelGameObject = Instantiate(modelPrefab);
       modelGameObject.transform.parent = modelParent.transform;
       modelGameObject.transform.localPosition = new Vector3(0, 0, 0);
       modelGameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
       modelGameObject.transform.localScale = new Vector3(1, 1, 1);
       return modelGameObject;

   }

   /// <summary>
   /// 实例化一个模型
   /// </summary>
   public static GameObject modelInstantiate(GameObject modelPrefab)
   {
     return Instantiate(modelPrefab);
   }



   /// <summary>
   /// 设置模型的层级
   /// </summary>
   public static void modelChangeItsLayer(GameObject model,int layerindex)
   {
       // Sets the layer on the root and on every active descendant. The root is also in the
       // returned array, so it is set twice.
       model.layer = layerindex;
       Transform[] trans = model.GetComponentsInChildren<Transform>();
      foreach(Transform tran in trans)
      {
          tran.gameObject.layer = layerindex;
      }
   }


   /// <summary>
   /// 销毁模型
   /// </summary>
   /// <param name="model">模型名称</param>
   public static void modelDestroy(GameObject model)
   {
       // Destroy is deferred until later in the frame, so the object stays usable for the rest of
       // the current code.
       Destroy(model);
   }

   /// <summary>
   /// 销毁一类模型（通过tag）
   /// </summary>
   /// <param name="modeltag">标记</param>
   public static void modelAllDestroyByTag(string modeltag)
   {
       // FindGameObjectsWithTag returns only active objects, so inactive objects with the tag are
       // left in place.
       GameObject[] modelGameObjects = GameObject.FindGameObjectsWithTag(modeltag);
       if (modelGameObjects.Length != 0)
       {
           foreach (GameObject modelGameObject in modelGameObjects)
           {
               Destroy(modelGameObject);
           }
       }
   }

   public static void modelDestroyThisChilds(GameObject model)
   {
       if (model.transform.childCount!=0)
       {
           // Iterating the transform walks direct children only. Because Destroy is deferred, the
           // child list does not change during the loop.
           foreach(Transform child in model.transform)
           {
               Destroy(child.gameObject);
           }
       }
   }

   ////#######################################
   ////模型的动画相关函数
   public static void modelPlayAnimations(GameObject model,string animationName)
   {
       
       // Only the first Animation found on the object or its active descendants is used.
       Animation animations = model.GetComponentInChildren<Animation>(); 
       
       // CrossFade is skipped while the clip is already playing, so repeated calls do not restart
       // the fade.
       if (!animations.IsPlaying(animationName))
       {
           animations.CrossFade(animationName);
       }
       
       
   }

   //  #######################################
   // （动作->动力）停止播放模型的动画
   public static void modelStopAnimations(GameObject model, string animationName)
   {
       Animation animations = model.GetComponentInChildren<Animation>(); 
       if (animations.IsPlaying(animationName))
       {
           animations.Stop (animationName);
       }
   }


   // ####################################################
   // ######################################
   //模型的摄像机与屏幕之间的转换
   /// <summary>
   /// 返回模型相对屏幕的位置
   /// </summary>
   /// <param name="modelCamera">场景摄像机</param>
   /// <param name="model">模型</param>
   public static Vector3 modelPosToScreenPos(Camera modelCamera,GameObject model)
   {       
       // Returns pixel coordinates with z as the distance from the camera, which is the form
       // ScreenToWorldPoint accepts back.
       return modelCamera.WorldToScreenPoint(model.transform.position);
   }

   public static Vector3 modelMarkerCameraToSceneCamera(Camera sceneCamera, Vector3 Pos3D)
   {
       // Pos3D.z must be the distance in front of the camera. For a perspective camera, a z of 0
       // returns the camera's own position.
       return sceneCamera.ScreenToWorldPoint(Pos3D); 
   }
   //#########################################

   #region 粒子系统控制函数

   /// <summary>
   /// 粒子系统控制函数
   /// </summary>
   /// <param name="model">模型</param>
   /// <param name="visible">是否发射粒子</param>
   public static void ctlParticleSystem(GameObject model, bool visible)
   {
       ParticleSystem[] Ps = model.GetComponentsInChildren<ParticleSystem>();
       foreach (ParticleSystem P in Ps)
       {
           // Only starts or stops new emission. Particles already alive finish their lifetime.
           P.enableEmission = visible;
       }
   }

   #endregion

}
