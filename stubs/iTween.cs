// Replacement for the iTween plug-in: ValueTo only, with the keys that the scripts pass. Each tween is a component
// on its target, so it ends with its object.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Hashtable mArgs;
    private float mElapsed;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        target.AddComponent<iTween>().mArgs = args;
    }

    private float Number(string key) { return mArgs.ContainsKey(key) ? System.Convert.ToSingle(mArgs[key]) : 0f; }

    // From the frame after the call and the delay on, onupdate gets the eased value each frame; oncomplete follows the
    // last one.
    void Update()
    {
        mElapsed += Time.deltaTime;
        float delay = Number("delay"), time = Number("time");
        if (mElapsed < delay) return;
        float t = time <= 0 ? 1f : System.Math.Min(1f, (mElapsed - delay) / time);
        float eased = t * t * (3f - 2f * t);
        object from = mArgs["from"], to = mArgs["to"];
        object value = from is Vector3 a ? (object)(a + ((Vector3)to - a) * eased) : Number("from") + (Number("to") - Number("from")) * eased;
        if (mArgs.ContainsKey("onupdate")) gameObject.SendMessage((string)mArgs["onupdate"], value);
        if (t < 1f) return;
        Destroy(this);
        if (mArgs.ContainsKey("oncomplete"))
        {
            GameObject target = mArgs["oncompletetarget"] as GameObject ?? gameObject;
            target.SendMessage((string)mArgs["oncomplete"]);
        }
    }
}
