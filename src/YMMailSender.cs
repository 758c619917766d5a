/*
 * Exposes a static SendLogMail method whose body is empty, so calling it does nothing.
 */
using YMDebugDLL;
using UnityEngine;
using UnityEngine.Advertisements;

public class YMMailSender : MonoBehaviour
{
	public static void SendLogMail()
	{	
	}
}
