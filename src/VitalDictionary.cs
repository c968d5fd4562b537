/*
 * Concrete SerializableDictionary from string keys to Vital values, marked Serializable for Unity.
 */
using UnityEngine;

[System.Serializable]
public class VitalDictionary : SerializableDictionary<string, Vital>
{

}
