using UnityEngine;

public class Init : MonoBehaviour {
	public static Init Instance;

	public int index;

	// Use this for initialization
	void Start () {
		Instance = this;
		DontDestroyOnLoad (this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
