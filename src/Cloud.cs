/*
 * Drifts a cloud up and to the right along the (√3, 1) direction, which has length 2, and destroys
 * it once x reaches 20.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    private float _speed;
    
    public void Initialize(float speed)
    {
        _speed = speed;
    }

    private void Update()
    {
        transform.position += _speed * Time.deltaTime * new Vector3(Mathf.Sqrt(3f), 1f, 0f);

        if (transform.position.x >= 20f) Destroy(gameObject);
    }
}
