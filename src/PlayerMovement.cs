/*
 * First-person movement: after a start-up wait, it applies gravity, walking input and jumps to a
 * CharacterController each frame and publishes the position to Global for the wolf and for hut
 * placement. Gravity runs first so that Jumping sees a fresh grounded flag. Moving writes
 * Global.playerPosition before controller.Move runs, so other scripts read last frame's position.
 */
using UnityEngine;
using System.Collections;

public class PlayerMovement : MonoBehaviour
{
    public float speed = 12f;
    public float gravity = 1f;
    public float jumpHeight = 2f;

    public Transform groundCheck;
    public float groundDistance = 0.4f;
    public LayerMask groundMask;

    private CharacterController controller;
    private Vector3 velocity;
    private Vector3 move;
    private bool isgrounded;
    private bool loading = true;

    public GameObject i1;
    public GameObject i2;
    public GameObject i3;
    public GameObject i4;
    public GameObject i5;
    public GameObject i6;
    
    void Start()
    {
        StartCoroutine(instructionsCoroutine());
        controller = GetComponent<CharacterController>();
        Global.playerPosition = transform.position;
        Global.playerRotation = transform.rotation.y;
    }

    protected IEnumerator instructionsCoroutine() {
        // Input is ignored for 10 + 4 × 7 = 38 seconds.
        yield return new WaitForSeconds(10);
        yield return new WaitForSeconds(7);
        yield return new WaitForSeconds(7);
        yield return new WaitForSeconds(7);
        yield return new WaitForSeconds(7);

        loading = false;
    }

    void Update()
    {
        if (loading) {
            return;
        }

        Gravity();
        Moving();
        Jumping();

        controller.Move((velocity + move * speed) * Time.deltaTime);
    }
    
    void Gravity()
    {
        isgrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask);
        if (isgrounded && velocity.y < 0) 
        {
            // Once grounded, the built-up fall speed is reset to a small downward pull.
            velocity.y = -1f;
        }
    }

    void Moving()
    {
        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");
        // Backward input moves at 30% speed.
        z = (z > 0) ? z : z * 0.3f;

        float distToWolf = (Global.wolfPosition - transform.position).sqrMagnitude;
        // Within squared distance 3 of the wolf, about 1.73 units, walking input is cancelled;
        // gravity still applies.
        if (distToWolf < 3) {
            x *= 0;
            z *= 0;
        }

        float MAX_VERTICAL_VELOCITY = 10;

        velocity.y -= gravity * Time.deltaTime;
        velocity.y = velocity.y > MAX_VERTICAL_VELOCITY ? MAX_VERTICAL_VELOCITY : velocity.y < -MAX_VERTICAL_VELOCITY ? -MAX_VERTICAL_VELOCITY : velocity.y;

        move = transform.right * x + transform.forward * z;

        Global.playerPosition = transform.position;
    }

    void Jumping()
    {
        if (Input.GetButtonDown("Jump") && isgrounded) {
            // The impulse v = sqrt(2·g·h) reaches jumpHeight; with the defaults, sqrt(2·2·1) = 2
            // units per second.
            velocity.y += Mathf.Sqrt(jumpHeight * 2 * gravity);
        }
    }
}
