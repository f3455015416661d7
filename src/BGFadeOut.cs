/*
 * MonoBehaviour whose Start and Update callbacks both have empty bodies.
 */
using UnityEngine;
using DG.Tweening;
public class BGFadeOut : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
