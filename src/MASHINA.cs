/*
 * Drives a side-scrolling car from the keyboard: D throttles, A brakes, and W or S steer it up or
 * down between two marker heights. Each frame Update turns key presses into flags and changes
 * speed through accelerate, deaccelerate or brake. changegear then sets the acceleration and
 * engine pitch that the next frame uses. Speed drives forward and vertical motion, wheel spin,
 * skid trails, smoke and the speed text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MASHINA : MonoBehaviour
{
    public AudioSource engine;
    public AudioSource brakes_audio;

    private float min_speed = 0;
    public GameObject speed_text;

    public rotate_koleso koleso1;
    public rotate_koleso koleso2;
    public rotate_koleso koleso3;
    public GameObject front_koleso;
    public GameObject front_koleso_bok;
    public GameObject brake_light;
    public Transform up_limit;
    public Transform down_limit;
    private float uplimit;
    private float downlimit;

    public ParticleSystem sled1;
    public ParticleSystem sled2;

    public float vertical_speed;
    /// <summary>
    /// Steering target: 1 after W, -1 after S, and 0 after either key is released.
    /// </summary>
    private float multiplier;
    public float soft_multiplier;

    private float speed;
    private float max_speed = 130;
    private float uskorenie = 5;
    private float acceleration = 5;
    /// <summary>
    /// Coasting loss of 0.6 per second; brake multiplies it by 50.
    /// </summary>
    private float deacceleration = -0.6f;

    private bool accel;
    private bool brakes;

    public Color smokeColor1;
    public Color smokeColor2;
    public ParticleSystem ps_smoke;


    // Start is called before the first frame update
    void Start()
    {
        uplimit = up_limit.position.y;
        downlimit = down_limit.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.D))
        {
            accel = true;
        }

        if (Input.GetKeyUp(KeyCode.D))
        {
            accel = false;
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            brakes = true;
        }

        if (Input.GetKeyUp(KeyCode.A))
        {
            brakes = false;
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            multiplier = -1f;
        }
        if (Input.GetKeyUp(KeyCode.S))
        {
            multiplier = 0f;
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            multiplier = 1f;
        }
        if (Input.GetKeyUp(KeyCode.W))
        {
            multiplier = 0f;
        }

        // Acceleration here still comes from the previous frame's gear, since changegear runs
        // later in Update.
        if (accel)
        {
            accelerate(acceleration);
        }
        else
        {
            deaccelerate(deacceleration);
        }


        // brake runs after the throttle step, so braking without throttle loses 0.6 + 30 = 30.6
        // per second.
        if (brakes)
        {
            brake();
        }
        else
        {
            brakes_audio.enabled = false;
            sled(false);
            brake_light.SetActive(false);
            changekolSpeed(1);
        }

        // Vertical speed is speed/5 capped at 6, and the cap is reached from speed 30.
        if (speed / 5 <= 6)
        {
            vertical_speed = speed / 5;
        }
        else
        {
            vertical_speed = 6;
        }

        changegear();
        vertical_sp();
        // Moves speed/3 units per second along transform.right, at most one unit per frame; speed
        // 60 gives 20 units per second.
        transform.position = Vector3.MoveTowards(transform.position, transform.position + transform.right, speed / 3 * Time.deltaTime);
        // y plus soft_multiplier acts as a look-ahead: motion stops once that point would leave
        // the open band between the markers.
        if (transform.position.y + soft_multiplier < uplimit && transform.position.y +soft_multiplier > downlimit)
        {
            // A negative soft_multiplier makes the MoveTowards step negative, which moves away
            // from the target, so S drives the car down; full W above speed 30 gives 6 × 1.3 = 7.8
            // units per second.
            transform.position = Vector3.MoveTowards(transform.position, transform.position + transform.up, vertical_speed * soft_multiplier * 1.3f * Time.deltaTime);
        }
        


        speed_text.GetComponent<Text>().text = MathF.Round(speed).ToString();
    }

    private void vertical_sp()
    {
        // Each frame closes 3 × deltaTime of the gap, about 5% at 60 fps, easing toward ±1 without
        // overshoot.
        soft_multiplier = lerp(soft_multiplier, multiplier, 3 * Time.deltaTime);
        // At full steering the wheel narrows to 0.75 and its side to 0.875, and the wheel shifts
        // 0.125 along x.
        front_koleso.transform.localScale = new Vector3(1-MathF.Abs(soft_multiplier)/4, 1, 1);
        front_koleso_bok.transform.localScale = new Vector3(1-MathF.Abs(soft_multiplier)/8, 1, 1);
        front_koleso.transform.localPosition = new Vector3(soft_multiplier/8, 0, 0);
    }

    private void accelerate(float ac)
    {
        smoke2();
        if (speed < max_speed)
        {
            // Adds ac × deltaTime; the cap is checked before adding, so speed can end a little
            // above max_speed.
            speed = lerp(speed, ac + speed, Time.deltaTime);
        }
    }

    private void deaccelerate(float ac)
    {
        smoke1();
        if (speed > min_speed)
        {
            speed = lerp(speed, ac + speed, Time.deltaTime);
        }
        else
        {
            // A large braking step can leave speed slightly negative for one frame before this
            // line resets it to 0.
            speed = 0;
        }
    }

    private void brake()
    {
        brake_light.SetActive(true);
        deaccelerate(deacceleration * 50);
        if (!accel)
        {
            
            if (speed > 5)
            {
                brakes_audio.enabled = true;
            }
            else
            {
                brakes_audio.enabled = false;
            }

            sled(true);
            changekolSpeed(0);
        }
        else
        {
            brakes_audio.enabled = false;
            changekolSpeed(1);
            smoke2();
            sled(false);
        }
    }

    private float lerp(float a, float b, float f)
    {
        return a + f * (b - a);
    }

    
    /// <summary>
    /// Bands: below 5 is neutral, then first to 20, second to 40, third to 70, fourth to 110 and
    /// fifth to 200; at 200 or more, acceleration and pitch stay as they were. Acceleration per
    /// second falls from 75 in neutral to 2 in fifth.
    /// </summary>
    private void changegear()
    {
        // Below speed 2, neutral runs next and overwrites this pitch with 0.8.
        if (speed < 2)
        {
            ofkameshki();
        }

        if (speed < 5)
        {
            neutral();
        }
        else
        {
            if (speed < 20)
            {
                firstgear();
            }
            else
            {
                if (speed < 40)
                {
                    secondgear();
                }
                else
                {
                    if (speed < 70)
                    {
                        thirdgear();
                    }
                    else
                    {
                        if (speed < 110)
                        {
                            fourthgear();
                        }
                        else
                        {
                            if (speed < 200)
                            {
                                fifthgear();
                            }
                        }
                    }
                }
            }

        }
    }

    private void ofkameshki()
    {
        engine.pitch = 1.1f;
        koleso1.offKameshki();
        koleso2.offKameshki();
    }

    private void neutral()
    {
        acceleration = uskorenie * 15;
        engine.pitch = 0.8f;
        koleso1.offKameshki();
        koleso2.offKameshki();
    }

    private void firstgear()
    {
        acceleration = uskorenie * 4;
        engine.pitch = speed / 10;
        // Gravel turns on in first gear and stays on in higher gears until neutral turns it off.
        koleso1.onKameshki();
        koleso2.onKameshki();
    }

    private void secondgear()
    {
        acceleration = uskorenie * 2.6f;
        engine.pitch = speed / 16;
    }

    private void thirdgear()
    {
        acceleration = uskorenie * 1.3f;
        engine.pitch = speed / 25;
    }

    private void fourthgear()
    {
        acceleration = uskorenie * 0.8f;
        engine.pitch = speed / 35;
    }

    private void fifthgear()
    {
        acceleration = uskorenie * 0.4f;
        engine.pitch = speed / 40;
    }

    private void smoke1()
    {
        var main = ps_smoke.main;
        main.startColor = smokeColor1;
        var em = ps_smoke.emission;
        em.rateOverTime = 40;
    }

    private void smoke2()
    {
        var em = ps_smoke.emission;
        var main = ps_smoke.main;
        main.startColor = smokeColor2;
        em.rateOverTime = 120;
    }

    private void sled(bool active)
    {
        if (active)
        {
            var em1 = sled1.emission;
            em1.rateOverDistance = 20;
            var em2 = sled2.emission;
            em2.rateOverDistance = 20;
        }

        if (!active)
        {
            var em1 = sled1.emission;
            em1.rateOverDistance = 0;
            var em2 = sled2.emission;
            em2.rateOverDistance = 0;
        }
    }

    private void changekolSpeed(float mult)
    {
        // rotate_koleso turns by speed degrees per second, so car speed 10 spins the wheels at 600
        // degrees per second; mult 0 stops them while skidding.
        koleso1.speed = speed * 60 * mult;
        koleso2.speed = speed * 60 * mult;
        koleso3.speed = speed * 60 * mult;
    }
}
