/*
 * Moves the locally owned player's Rigidbody2D from the movement axes, turns its sprite to face
 * the input and handles a sprint limited by stamina. Update reads the input and sets the velocity,
 * scaled by ssm, the current speed multiplier. Left Shift sets ssm to sprintSpeedMultiplier and
 * marks the player as sprinting. FixedUpdate drains or regains stamina according to that flag and
 * reads the sprint multiplier from a HUD slider.
 */
using UnityEngine;
using UnityEngine.UI;
using Unity.Netcode;

public class PlayerMovement : NetworkBehaviour
{
    [SerializeField] int movementSpeed = 200;
    [SerializeField] float sprintSpeedMultiplier = 1.5f;
    [SerializeField] float ssm = 1.0f;
    private float sprintSpeedMultiplierRound;
    bool sprinting;
    [SerializeField] float stamina = 10.0f;
    [SerializeField] float staminaCapacity = 10.0f;
    [SerializeField] float staminaRegen = 1.0f;
    private Rigidbody2D rb;

    private Vector2 movementDirection;

    float inputHorizontal;
    float inputVertical;
    [SerializeField] GameObject sSprite;

    [SerializeField] GameObject hudSlider;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        Debug.Log(OwnerClientId);
    }

    void Update()
    {
        // Every client runs this on each player copy, and only the owner's input may set that
        // player's velocity.
        if (!IsOwner) { return; }

        movementDirection = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        inputHorizontal = Input.GetAxis("Horizontal");
        inputVertical = Input.GetAxis("Vertical");
        // Horizontal input is tested first, so a diagonal input faces the sprite left or right.
        if (inputHorizontal < 0)
        {
            sSprite.transform.localRotation = Quaternion.Euler(0f, 0f, 90);
        }
        else if (inputHorizontal > 0)
        {
            sSprite.transform.localRotation = Quaternion.Euler(0f, 0f, -90);
        }
        else if (inputVertical < 0)
        {
            sSprite.transform.localRotation = Quaternion.Euler(0f, 0f, 180);
        }
        else if (inputVertical > 0)
        {
            sSprite.transform.localRotation = Quaternion.Euler(0f, 0f, 0);
        }


        // Scaled by the fixed step, not the frame's time, so speed is the same at any frame rate.
        rb.velocity = movementDirection * movementSpeed * ssm * Time.fixedDeltaTime;

        if (Input.GetKeyDown(KeyCode.LeftShift) && stamina >= 1)
        {
            ssm = sprintSpeedMultiplier;
            sprinting = true;
        }
        else if (Input.GetKeyUp(KeyCode.LeftShift) | stamina < 0)
        {
            ssm = 1.0f;
            sprinting = false;
        }
    }
    private void FixedUpdate()
    {
        if (sprinting == true)
        {
            // Stamina drains at ssm per second: at 1.5, a full stamina of 10 lasts about 6.7
            // seconds.
            stamina -= ssm * Time.deltaTime;
        }
        else if (sprinting == false && stamina <= staminaCapacity)
        {
            stamina += Time.deltaTime * staminaRegen;
        }

        if(stamina >= staminaCapacity)
        {
            stamina = staminaCapacity;
        }
        sprintSpeedMultiplierRound = hudSlider.GetComponent<Slider>().value;
        // The slider value replaces the inspector value every step, but it reaches ssm only at the
        // next Left Shift press.
        sprintSpeedMultiplier = hudSlider.GetComponent<Slider>().value;
        // The cast truncates toward zero, so a slider value of 1.8 gives 1.
        sprintSpeedMultiplierRound = (short)sprintSpeedMultiplier;
    }
}
