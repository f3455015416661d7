using UnityEngine;
using SimpleJSON;
public class TexaInit : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // Sent from Awake, so it fires when this object is created, ahead of its Start.
        API.Broadcast("ComEvent::GAME_ENTER_TEXAS");
	}
	void Start () {
	}
	// Update is called once per frame
	void Update () {
	}
}
