/*
 * Spins its object about its local z axis at speed degrees per second.
 */
using UnityEngine;

public class PlayRotation : MonoBehaviour {

    public float speed;
	void Start () {
		
	}
	
	void Update () {
        transform.Rotate(Vector3.forward * Time.deltaTime * speed);
	}
}
