/*
 * Attaches one public integer, Value, to a GameObject.
 */
using UnityEngine;

public class YMUIMasterButton : MonoBehaviour
{
	public int Value;
}
