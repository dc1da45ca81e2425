/*
 * Spins the object every frame at a random rate, of length 50 degrees per second, chosen once at
 * start.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour {
    Vector3 rotation;

    private void Start() {
        rotation = Random.onUnitSphere * 50;
    }

    private void Update() {
        transform.Rotate(rotation * Time.deltaTime);
    }
}
