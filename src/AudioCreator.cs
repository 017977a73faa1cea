/*
 * Picks a music prefab from Resources by the current level id and instantiates it together with
 * the sfx prefab. Both copies, and this object itself, are parented under a GameObject named
 * "AUDIO", which is found in the scene or created.
 */
using UnityEngine;

public class AudioCreator : MonoBehaviour {

	public GameObject sfx;

	void Awake() {
        GameObject levelMusic;

        // Ids 1–9 play world 1 music, 10 plays the world 1 boss track, and 11–20, 21–30 and 31–40
        // play worlds 2, 3 and 4. Any other id leaves levelMusic null.
        if (GameManager.Instance.levelId >= 1 && GameManager.Instance.levelId <= 9)
        {
            levelMusic = Resources.Load("AUDIO/Music/Music_World_1") as GameObject;
        }
        else if (GameManager.Instance.levelId == 10)
        {
            levelMusic = Resources.Load("AUDIO/Music/Music_World_1_BOSS") as GameObject;
        }
        else if (GameManager.Instance.levelId >= 11 && GameManager.Instance.levelId <= 20)
        {
            levelMusic = Resources.Load("AUDIO/Music/Music_World_2") as GameObject;
        }
        else if (GameManager.Instance.levelId >= 21 && GameManager.Instance.levelId <= 30)
        {
            levelMusic = Resources.Load("AUDIO/Music/Music_World_3") as GameObject;
        }
        else if (GameManager.Instance.levelId >= 31 && GameManager.Instance.levelId <= 40)
        {
            levelMusic = Resources.Load("AUDIO/Music/Music_World_4") as GameObject;
        }
        else
        {
            levelMusic = null;
        }

		GameObject audioMusicPrefab = Instantiate(levelMusic) as GameObject;
		GameObject audioSfxPrefab = Instantiate(sfx) as GameObject;

		// Looks the parent up by name, so an existing "AUDIO" object is reused rather than
		// duplicated.
		GameObject audioParent = GameObject.Find("AUDIO");
		if(audioParent == null){
			audioParent = new GameObject("AUDIO");
		}

		audioMusicPrefab.transform.parent = audioParent.transform;
		audioSfxPrefab.transform.parent = audioParent.transform;
        this.transform.parent = audioParent.transform;
	}
}
