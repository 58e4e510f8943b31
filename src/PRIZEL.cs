/*
 * Moves this object to the mouse cursor each frame, placing it where the camera's ray through the
 * cursor meets the plane z = 0.
 */
using UnityEngine;

public class PRIZEL : MonoBehaviour
{
    public Vector3 kursor = new Vector3();
    private Vector3 kursor_in_world = new Vector3();
    void Start()
    {
        
    }
    void Update()
    {
        this.kursor = Input.mousePosition;

        kursor_in_world = GetWorldPositionOnPlane(kursor, 0);

        transform.position = kursor_in_world;
    }

    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)

    {
        // The ray runs from the main camera through the screen point, and the plane faces along
        // the z axis through depth z; the point at the hit distance along the ray is returned.
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
        float distance;
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }

}
