public class LogoScript : UnityEngine.MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Caps the height at 5 every frame; x, z and lower heights are kept.
        transform.position = new UnityEngine.Vector3(transform.position.x, UnityEngine.Mathf.Min(5.0f, transform.position.y), transform.position.z);
    }
}
