using UnityEngine;

/// <summary>
/// A data-only component carrying one flag.
/// </summary>
public class DeathScript : MonoBehaviour
{
    // Defines whether the cat fell into a waterfall or not
	public bool isWaterFall;
}
