/*
 * Shows a song's duration and current time as text, read from nativeMusicPlayerManager, and hides
 * its own object on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SongLengthCounter : MonoBehaviour
{	
	public GameObject TxtDurationObject;
	public GameObject TxtCurrentTimeObject;

	private Text _txtDuration;
	private Text _txtCurrentTime;
	

	// Use this for initialization
	void Start ()
	{
		gameObject.SetActive(false);
	}
	
	void GetSongData ()
	{
		// Both values use plain ToString, with no time formatting.
		_txtDuration.text = nativeMusicPlayerManager.songDuration().ToString();
		_txtCurrentTime.text = nativeMusicPlayerManager.songCurrentTime().ToString();
	}
}
