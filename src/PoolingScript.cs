/*
 * Copies its inspector settings into static fields and pre-instantiates each river module and
 * last-segment prefab as an inactive object in the static lists rivers and LastSegmentList.
 * Through the statics, other code can read the pool and its settings without a reference to this
 * component. Start resets the statics, so a scene reload starts again from position 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolingScript : MonoBehaviour
{
    [Tooltip("Cantidad maxima de Modulos sacados del pooling")][Range(4, 10)]
    public int bolsaDePooling = 5;
    public static int poolingBag = 0;
    public static int moduleTransition;
    [Tooltip("Cada X cantidad de modulos generados mover la bolsa una posicion hacia adelante")][Range(1, 40)]
    public int changeEveryXModule = 5;
    public static int arrLength;
    public static int platformChange;
    public static int poolPos;
    public static int positionTrans;
    [Tooltip("Cuanto movimientos es una posicion")][Range(1, 8)]
    public int poolPositionTransition = 1;
    int pooledAmount;
    [Range(1,50)][Tooltip("Que la pieza numer X sea una en particular")]
    public int specialPrefabPlace = 15;
    public static int specialPlace;
    [Tooltip("Todos los prefabs que se quieren spawnear, ordenarlos aca en orden de dificultad")]
    public GameObject[] riversPrefab;
    public static List<GameObject> rivers;

    public GameObject prefabPause;
    public static GameObject prefabStop;
    [Tooltip("Cuando el jugador completa todos los modulos, este segmento se empieza a repetir infinitamente")]
    public GameObject[] lastSegment;
    public static List<GameObject> LastSegmentList;


    void Start ()
    {
        platformChange = 0;
        specialPlace = specialPrefabPlace;
        poolPos = 0;
        // The static value is one less than the inspector value, so the default 5 becomes 4.
        poolingBag = bolsaDePooling - 1;
        moduleTransition = changeEveryXModule;
        arrLength = riversPrefab.Length;
        prefabStop = prefabPause;
        positionTrans = poolPositionTransition;
        rivers = new List<GameObject>();
        LastSegmentList = new List<GameObject>();
        // One instance per prefab, so rivers[i] comes from riversPrefab[i] and keeps the
        // difficulty order of the array.
        pooledAmount = riversPrefab.Length;

        for (int i = 0; i < pooledAmount; i++)
        {
            int _prefabToPool = i;

            if (i > riversPrefab.Length - 1)
            {
                _prefabToPool -= riversPrefab.Length;
            }
            GameObject riv = Instantiate(riversPrefab[_prefabToPool]);
            riv.SetActive(false);
            rivers.Add(riv);
            
        }
        // The repeating last segment gets its own list, one inactive instance per prefab in array
        // order.
        for (int i = 0; i < lastSegment.Length; i++)
        {
            GameObject lastS = Instantiate(lastSegment[i]);
            lastS.SetActive(false);
            LastSegmentList.Add(lastS);

        }
    }
}
