using UnityEngine;

public class TestNativeManager : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        _musicManager = new nativeMusicPickerManager();
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    private nativeMusicPickerManager _musicManager;
    public void OpenMusic()
    {



        // Start must have run first, because the picker manager is created there. The callback
        // fires when the native music library closes.
        _musicManager.openMusic(new nativeMusicPickerManager.UnityLibraryClosedCallback(OnMusicLibraryClosed));

    }

    private void OnMusicLibraryClosed()
    {
    }
}
