/*
 * Concrete string-to-float SerializableDictionary, marked Serializable for Unity.
 */
using UnityEngine;

[System.Serializable]
public class StatDictonary : SerializableDictionary<string, float>
{

}
