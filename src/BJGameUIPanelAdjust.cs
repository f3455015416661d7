/*
 * MonoBehaviour whose Awake, Start and Update callbacks all have empty bodies.
 */
using UnityEngine;

public class BJGameUIPanelAdjust : MonoBehaviour {

	void Awake () {
	}

	void Start () {
	}
	
	void Update () {
	
	}
}
