using UnityEngine;
using UnityEngine.UI;

public class userTranslate : MonoBehaviour {
    public GameObject ball;
    /// <summary>
    /// The pool has a fixed size of 24 bullets, and it is reused across volleys instead of being
    /// re-instantiated.
    /// </summary>
    private GameObject[] bullets = new GameObject[24];
    /// <summary>
    /// tempIc counts the bullets back in place, and tempInc2 counts the bullets shot.
    /// </summary>
    public int tempIc, tempInc2;
    bool bulletsOut, allShot, pullDown;
    public GameObject pullDownButton;
    public Transform bulletsStayPos, spawnerTransform;
    public Sprite[] guns;
    AudioSource weaponSFX;
    public int weaponIndex;
    float shootForce;
    int shotRepeatRate;
    public Text bulletsText;
    public Transform fallColTrans;
    public AudioClip[] audioClips;
    float bulletSize;
    Vector3 mouseReference;
    Vector3 mousePos;
    Vector3 rotation;
    bool mouseRotating;
    float sensitivity;
    Vector3 weaponAngles;
    // Use this for initialization
    void Start () {
        pullDown = true;
        sensitivity = 0.4f;
        weaponSFX = GetComponent<AudioSource>();
        weaponIndex= GameManager.Instance.CurrentPlayer;
        GetComponent<SpriteRenderer>().sprite = guns[weaponIndex];
        weaponSFX.clip = audioClips[weaponIndex];
         switch (weaponIndex)    //Adjusting fallColTrans for each weapon
        {
            case 0:
                // The y of the fall collider differs by weapon; indices above 3 leave it where it
                // is.
                fallColTrans.position = new Vector3(fallColTrans.position.x, 61, fallColTrans.position.z); 
                break;

            case 1:
            case 2:
            case 3:
            fallColTrans.position = new Vector3(fallColTrans.position.x, 85, fallColTrans.position.z);
                break;
        }
       
        for (int i=0;i<bullets.Length;i++)  // creating my bullets
        {
            bullets[i] = Instantiate(ball, ball.transform.position, ball.transform.rotation, null);
        }
        // The pool is cloned from the prefab first; after this, ball refers to the muzzle child,
        // which is used only as the firing position.
        ball = transform.GetChild(0).gameObject; // storing the child of PlayerWeapon(Bullet) into ball 
        tempIc = bullets.Length;
        bulletsText.text = "" + tempIc;
        switch (weaponIndex)
        {
            case 0:
                    shootForce = 30000f;
                    // Every weapon fires the whole pool, so shotRepeatRate and the reload target
                    // are always 24.
                    shotRepeatRate = bullets.Length;
                    tempIc = shotRepeatRate;
                    bulletSize = 22f;
                break;

            case 1://for konetta
                shootForce = 60000f;
                shotRepeatRate = bullets.Length;
                tempIc = shotRepeatRate;
                bulletSize = 42f;
                break;

            case 2: //for stone

                shootForce = 80000f; 
                shotRepeatRate = bullets.Length; 
                tempIc = shotRepeatRate;
                bulletSize = 50f;
                break;


            case 3:

                shootForce = 30000f;
                shotRepeatRate = bullets.Length;
                tempIc = shotRepeatRate;
                bulletSize = 20f;

                break;
        }


    }

    private void LateUpdate()
    {
        // The release is handled before the press, so a tap that goes up and down in a single
        // frame still starts a fresh drag.
        if (Input.GetMouseButtonUp(0))
        {
            // Firing needs both an empty volley and the 2-second delay after reload to have
            // passed.
            if (!bulletsOut && pullDown) // if I am not holding then I can shoot
            {
                ballShot();
            }

            mouseRotating = false;
            GetComponent<Animator>().enabled = true;
        }

        if (Input.GetMouseButtonDown(0))
        {
            GetComponent<Animator>().enabled = false;
            mouseRotating = true;
            mouseReference = Input.mousePosition; // saving enter position of the mouse
        }

        if (mouseRotating)
        {
            mousePos = Input.mousePosition - mouseReference;

           
            // Turns the weapon by half a degree per pixel of horizontal drag per frame, with a
            // rightward drag turning it clockwise.
            rotation.z = -(mousePos.x) * 0.5f;

            transform.Rotate(Vector3.forward, rotation.z);

            // Limiting rotation of the child axis
            weaponAngles = transform.eulerAngles;
            // Keeps the aim within 88 degrees either side of straight up.
            weaponAngles.z = ClampAngle(transform.rotation.eulerAngles.z, -88, 88);
            transform.eulerAngles = weaponAngles;

            mouseReference = Input.mousePosition; // updating the mouse position for the next loop
        }
    }

