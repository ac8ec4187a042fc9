using UnityEngine;
using System.Collections;

namespace Game.Control
{
    /// <summary>
    /// Levels of operations; an operation plays an animation on its target and takes its time.
    /// </summary>
    public class NormalGameController : MonoBehaviour
    {
        [System.Serializable]
        public class Operation
        {
            public GameObject target;
            public string animationName;
            public float time;
        }

        [System.Serializable]
        public class Level
        {
            public Operation[] Operations;
        }

        public Level[] Levels;
        public int levelindex;

        public IEnumerator DoOneOperation(Operation operation)
        {
            operation.target.GetComponent<Animation>().Play(operation.animationName);
            yield return new WaitForSeconds(operation.time);
        }

        /// <summary>
        /// Runs the operations of the current level one after another.
        /// </summary>
        public void MessageBegin()
        {
            StartCoroutine(DoLevel(Levels[levelindex]));
        }

        IEnumerator DoLevel(Level level)
        {
            foreach (Operation operation in level.Operations)
            {
                yield return StartCoroutine(DoOneOperation(operation));
            }
        }
    }
}
