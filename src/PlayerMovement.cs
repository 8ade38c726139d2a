/*
 * Moves a CharacterController from horizontal input relative to the object's facing, and tracks a
 * separate vertical velocity for gravity and jumping.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public CharacterController controller;

    public float speed = 12f;

    // Gravity stuff
    public float gravity = -19.62f;
    public float jumpHeight = 3f;

    public Transform groundCheck;
    public float groundDistance = 0.4f;
    public LayerMask groundMask;

    private Vector3 velocity;
    private bool isGrounded;

    // Update is called once per frame
    void Update()
    {
        // Checks if the player is on the floor
        isGrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask);
        if (isGrounded && velocity.y < 0)
        {
            // A small downward speed instead of zero keeps the controller pressed onto the ground,
            // so the sphere check stays true.
            velocity.y = -2f;
        }
       
        // input from player
        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");


        Vector3 move = transform.right * x + transform.forward * z;

        // Apply movement
        controller.Move(move * speed * Time.deltaTime);    

        if (Input.GetButtonDown("Jump") && isGrounded)
        {
            // Gives the takeoff speed that reaches jumpHeight: with 3 and -19.62 this is the
            // square root of 117.72, about 10.85.
            velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
        }

        velocity.y += gravity * Time.deltaTime;

        controller.Move(velocity * Time.deltaTime);
    }
}
