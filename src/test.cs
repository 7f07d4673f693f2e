using UnityEngine;

public class test : MonoBehaviour {
	// Use this for initialization
	void Start () {
        PlayQue();
	}
	
	// Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Logs unscaled time and reschedules itself every 0.01 s. Nothing in this class stops it.
    /// </summary>
    void PlayQue()
    {
        Debug.Log(Time.unscaledTime);
        Invoke("PlayQue", 0.01f);
    }
}
