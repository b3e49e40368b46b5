using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The waypoints of a module are the children of this object.
/// </summary>
public class Waypoints : MonoBehaviour
{
    // Puntajes (records) que todavia se tienen que mostrar en un checkpoint
    public static List<int> scoresToShow = new List<int>();

    public float score()
    {
        return transform.childCount;
    }

    public void ShowCheckpoint(float score)
    {
        Transform checkpoint = transform.parent.Find("Checkpoint");
        checkpoint.position = transform.GetChild((int)score).position;
        checkpoint.gameObject.SetActive(true);
    }
}
