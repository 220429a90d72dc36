using UnityEngine;

namespace AssemblyCSharp
{
	public class PlayAudio : MonoBehaviour
	{
	    public AudioClip[] AudioFiles;
	    private AudioSource source;
		// Use this for initialization
		void Start ()
	    {
	        // The first clip is assigned but not played. With no clips, the source keeps whatever
	        // clip it already had.
	        source = GetComponent<AudioSource>();
	        int currentSongIndex = 0;
	        if (AudioFiles.Length > 0)
	        {
	            source.clip = AudioFiles[currentSongIndex];
	        }
	    }

	    // Update is called once per frame
	    void Update ()
	    {
			
		}
	}
}
