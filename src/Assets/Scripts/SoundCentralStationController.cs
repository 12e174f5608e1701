/*
 * Relays a sound trigger either to every station or to the stations chosen by index.
 */
using System;
using UnityEngine;

public class SoundCentralStationController : MonoBehaviour {

	public SoundStationController[] Stations;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SendSoundSignalToAll()
	{
		for (int i =0; i<Stations.Length; i++) {
			Stations[i].PlayAudioSource();
		}
	}
	public void SendSoundSignal(string piStation)
	{
		// piStation holds comma-separated indices; for example, "0,2" plays Stations[0] and
		// Stations[2], and a non-numeric or out-of-range entry throws.
		string[] stations = piStation.Split(new char[]{','});
		for (int i =0; i<stations.Length; i++) {
			Stations[int.Parse(stations[i])].PlayAudioSource();
		}
	}
}
