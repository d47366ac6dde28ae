// Stand-in of the iTween tweening plug-in: its tweens are visual only, so they do nothing here.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ColorFrom(GameObject target, Hashtable args)
    {
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
    }
}
