/*
 * Empty abstract serializable base type with no members of its own.
 */
using UnityEngine;

[System.Serializable]
public abstract class SaveGame
{

}
