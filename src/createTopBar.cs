/*
 * At Start, instantiates the topbar prefab under panel, scales it to 240 on each axis and places
 * it 64 units up.
 */
using UnityEngine;

public class createTopBar : MonoBehaviour {

	public GameObject panel;
	public Transform topbar;

	void Start () 
	{
		Transform TopBar = Instantiate(topbar, 
		                               Vector3.zero, 
		                               Quaternion.identity) as Transform;
		TopBar.SetParent(panel.transform);
		TopBar.localScale = new Vector3(240, 240, 240);
		TopBar.localPosition = new Vector3(0f,64f,0f);

	}
	
	void Update () 
	{
		
	}
}
