/*
 * Patrols back and forth. Each frame it moves along its local right at speed and casts a ray down
 * from groundDetection of length distance. When the ray finds no ground, it turns around by
 * rotating 180 degrees about Y.
 */
using UnityEngine;

public class Enemy1: MonoBehaviour
{
    public float speed;
    public float distance;
    public Transform groundDetection;

    private bool movingRight = true;

    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        // Translate works in local space, so after the rotation "right" points the other way.
        transform.Translate(Vector2.right * speed * Time.deltaTime);

        RaycastHit2D groundInfo = Physics2D.Raycast(groundDetection.position,
            Vector2.down, distance);

        if(groundInfo.collider == false)
        {
            if(movingRight == true)
            {
                transform.eulerAngles = new Vector3(0, -180, 0);
                movingRight = false;
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
                movingRight = true;
            }
        }
    }
}
