/*
 * Offers assertion calls, with and without a message; both bodies are empty.
 */
using UnityEngine;

public class DebugUtils {
	
	public static void Assert(bool condition) {
	}
	
	public static void Assert(bool condition, string  Message) {
	}	
}
