/*
 * Streams numbered map scenes in additively and keeps three in play: previous, current and next.
 * Two background transforms move between positions chosen by the parity of the map id. Each map
 * scene's MapScene hands its root back through LoadedMapTr, and iLoadMap picks it up after the
 * async load. LoadAsyncMaps advances the chain: it shifts the camera and maps down, increments
 * CurrentMapId with wraparound, saves it, and starts loading the following map. On the Loading
 * state the camera resets, the start graphics and backgrounds match the parity, the previous map
 * is destroyed and a missing next map is loaded.
 */
using UnityEngine;
using System.Collections;

public class MapManager : MonoBehaviour
{   	
	public int MaxNumberOfMaps;
	public GameObject MapStartLight;
	public GameObject MapStartDark;
    public Transform LightMapBack01;
    public Transform LightMapBack02;
    public Transform GameCameraTr;

	/// <summary>
	/// Written by MapScene.Start of a newly loaded map scene, then taken and cleared by iLoadMap.
	/// </summary>
	private Transform _loadedMapTr;
	private Transform _prevMapTr;
    private Transform _currentMapTr;
    private Transform _nextMapTr;
    private Vector3 _lightMapBack01EvenPos;
    private Vector3 _lightMapBack02EvenPos;
    private Vector3 _lightMapBack01OddPos;
    private Vector3 _lightMapBack02OddPos;
	private Vector3 _gameCameraResetPos;

	private int _currentMapId;          
	private static MapManager _reference;

