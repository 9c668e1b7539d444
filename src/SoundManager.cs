/*
 * Central audio service for the scene, reached through Instance, that plays clips by name from a
 * Resources folder through reusable BasicSound objects kept per name in setSounds. Dialogue goes
 * through PlayDialogueClip, which stops other dialogue, tracks a main and an optional important
 * source, ducks every SoundGroup and queues a second important line until the first ends.
 * BasicSound calls back into LoadClip and UnloadClip, which reference-count loaded clips, unload
 * an asset at zero, then unduck and park the sound object again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {
	
	#region Sound effect constants
	//Sound effect identifiers for quick usage.
	public const string DOOR_CLOSE = "door_close";
	public const string DOOR_OPEN = "door_open";
	public const string OPEN_NOTEBOOK = "notebook_open";
	public const string CLOSE_NOTEBOOK = "notebook_open";
	public const string PAGE_FLIPPED = "notebook_page";
	public const string NOTEBOOK_SETTINGS_BUTTON_TAPPED = "menu_gui";
	public const string BOOKMARK_TAPPED = "notebook_page";
	public const string NOTEBOOK_GENERIC_TAP = "menu_gui";
	public const string NOTEBOOK_CLUE = "notebook_clue";

	public const string OPEN_INVENTORY = "inventory_tap";
	public const string CLOSE_INVENTORY = "inventory_tap";
	public const string TAKE_INVENTORY = "inventory_take";

	public const string INTERACTIBLE_TAP = "interactible_tap";

	[SerializeField]
	private string guiButtonClipName;
	[SerializeField]
	private string interactibleTapClipName;


	#endregion Sound effect constants

	//Sound's are loaded dynamically. Have to be within a Resources directory.
	//Called with a more rigid system. Use identifier for data, dialogue etc.
	
	//Use singleton for easy access in other scripts.
	
	private const float managedClipMinLength = 5f;
	
	/// <summary>
	/// Set in Awake; Instance logs an error when read before that, unless OnDestroy has already
	/// run.
	/// </summary>
	private static SoundManager instance;
	
	private AudioListener audioListener;
	
	/// <summary>
	/// Loaded clips by name with a use count and the BasicSound that loaded them; StopClip and
	/// FadeClip reach sounds only through this map.
	/// </summary>
	private Dictionary<string,ClipInfo> loadedClips;
	
	/// <summary>
	/// Set by UnloadedImportantSource when an important sound finishes; PlayQueuedImportantDialogue
	/// waits for it before retrying.
	/// </summary>
	private bool playQueued;
	
	public static SoundManager Instance {
		get {
			if(instance == null && !isDestroyed) {
				Debug.LogError("There is no SoundManager in the scene (or you're trying to access it before its awake method was called).");
			}
			return instance;
		}
	}
	private static bool isDestroyed = false;
	
	void OnDestroy() {
		isDestroyed = true;
	}
	
	private bool isSoundOn = true;
	public bool IsSoundOn {
		get {return isSoundOn;}
		// Turning sound off pauses the global AudioListener, resets ducking and stores the choice
		// in InformationManager; Start reads it back from there.
		set {
			isSoundOn = value;
			AudioListener.pause = !isSoundOn;
			CurrentDuckingVolume = 1;
			Singleton<InformationManager>.Instance.SoundOn = value;
		}
	}
	
	public List<SoundGroup> SoundGroups;
	/// <summary>
	/// One SoundGroup per name in the GROUP enum; lookups index by (int)group, so enum values must
	/// run from 0 to count minus one.
	/// </summary>
	public static int TotalSoundGroups = Enum.GetNames(typeof(SoundGroup.GROUP)).Length;
	
	/// <summary>
	/// One BasicSound per clip name, reused across plays: created lazily by the play methods,
	/// reactivated on reuse and deactivated by UnloadClip.
	/// </summary>
	private Dictionary<string,BasicSound> setSounds;
	
	public BasicSound CurrentMainSource {get; private set;}
	public float CurrentDuckingVolume {get;private set;}
	
	public BasicSound CurrentImportantSource {get;private set;}
	
	void Awake() {
		instance = this;
		CurrentDuckingVolume = 1;
		
		loadedClips = new Dictionary<string, ClipInfo>();
		SoundGroups = new List<SoundGroup>();
		
		// Reuses any AudioListener in the scene, otherwise adds one on a child of this object.
		audioListener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
		if(audioListener == null) {
			Debug.Log("Could not find active AudioListener in scene, creating new one on SoundManager.");
			audioListener = new GameObject("Audio Listener").AddComponent<AudioListener>();
			audioListener.transform.parent = transform;
		}
		for(int i = 0; i < TotalSoundGroups; i++) {
			SoundGroups.Add(new SoundGroup((SoundGroup.GROUP)i));
		}
		
		setSounds = new Dictionary<string, BasicSound>();
		// Only BasicSounds on direct children are registered; a later sound with the same ClipName
		// is skipped with a warning, so the first one wins.
		foreach(Transform child in transform) {
			foreach(BasicSound sound in child.gameObject.GetComponents<BasicSound>()) {
				if(setSounds.ContainsKey(sound.ClipName)) {
					Debug.LogWarning(sound.ClipName + " already exists.");
					continue;
				}
				setSounds.Add(sound.ClipName, sound);				
			}
		}
	}
	
	void Start() {
		IsSoundOn = Singleton<InformationManager>.Instance.SoundOn;
	}
	
	void Reset() {
		CurrentDuckingVolume = 1;
	}
	
	
	void SwitchAudioListener(Camera newCamera) {
		
	}
	
	
	//Dialogue clips should use this. They will be put in a certain queue by default, overlapping sounds are not allowed.
	public BasicSound PlayDialogueClip(string clipName, BasicSound.OnDoneDelegate OnDone = null, bool important = false, bool duckOthers = true, float duckVolume = 0.2f, int additionalSoundGroup = -1) {
		// Rejects empty names, the name "0", the clip already playing as main source, and any
		// non-important line while an important one plays; an important request during an
		// important line passes on to the queue below.
		if(clipName == string.Empty || clipName == "0" || (CurrentMainSource != null && clipName == CurrentMainSource.ClipName) || (!important && CurrentImportantSource != null) ) {
			return null;
		}
		//Check if the basicsound for this sound exists.
		BasicSound sound;
		if(!setSounds.ContainsKey(clipName)) {
			sound = new GameObject("Dialogue " + clipName).AddComponent<BasicSound>();
			sound.transform.parent = transform;
			sound.ClipName = clipName;
			sound.StandardVolume = 1;
			sound.Volume = 1;
			sound.AddToGroup(SoundGroup.GROUP.Dialogue);
			setSounds.Add(clipName, sound);
		}
		else {
			sound = setSounds[clipName];
			sound.gameObject.SetActive(true);
		}
		if(IsValidSoundGroup(additionalSoundGroup)) {
			sound.AddToGroup((SoundGroup.GROUP)additionalSoundGroup);
		}
		
		// A new important line waits for the current one: the coroutine retries this method once
		// playQueued is set, and the sound is returned now although it has not started.
		if(CurrentImportantSource != null && important) {
			playQueued = false;
			StartCoroutine(PlayQueuedImportantDialogue(clipName,OnDone,important,duckOthers,duckVolume,additionalSoundGroup));
			return sound;
		}
		
		AudioClip clip = Resources.Load(clipName, typeof(AudioClip)) as AudioClip;
		if(clip != null) {
			// The Dialogue group is stopped first so lines do not overlap.
			StopClips(SoundGroup.GROUP.Dialogue);
			if(important) {
				CurrentImportantSource = sound;
				// UnloadedImportantSource clears the important slot and releases any queued
				// important line once this sound reports done.
				sound.OnDone += UnloadedImportantSource;
			}
			if(CurrentMainSource != null) {
				CurrentMainSource.IsMainSource = false;
			}
			CurrentMainSource = sound;
			sound.IsMainSource = true;
			sound.PlaySound(clip);
			sound.OnDone += OnDone;
			// Every SoundGroup is ducked to duckVolume, which is also kept as CurrentDuckingVolume
			// until Unduck restores 1.
			if(duckOthers) {
				sound.IsMainSource = true;
				for(int i = 0; i < SoundGroups.Count; i++) {
					SoundGroups[i].Duck(duckVolume);
					CurrentDuckingVolume = duckVolume;
				}
			}
			StartCoroutine(sound.UnloadAfterFinished());
			return sound;
		}
		else {
			Debug.LogWarning("Could not find audio clip in a resources folder: " + clipName);
			// Clearing the main source keeps a later request for the same name from being rejected
			// as already playing.
			if(CurrentMainSource != null) {
				CurrentMainSource.IsMainSource = false;
			}
			CurrentMainSource = null;
			sound.IsMainSource = false;
		}
		return null;
	}
	
	IEnumerator PlayQueuedImportantDialogue (string clipName, BasicSound.OnDoneDelegate OnDone, bool important ,bool duckOthers = true, float duckVolume = 0.2f, int additionalSoundGroup = -1) {
		while(!playQueued) {
			yield return new WaitForEndOfFrame();	
		}
		PlayDialogueClip(clipName,OnDone,important,duckOthers,duckVolume,additionalSoundGroup);
	}
	
	void UnloadedImportantSource (BasicSound sound) {
		playQueued = true;
		CurrentImportantSource.OnDone -= UnloadedImportantSource;
		// The slot is only cleared when the finished sound is still the current important source.
		if(sound == CurrentImportantSource) {
			CurrentImportantSource = null;
		}
	}
	
	
	bool IsValidSoundGroup(int group) {
		return group >= 0 && group < TotalSoundGroups;
	}
	
	
	//Sound effects and music could use this. It won't overlap other dialogue sounds.
	public void PlayClip(string clipName, SoundGroup.GROUP group = SoundGroup.GROUP.Other, BasicSound.OnDoneDelegate onDoneHandler = null) {
		if(clipName == string.Empty || clipName == "0")
			return;
		Debug.Log("SM::PlayClip: " + clipName);
		BasicSound sound;
		if(!setSounds.ContainsKey(clipName)) {
			sound = new GameObject("Sound " + clipName).AddComponent<BasicSound>();
			sound.ClipName = clipName;
			sound.AddToGroup(group);
			sound.transform.parent = transform;
			setSounds.Add(clipName, sound);
		}
		else {
			sound = setSounds[clipName];
			sound.gameObject.SetActive(true);
		}
		
		// Assignment replaces any earlier done handler on this reused sound rather than adding to
		// it.
		sound.OnDone = onDoneHandler;
		if(sound.PlaySound()) {
			StartCoroutine(sound.UnloadAfterFinished());
		}
	}
	
	
	
	//Play clip, attached to transform.
	public void PlayClip(string clipName, Transform parent, SoundGroup.GROUP group = SoundGroup.GROUP.Other, BasicSound.OnDoneDelegate onDoneHandler = null) {
		if(clipName == string.Empty || clipName == "0")
			return;
		BasicSound sound;
		if(!setSounds.ContainsKey(clipName)) {
			sound = new GameObject("Dialogue " + clipName).AddComponent<BasicSound>();
			sound.ClipName = clipName;
			sound.AddToGroup(group);
			setSounds.Add(clipName,sound);
		}
		else {
			sound = setSounds[clipName];
			sound.gameObject.SetActive(true);
		}
		// The sound follows the given parent at its origin until UnloadClip moves it back under
		// this manager.
		sound.transform.parent = parent;
		sound.transform.localPosition = Vector3.zero;
		
		sound.OnDone = onDoneHandler;
		if(sound.PlaySound()) {
			StartCoroutine(sound.UnloadAfterFinished());
		}
	}
	
	//Play a random clip from a specifc group.
	public void PlayRandomClip (SoundGroup.GROUP soundGroup = SoundGroup.GROUP.Stinger) {
		// The random name goes through the plain PlayClip, so a newly created sound joins the
		// Other group.
		PlayClip(SoundGroups[(int)soundGroup].GetRandom());
	}
	
	public void PlayRandomDialogueClip(SoundGroup.GROUP soundGroup, bool important = false) {
		string next = SoundGroups[(int)soundGroup].GetRandom();
		// The group index is also passed as additionalSoundGroup, so the sound joins that group
		// besides Dialogue.
		PlayDialogueClip(next, null, important, true, 0.2f, (int)soundGroup);
	}
	
	//Stop a clip when playing.
	public void StopClip(string clipName) {
		if(loadedClips.ContainsKey(clipName))
			loadedClips[clipName].sound.StopSound();
	}
	
	//Stop all sounds from a group.
	public void StopClips (SoundGroup.GROUP group = SoundGroup.GROUP.Dialogue) {
		SoundGroups[(int)group].Stop();
	}
	
	
	
	//Fading is duration of fade. So if a volume fades from 1 to 0 in 5 seconds, 5 is the fade time.
	public void FadeClip(string clipName, float fadeTime, float targetVolume) {
		if(!loadedClips.ContainsKey(clipName))
			return;
		loadedClips[clipName].sound.Fade(fadeTime, targetVolume);
		
	}
	
	//Removes the ducking volume.
	public void Unduck() {
		CurrentDuckingVolume = 1;
		foreach(SoundGroup group in SoundGroups) {
			group.Unduck();
		}
		if(CurrentMainSource != null) {
			CurrentMainSource.IsMainSource = false;
			CurrentMainSource = null;
		}
	}
	
	
	//Called by basicsounds to play certain clip.
	public AudioClip LoadClip(string clipName, BasicSound sound) {
		// With sound off nothing is loaded and the caller gets null.
		if(!IsSoundOn) {
			return null;
		}
		
		// A clip already loaded is shared: its use count goes up and the cached asset is returned.
		if(loadedClips.ContainsKey(clipName) && loadedClips[clipName] != null && loadedClips[clipName].clip != null) {
			loadedClips[clipName].useCount++;
			return loadedClips[clipName].clip;
		}
		
		AudioClip loadedClip = Resources.Load(clipName, typeof(AudioClip)) as AudioClip;
		if(loadedClip == null) {
			Debug.LogWarning("Could not find audio clip in resources folder: "+clipName);
			// A missing clip also lifts any ducking a dialogue line may have set for it.
			Unduck();
			return null;
		}
		
		// The first sound to load a clip is the one StopClip and FadeClip later act on.
		loadedClips.Add(clipName, new ClipInfo() {clip = loadedClip, useCount = 1, sound = sound});
		return loadedClip;
	}
	
	//When all sound sources are finished, or are forced to stop, this method is called to unload clips.
	public void UnloadClip(string clipName) {
		if(clipName == null || !loadedClips.ContainsKey(clipName)) {
			return;
		}
		// Example: two LoadClip calls give useCount 2; the first UnloadClip keeps the asset at 1,
		// the second reaches 0, unloads it and drops the entry.
		loadedClips[clipName].useCount--;
		if(loadedClips[clipName].useCount == 0) {
			Resources.UnloadAsset(loadedClips[clipName].clip);
			
			loadedClips.Remove(clipName);
		}
		
		// Every unload lifts ducking and releases the main source, whichever clip ended.
		Unduck();
		
		if(setSounds.ContainsKey(clipName)) {
			
			// The reused sound is parked back under this manager and deactivated; the play methods
			// reactivate it.
			setSounds[clipName].transform.parent = transform;
			setSounds[clipName].gameObject.SetActive(false);
		}
	}
	
	void Update() { 
	}
	
	void TestFading () {
		
		if(Input.GetKeyDown(KeyCode.Z)) {
			SoundGroups[0].Fade(1,1);
		}
		if(Input.GetKeyDown(KeyCode.X)) {
			SoundGroups[0].Fade(1,0);
		}
		
		if(Input.GetMouseButtonDown(0)) {
			SoundGroups[2].Fade(1,0);
		}
		
	}
	
	void TestPlayingClips() {
		if(Input.GetMouseButtonDown(0)) {
			PlayRandomClip();
		}
		else if(Input.GetMouseButtonDown(1)) {
			PlayClip("stinger_bass_01");
		}
		else if(Input.GetKeyDown(KeyCode.UpArrow)) {
			PlayDialogueClip("stinger_piano_02");
		}
	}
	
	void TestDucking (){
		if(Input.GetMouseButtonDown(1)) {
			PlayClip("Bass_Stinger_01");
		}
	}
	
	/// <summary>
	/// Bookkeeping for one loaded clip: the asset, how many loads share it, and the sound that
	/// first loaded it.
	/// </summary>
	class ClipInfo {
		public AudioClip clip;
		public int useCount;
		public BasicSound sound;
	}
}
