using UnityEngine;

public class Init : MonoBehaviour {
	public static Init I;

	public int index;

	// Use this for initialization
	void Start () {
		I = this;
		DontDestroyOnLoad (this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