	/************************************************/
	public Transform LoadedMapTr{
		set{_loadedMapTr = value;}
	}
	/************************************************/
	public static MapManager Instance {
		get { return _reference; }
	}
	/************************************************/
	private void Awake()
    {
        _reference = this;
		// Captured before any shift, so the Loading state can undo every Translate done by
		// LoadAsyncMaps.
		_gameCameraResetPos = GameCameraTr.position;
        _lightMapBack01EvenPos = new Vector3(0.0f, -3198.0f, LightMapBack01.position.z);
        _lightMapBack02EvenPos = new Vector3(0.0f, 3368.4f,  LightMapBack02.position.z);
        // The odd positions are the even ones plus 3283.2 on y: -3198 + 3283.2 = 85.2 and 3368.4 +
        // 3283.2 = 6651.6.
        _lightMapBack01OddPos  = new Vector3(0.0f, 85.2f,    LightMapBack01.position.z);
        _lightMapBack02OddPos  = new Vector3(0.0f, 6651.6f,  LightMapBack02.position.z);
    }
	/************************************************/
	private void Start()
	{
        // Needs CoreManager.Instance to exist by Start, and OnDestroy removes the same handler.
        CoreManager.Instance.OnGameStateEvent += onGameState;
	}
	/************************************************/
	private void OnDestroy()
	{
        CoreManager.Instance.OnGameStateEvent -= onGameState;
    }
	/************************************************/
	private void onGameState(GameState state)
	{	
		switch (state) {
			case GameState.Loading:
                GameCameraTr.position = _gameCameraResetPos;
				// Loads only when no next map is waiting. iLoadMap first loads the current map
				// itself if _currentMapTr is null, as after SetMapsForNewGame.
				if (_nextMapTr==null){
					StartCoroutine(iLoadMap(CurrentMapId + 1));
                }
				// Even ids show the dark start object and odd ids the light one.
				if (CurrentMapId % 2 == 0) {
					MapStartLight.SetActive(false);
					MapStartDark.SetActive(true);

                    LightMapBack01.position = _lightMapBack01EvenPos;
                    LightMapBack02.position = _lightMapBack02EvenPos;
                }
				else {
                    MapStartLight.SetActive(true);
					MapStartDark.SetActive(false);

                    LightMapBack01.position = _lightMapBack01OddPos;
                    LightMapBack02.position = _lightMapBack02OddPos;
                }
				if (_prevMapTr) {
                    Destroy (_prevMapTr.gameObject);
                }
                break;
        }
	}
	/************************************************/
	public int CurrentMapId {
		get { return _currentMapId; }
		// Every assignment also rewrites the on-screen map label, so the increment and the wrap in
		// LoadAsyncMaps each update it.
		set { _currentMapId = value;
              GameScene.Instance.MapNumberText.text = "MAP " + value.ToString();
        }
	}
	/************************************************/
	public void SetMapsForNewGame()
	{	
		if (_currentMapTr) Destroy(_currentMapTr.gameObject);
        if (_nextMapTr) Destroy(_nextMapTr.gameObject);
        // With both cleared, the next Loading state rebuilds the current map and its successor
        // from scratch through iLoadMap.
        _currentMapTr = _nextMapTr = null;
	}
	/************************************************/
	public void LoadAsyncMaps()
	{	
		MapStartLight.SetActive(false);
		MapStartDark.SetActive(false);
		if (_prevMapTr) Destroy(_prevMapTr.gameObject);
        // Needs iLoadMap to have finished, because the Translate calls below use both the map that
        // was current and the one that was next.
        _prevMapTr = _currentMapTr;
        _currentMapTr = _nextMapTr;
        _nextMapTr = null;
		CurrentMapId++;
		// Wraps after the last map: with MaxNumberOfMaps 5, id 5 becomes 6 and then 1.
		if (CurrentMapId > MaxNumberOfMaps) CurrentMapId = 1;
		LastMapId = CurrentMapId;

        // Camera and both maps move by the same -3283.2, so they stay aligned. A next map placed
        // at y 3368.4 lands at 85.2, where iLoadMap puts a first map.
        GameCameraTr.Translate(0f,-3283.2f,0f);
        _prevMapTr.Translate(0f,-3283.2f,0f);
        _currentMapTr.Translate(0f,-3283.2f,0f);

		if (CurrentMapId % 2 == 0) {
            LightMapBack01.position = _lightMapBack01EvenPos;
            LightMapBack02.position = _lightMapBack02EvenPos;
        }
        else {
            LightMapBack01.position = _lightMapBack01OddPos;
            LightMapBack02.position = _lightMapBack02OddPos;
        }
        // Matches the wrap inside iLoadMap, so at id MaxNumberOfMaps map 1 is preloaded.
        if (CurrentMapId < MaxNumberOfMaps) {
            StartCoroutine(iLoadMap(CurrentMapId + 1));
        }
        else {
            StartCoroutine(iLoadMap(1));
        }
	}
	/************************************************/
	private IEnumerator iLoadMap(int nextMapId)
	{	
		// First load of a chain: the map just before nextMapId becomes current and is placed at y
		// 85.2.
		if (_currentMapTr == null){
			yield return Application.LoadLevelAdditiveAsync("map" + (nextMapId-1));
			// MapScene sets _loadedMapTr in its Start, so at most one end-of-frame wait is given
			// for it to arrive.
			if (!_loadedMapTr) {yield return new WaitForEndOfFrame();}
            _currentMapTr = _loadedMapTr;
            _loadedMapTr = null;
 			_currentMapTr.position  = new Vector3(0f, 85.2f, 0f);
		}

		// Asking for MaxNumberOfMaps + 1 loads map 1.
		if (nextMapId > MaxNumberOfMaps) nextMapId = 1;
        yield return Application.LoadLevelAdditiveAsync("map" + nextMapId);
		if (!_loadedMapTr) {yield return new WaitForEndOfFrame();}
		_nextMapTr = _loadedMapTr;
        _loadedMapTr = null;
        // The next map waits above the current one at y 3368.4 until LoadAsyncMaps shifts it down.
        _nextMapTr.position = new Vector3(0f, 3368.4f, 0f);
	}	
	/************************************************/
	public int LastMapId {
		// Returns -1 when nothing has been saved yet.
		get { return PlayerPrefs.GetInt("LastMapId",-1); }
		set { PlayerPrefs.SetInt("LastMapId", value); }
	}
	/************************************************/
}
