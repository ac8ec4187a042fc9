/*
 * Gives every test a freshly reset engine and small helpers for building objects, clips and
 * sounds, for running frames and for checking positions and logs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // The host's part in the tests: a fresh scene for each test, objects and frames.
    public abstract class EngineTest
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this reset runs before every test; with
        /// parallel runs turned off, tests never share the static Engine at the same time.
        /// </summary>
        protected EngineTest()
        {
            Engine.Reset();
        }

        protected static void Run(float seconds, float deltaTime = 0.1f)
        {
            // The 1e-4 margin absorbs float drift, so Run(0.9) takes nine 0.1 s frames rather than
            // sometimes ten.
            for (float t = 0; t < seconds - 1e-4f; t += deltaTime)
            {
                Engine.Step(deltaTime);
            }
        }

        // Runs frames until the condition holds, for at most maxSeconds; tells whether it held.
        protected static bool RunUntil(System.Func<bool> condition, float maxSeconds = 5, float deltaTime = 0.1f)
        {
            // The condition is checked before each frame, so one that already holds returns true
            // without stepping.
            for (float t = 0; !condition(); t += deltaTime)
            {
                if (t > maxSeconds)
                {
                    return false;
                }
                Engine.Step(deltaTime);
            }
            return true;
        }

        protected static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        protected static GameObject MainCamera()
        {
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            return cam;
        }

        protected static AnimationClip Clip(string name, float length = 1)
        {
            return new AnimationClip { name = name, length = length };
        }

        protected static AudioClip Sound(string name, float seconds = 1)
        {
            // Mono audio at 1000 Hz, so the sample count is seconds × 1000; one second gives 1000
            // samples.
            return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
        }

        protected static bool Logged(string text)
        {
            return Engine.Logs.Exists(line => line.Contains(text));
        }

        protected static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
        {
            Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + " but was " + actual);
        }
    }
}
