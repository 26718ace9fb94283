using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    // Start is called before the first frame update
    private Camera cameraToFollow;
    void Start()
    {
        cameraToFollow = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        // Turns this object's forward away from the camera every frame, billboard-style.
        transform.rotation = Quaternion.LookRotation(transform.position - cameraToFollow.transform.position);

    }
}
