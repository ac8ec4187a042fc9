// Stand-in for the iTween plug-in: a small working replacement with linear tweens only. ScaleTo
// tweens localScale, ValueTo tweens a number and sends it to "onupdate" on "onupdatetarget".
// A new tween of one kind on an object ends the earlier one of that kind.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Hashtable m_Args;
    string m_Kind;
    float m_Elapsed;
    Vector3 m_FromScale;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, "scale", args);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, "value", args);
    }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (tween.m_Kind == kind)
            {
                tween.enabled = false;
                Destroy(tween);
            }
        }
        iTween added = target.AddComponent<iTween>();
        added.m_Kind = kind;
        added.m_Args = args;
        added.m_FromScale = target.transform.localScale;
    }

    void Update()
    {
        m_Elapsed += Time.deltaTime;
        float time = System.Convert.ToSingle(m_Args["time"]);
        float t = time <= 0 ? 1 : Mathf.Clamp(m_Elapsed / time, 0, 1);
        if (m_Kind == "scale")
        {
            Vector3 to = (Vector3)m_Args["scale"];
            transform.localScale = m_FromScale + (to - m_FromScale) * t;
        }
        else
        {
            float from = System.Convert.ToSingle(m_Args["from"]);
            float value = from + (System.Convert.ToSingle(m_Args["to"]) - from) * t;
            ((GameObject)m_Args["onupdatetarget"]).SendMessage((string)m_Args["onupdate"], value);
        }
        if (t >= 1)
        {
            enabled = false;
            Destroy(this);
        }
    }
}
