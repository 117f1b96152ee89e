// Stand-in for LeanTween (LeanTween, LTDescr) and iTween: a tween lands on its end value at once.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    public LTDescr setDelay(float delay)
    {
        return this;
    }

    public LTDescr setRepeat(int repeat)
    {
        return this;
    }

    public LTDescr setEaseInExpo()
    {
        return this;
    }
}

public static class LeanTween
{
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        gameObject.transform.position = to;
        return new LTDescr();
    }

    // A tween lands at once, so none is left running to stop.
    public static void cancel(GameObject gameObject)
    {
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Vector3 p = gameObject.transform.localPosition;
        gameObject.transform.localPosition = new Vector3(p.x, to, p.z);
        return new LTDescr();
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        gameObject.transform.localScale = to;
        return new LTDescr();
    }

    // Sets the alpha of the object's Image, when it has one.
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        Image image = gameObject.GetComponent<Image>();
        if (image != null)
        {
            Color c = image.color;
            c.a = to;
            image.color = c;
        }
        return new LTDescr();
    }
}

public class iTween
{
    // No movement: the shake ends where it started.
    public static void ShakePosition(GameObject target, Hashtable args)
    {
    }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }
}
