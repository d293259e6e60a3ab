using UnityEngine;

/// <summary>
/// Handles overworld movement and jumping; freeze stops walking during battles.
/// </summary>
public class PlayerBehaviour : MonoBehaviour
{
    public static PlayerBehaviour instance = null;

    [HideInInspector]
    public float speed= 1;
  
    private bool facingRight;
    private Vector3 theScale;

    public bool isGrounded = true;
    public LayerMask whatIsGround;
    public Transform groundCheck;
    private float groundRadius = 0.35f;

    public float jumpForce = 1;

    private Animator anim;
    private float dirXl;

    private Rigidbody2D rb2d;

    private bool frozen;

    private void Awake()
    {
        // If there isn't an instance of this
        // then make this the instance
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();

        facingRight = true;
        anim = GetComponent<Animator>();
    }

    public void freeze()
    {
        frozen = true;
    }

    public void unfreeze()
    {
        frozen = false;
    }

    // Update is called once per frame
    void Update()
    {

        // Grounded only when the circle under the feet overlaps a whatIsGround layer.
        isGrounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGround);

        // Check for space bar input - jump
        if (Input.GetKeyDown("space") && isGrounded == true)
        {
            jump();
        }
       
    }

    void FixedUpdate()
    {

   
        // Flipping and the run animation still follow input while frozen; only movement stops.
        float moveHorizontal = Input.GetAxis("Horizontal");

        // check if move, should player flip
        Flip(moveHorizontal);

        // Handle animation
        if (moveHorizontal == 0)
        {
            anim.SetBool("IsRunning", false);
        }
        else
        {
            anim.SetBool("IsRunning", true);
        }

        if (frozen == false)
        {
            // Moves a fixed 0.1 units per physics step at full input, bypassing the rigidbody, so
            // speed is unused.
            gameObject.transform.Translate(moveHorizontal * 0.1f, 0, 0);
        }
    }

    void Flip(float moveHorizontal)
    {
        // If moveHorizontal is positive and player not facing right
        // Flip the player
        if ((moveHorizontal > 0 && !facingRight) || (moveHorizontal < 0 && facingRight))
        {
            facingRight = !facingRight;

            // Mirroring by negating X scale keeps the sprite's size.
            Vector3 theScale = transform.localScale;
            theScale.x *= -1;

            transform.localScale = theScale;
        }
    }

    void jump()
    {
        Vector2 jumpVector = new Vector2(0, jumpForce);
        rb2d.AddForce(jumpVector, ForceMode2D.Impulse);
    }
}
