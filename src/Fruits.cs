using UnityEngine;

/// <summary>
/// Resource paths of the fruit prefabs an enemy may drop; the enemies pick one of the first four.
/// </summary>
public class Fruits {
	public static string[] m_fruits = { "Fruits/Apple", "Fruits/Banana", "Fruits/Cherry", "Fruits/Pear" };
}