    /// <summary>
    /// Clamps an angle to an arc that may wrap past 0. All values are first mapped to 0..360, and
    /// halves above 180 are folded so that the comparisons work across the wrap. With -88 and 88,
    /// the bounds become 272 and 88, so 100 clamps to 88.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {

        angle = Mathf.Repeat(angle, 360); // get angle into 0...360 degrees
        min = Mathf.Repeat(min, 360); // get min into 0...360 degrees
        max = Mathf.Repeat(max, 360); // get max into 0...360 degrees
        bool inverse = false; // are min and max inverted?
        float tmin = min;
        float tangle = angle;
        if (min > 180)
        {
            inverse = !inverse;
            tmin -= 180;
        }
        if (angle > 180)
        {
            inverse = !inverse;
            tangle -= 180;
        }
        bool result = !inverse ? tangle > tmin : tangle < tmin;
        if (!result)
            angle = min; // clamp to min

        inverse = false; // inverted or not
        tangle = angle;
        float tmax = max;
        if (angle > 180)
        {
            inverse = !inverse;
            tangle -= 180;
        }
        if (max > 180)
        {
            inverse = !inverse;
            tmax -= 180;
        }

        result = !inverse ? tangle < tmax : tangle > tmax;
        if (!result) angle = max;

        return angle;
    }

    public void ballShot()
    {
        GetComponent<Laser>().lr.enabled = false;


        if (!bulletsOut) // if AllBalls are not full, we play audio and pullBack the attack animation
        {
            weaponSFX.Play();
            bulletsOut = true; // stating holding is being done
            pullDown = false; // I am pulling down bullets so this is false
            GetComponent<Animator>().SetTrigger("shoot");
        }

        if (!allShot)
        {
            // Fires one bullet every 0.1 s, so a volley of 24 takes about 2.4 s.
            InvokeRepeating("shootBall", 0, 0.1f);
        }
    }

    public void shootBall()
    {
        if (tempInc2 < shotRepeatRate)
        {

            bullets[tempInc2].transform.localScale = new Vector2(bulletSize, bulletSize);
            bullets[tempInc2].transform.position = ball.transform.position;
            bullets[tempInc2].transform.rotation = this.transform.localRotation;
            bullets[tempInc2].GetComponent<CircleCollider2D>().enabled = true;
            // ForceMode2D.Impulse applies the force at once; this is why the forces here are so
            // large compared with the bullet mass.
            bullets[tempInc2].GetComponent<Rigidbody2D>().AddForce(transform.up * shootForce, ForceMode2D.Impulse);
            tempIc--;
            tempInc2++;
            bulletsText.text = "" + (shotRepeatRate - tempInc2);
        }
        if (tempInc2 >= shotRepeatRate)
        {
            allShot = true;
            CancelInvoke();
        }

    }
    public void pullDownBullets()
    {
        pullDown = false;
        CancelInvoke(); // canceling shootbulletsactions
        // Resetting to 0 lets the loop below call updatetempInc once per bullet and reach
        // shotRepeatRate exactly, which triggers the reload. Bullets that arrive during this reset
        // would push the count past the target and miss it.
        tempIc = 0; //clerin the bullets to zero
        pullDownButton.GetComponent<Button>().interactable = false; // making the pulldown button false
        for (int i = 0; i < shotRepeatRate; i++)
        {

            bullets[i].GetComponent<CircleCollider2D>().enabled = false; // stoping colliders
            bullets[i].SetActive(false);
            bullets[i].transform.position = bulletsStayPos.position; // sending them to starting position
            updatetempInc(); // increase the tempIc

        }
    }

   public void updatetempInc()
    {
        tempIc++; //increasing each time called
        // Only the exact match reloads; a count that skips past shotRepeatRate never resets the
        // volley.
        if (tempIc == shotRepeatRate) // if equals to shotRepeatRate then all is back and we check for next fire
        {
            for (int i = 0; i < shotRepeatRate; i++)
            {
                bullets[i].SetActive(true); // making them active
                bullets[i].GetComponent<CircleCollider2D>().enabled = false; // again stopping colliders
            }
            bulletsOut = false; // stating my stuff is not full now
            GetComponent<Laser>().lr.enabled = true;
            // After each volley the spawner moves down 6 units, bringing the bricks closer to the
            // weapon.
            spawnerTransform.position -= Vector3.up * 6f; // changing position of the ember duckies
            tempInc2 = 0; // clering tempInc2, so that I can fill the ammo again
            allShot = false;
            CancelInvoke();
            bulletsText.text = "" + shotRepeatRate;
            pullDownButton.GetComponent<Button>().interactable = true;
            Invoke("setPullDownBool", 2f);


        }
    }
    public void setPullDownBool()
    {
        pullDown = true;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // The game is lost as soon as a brick reaches the weapon's trigger.
        if (col.CompareTag("diamond"))
        {
            GameManager.Instance.GameLoose(0);
        }
    }

}
