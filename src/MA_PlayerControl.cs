/*
 * Moves the player sideways from the horizontal input axis, spawns a projectile just above it on
 * each left click, and deactivates it when it touches an enemy clone.
 */
using UnityEngine;

public class MA_PlayerControl : MonoBehaviour
{
    public GameObject ProjectilePrefab;
    
    private const float MOVE_SPEED = 10f;
    private Transform trans;

    private void Awake()
    {
        this.useGUILayout = false;
        this.trans = transform;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Unity names instantiated copies with a "(Clone)" suffix, so this prefix matches spawned
        // copies of an object named Enemy.
        if (collision.gameObject.name.StartsWith("Enemy("))
        {
            gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Scaling by deltaTime keeps full-axis movement at 10 units per second at any frame rate.
        float x = Input.GetAxis("Horizontal") * MOVE_SPEED * Time.deltaTime;
        Vector3 position = this.trans.position;
        position.x += x;
        this.trans.position = position;

        // fire
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 spawnPosition = trans.position;
            spawnPosition.y += 1f;
            Instantiate(ProjectilePrefab, spawnPosition, ProjectilePrefab.transform.rotation);
        }
    }
}
