/*
 * Orbits the camera around the target's starting position by 5 degrees about the world Y axis
 * whenever the touch pad's vertical input changes.
 */
using UnityEngine;

public class AdCamera : MonoBehaviour
{
    public SimpleTouchPad touchPad;
    public GameObject target;
    float currentTranslation;
    public float rotationSpeed = 10f;
	public float speed = 10.0f;
    Vector3 point;
    void Start()
    {
        point = target.transform.position;
        transform.LookAt(point);
    }
    void FixedUpdate()
    {
        var tmove = touchPad.GetDirection();

        float newTranslation = tmove.y * speed;
        if (this.currentTranslation != newTranslation)
        {
            this.currentTranslation = newTranslation;
            // This runs once per change and not every frame, so holding y at 0.5 turns the camera
            // once; speed only scales the value compared.
            transform.RotateAround(point, new Vector3(0, 1f, 0), 5f * ((tmove.y >= 0) ? 1f : -1f));
        }
    }
}
