using UnityEngine;

public class TrailRendererLayerSort : MonoBehaviour {

    public TrailRenderer trail;
    // Use this for initialization
    void Start () {
        trail.sortingLayerName = "Background";// Asigna la layer a la trail por código, para no asignarla manualmente en cada prefab del personaje.
        trail.sortingOrder = -10;
    }
}
