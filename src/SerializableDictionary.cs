using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// A dictionary that can be saved with BinaryFormatter; its subclasses close it over their key and value
/// types.
/// </summary>
[System.Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue> {
	public SerializableDictionary () {
	}

	protected SerializableDictionary (SerializationInfo info, StreamingContext context) : base (info, context) {
	}
}
