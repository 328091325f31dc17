/*
 * Holds only the rider server URL string, with no other settings.
 */
using UnityEngine;

public class RiderConfig
{				
	public string mServerURL;
}
