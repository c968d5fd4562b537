/// <summary>
/// The value type of VitalDictionary.
/// </summary>
[System.Serializable]
public class Vital {
}
