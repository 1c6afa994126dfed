// Stand-in for the iTween animation library: nothing is drawn here, so a shake changes nothing.
using UnityEngine;

public static class iTween
{
    public static void ShakeScale(GameObject target, Vector3 amount, float time) { }
}
