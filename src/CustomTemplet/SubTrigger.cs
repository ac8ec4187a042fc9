using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace CustomTemplet
{
    /// <summary>
    /// A branching hotspot: a tap shows one node per item, a tap on a node plays that item and
    /// hides the nodes again.
    /// </summary>
    public class SubTrigger : BaseTrigger
    {
        private List<BaseTrigger> m_Nodes = new List<BaseTrigger>();

        void Awake()
        {
            AddAction(ShowNodes);
        }

        /// <summary>
        /// Adds the node named showName; the nodes stand in a row above the hotspot, in the order
        /// they are added.
        /// </summary>
        public void InitNodeTrigger(int count, Type type, string showName, UnityAction action)
        {
            GameObject nodeObj = new GameObject(showName);
            nodeObj.AddComponent<BoxCollider>();
            Instantiate(m_FlashPoint).transform.SetParent(nodeObj.transform, false);
            BaseTrigger node = nodeObj.AddComponent<BaseTrigger>();
            node.Init(0, new Vector3(m_Nodes.Count - (count - 1) / 2f, 1.5f, 0), Vector3.one, transform);
            node.AddAction(action);
            node.AddAction(HideNodes);
            m_Nodes.Add(node);
        }

        void ShowNodes()
        {
            foreach (BaseTrigger node in m_Nodes)
            {
                node.Open();
            }
        }

        void HideNodes()
        {
            foreach (BaseTrigger node in m_Nodes)
            {
                node.Close();
            }
        }

        public override void Close()
        {
            base.Close();
            HideNodes();
        }
    }
}
