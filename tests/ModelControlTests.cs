/*
 * Exercises the static ModelControl helpers on small hierarchies built inside each test. It covers
 * visibility and layer changes across children, the touch-collider check, instantiation under a
 * parent, destruction, clip play and stop, and conversion between world and screen points. The
 * asserts show which calls skip inactive children and which destruction waits for the next frame.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ModelControlTests : EngineTest
    {
        [Fact]
        public void VisibilityAndLayerReachOnlyActiveChildren()
        {
            GameObject model = new GameObject("Model");
            Renderer body = Child(model, "Body").AddComponent<MeshRenderer>();
            ParticleRenderer sparks = Child(model, "Sparks").AddComponent<ParticleRenderer>();
            GameObject hidden = Child(model, "Hidden");
            Renderer hiddenRenderer = hidden.AddComponent<MeshRenderer>();
            hidden.SetActive(false);

            // All three calls skip the inactive Hidden child: its renderer stays enabled and its
            // layer stays 0, while the root takes layer 5.
            ModelControl.modelMaterialsSetVisible(model, false);
            ModelControl.modelParticleRendererSetVisible(model, false);
            ModelControl.modelChangeItsLayer(model, 5);
            Assert.False(body.enabled);
            Assert.False(sparks.enabled);
            Assert.True(hiddenRenderer.enabled);
            Assert.Equal(5, model.layer);
            Assert.Equal(0, hidden.layer);

            // modelSetVisible switches active state instead. Hiding deactivates the children, and
            // showing reactivates them, including Hidden, which was inactive from the start.
            ModelControl.modelSetVisible(model, false);
            Assert.False(body.gameObject.activeSelf);
            ModelControl.modelSetVisible(model, true);
            Assert.True(hidden.activeSelf);
        }

        [Fact]
        public void ColliderCheckNeedsAnEnabledBoxColliderOnAColliderChild()
        {
            GameObject model = new GameObject("Model");
            BoxCollider box = Child(model, "TouchCollider").AddComponent<BoxCollider>();
            Child(model, "Body").AddComponent<BoxCollider>();
            Assert.True(ModelControl.modelContainTouchCollider(model));

            // Only the TouchCollider child counts: once its box is disabled the check fails, even
            // though Body still has an enabled BoxCollider.
            box.enabled = false;
            Assert.False(ModelControl.modelContainTouchCollider(model));
        }

        [Fact]
        public void InstantiateUnderAParentAndDestroyByTagOrChildren()
        {
            GameObject prefab = new GameObject("Car");
            prefab.transform.localScale = new Vector3(3, 3, 3);
            Child(prefab, "Wheel");
            Resources.Add("Car", prefab);
            GameObject parent = new GameObject("Parent");
            parent.transform.position = new Vector3(1, 2, 3);

            // Both calls add a copy under parent. The copy sits at the parent's world position
            // (1,2,3) with scale one instead of the prefab's 3.
            GameObject car = ModelControl.modelInstantiateInScene2(prefab, parent);
            ModelControl.modelInstantiateInScene(prefab, parent);
            Assert.Equal(2, parent.transform.childCount);
            Assert.Same(parent.transform, car.transform.parent);
            AssertNear(new Vector3(1, 2, 3), car.transform.position);
            AssertNear(Vector3.one, car.transform.localScale);

            GameObject tagged = new GameObject("Tagged");
            tagged.tag = "Player";
            // The tagged object survives until the next step, so its destruction is deferred.
            // modelDestroyThisChilds removes both copies.
            ModelControl.modelAllDestroyByTag("Player");
            ModelControl.modelDestroyThisChilds(parent);
            Assert.True(tagged);
            Engine.Step(0.1f);
            Assert.False(tagged);
            Assert.Equal(0, parent.transform.childCount);
        }

        [Fact]
        public void PlayAndStopAClipOnTheModel()
        {
            GameObject model = new GameObject("Model");
            Animation anim = Child(model, "Body").AddComponent<Animation>();
            anim.AddClip(Clip("run"), "run");

            // The Animation is on a child, so the helpers must look below the model itself.
            ModelControl.modelPlayAnimations(model, "run");
            Assert.True(anim.IsPlaying("run"));
            ModelControl.modelStopAnimations(model, "run");
            Assert.False(anim.IsPlaying("run"));
        }

        [Fact]
        public void WorldToScreenAndBack()
        {
            Camera cam = MainCamera().GetComponent<Camera>();
            GameObject model = new GameObject("Model");
            model.transform.position = new Vector3(0, 0, 10);
            // A point 10 units straight ahead maps to screen (960,540), with depth 10 in z.
            // modelMarkerCameraToSceneCamera then turns a screen point back into the world point
            // it came from.
            AssertNear(new Vector3(960, 540, 10), ModelControl.modelPosToScreenPos(cam, model));

            model.transform.position = new Vector3(2, -1, 5);
            Vector3 screen = ModelControl.modelPosToScreenPos(cam, model);
            AssertNear(model.transform.position, ModelControl.modelMarkerCameraToSceneCamera(cam, screen));
        }
    }
}
