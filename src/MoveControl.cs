/*
 * Moves the object in the XY plane, following the first finger's drag each frame.
 */
using UnityEngine;

public class MoveControl : MonoBehaviour {
    const float speed = 3f;

    private void Update() {
        float x, y;

        GetMobile(out x, out y);

        // Speed scales the pixel delta: a 10-pixel drag in one frame at 60 fps moves 10 × 3 / 60 =
        // 0.5 units.
        transform.position += new Vector3(x, y) * speed * Time.deltaTime;
    }

    void GetMobile(out float h, out float v) {
        if (Input.touchCount > 0) {
            // Only the Moved phase counts, so a finger that is held still or just lifted adds no
            // motion.
            if (Input.GetTouch(0).phase == TouchPhase.Moved) {
                Vector2 dtPos = Input.GetTouch(0).deltaPosition;
                h = dtPos.x;
                v = dtPos.y;
            }
            else h = v = 0;
        }
        else {
            h = v = 0;
        }
    }

    void GetDesktop(out float h, out float v) {
        h = Input.GetAxis("Horizontal");
        v = Input.GetAxis("Vertical");
    }
}
