/*
 * Drives the runner's jump and roll from the keys stored in OptionMenu. FixedUpdate samples
 * grounding and input on each physics step. Each action runs as a coroutine that sets Animator
 * triggers and clears Lock until it finishes, so a held key cannot restart it. A jump can turn
 * into a jump-roll, and both rolls swap the capsule and circle colliders for 1.8 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Movement : MonoBehaviour
{
    public float jumpPower;
    public CapsuleCollider2D Capsu;
    public CircleCollider2D Circle;
    public Collider2D Feet;
    public Collider2D Ground;
    private bool isGrounded;

    private Animator m_Animator;
    /// <summary>
    /// True means no action is running; each coroutine clears it synchronously before its first
    /// yield.
    /// </summary>
    private bool Lock = true;

    /// <summary>
    /// Capsu and Circle are refilled from this object here, replacing any Inspector assignment.
    /// </summary>
    void Start() {
        m_Animator = gameObject.GetComponent<Animator>();
        Capsu = GetComponent<CapsuleCollider2D>();
        Circle = GetComponent<CircleCollider2D>();
        m_Animator.SetTrigger("Run");
    }

    void FixedUpdate() {
        isGrounded = Physics2D.IsTouching(Feet, Ground);

        // When both actions share one key, this jump check runs first and clears Lock, so the roll
        // check below fails on that step.
        if(Input.GetKey(OptionMenu.Saut) && Lock && isGrounded){
            GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpPower), ForceMode2D.Impulse);
            StartCoroutine(ani_jump());
        }
        if (Input.GetKey(OptionMenu.Rouler) && Lock){
            StartCoroutine(ani_roulade());
        }
    }

    IEnumerator ani_jump(){
        Lock = false;
        
        // Each action sets its own trigger and resets the others, so no stale trigger fires a
        // later transition.
        m_Animator.ResetTrigger("Run");
        m_Animator.ResetTrigger("JumpRou");
        m_Animator.SetTrigger("Jump");
        m_Animator.ResetTrigger("Roulade");

        yield return new WaitForSeconds(0.2f);

        // Checked once, 0.2 s into the jump: the chosen roll key, pressed or held by then.
        if(Input.GetKey(OptionMenu.Rouler)){
            StartCoroutine(ani_jumproulade());
        }

        // isGrounded is refreshed only in FixedUpdate, so this resumes after the physics step in
        // which Feet touches Ground again.
        yield return new WaitUntil(() => isGrounded);
        m_Animator.ResetTrigger("Jump");
        m_Animator.ResetTrigger("JumpRou");
        m_Animator.SetTrigger("Run");
        m_Animator.ResetTrigger("Roulade");

        Lock = true;
    }

    IEnumerator ani_roulade(){
        Lock = false;
        m_Animator.ResetTrigger("Run");
        m_Animator.ResetTrigger("JumpRou");
        m_Animator.SetTrigger("Roulade");
        m_Animator.ResetTrigger("Jump");

        // The colliders are toggled rather than set, so the second toggle after the wait restores
        // whichever one was active before.
        Capsu.enabled = !Capsu.enabled;
        Circle.enabled = !Circle.enabled;

        yield return new WaitForSeconds(1.8f);

        m_Animator.SetTrigger("Run");
        m_Animator.ResetTrigger("JumpRou");
        m_Animator.ResetTrigger("Jump");
        m_Animator.ResetTrigger("Roulade");

        Capsu.enabled = !Capsu.enabled;
        Circle.enabled = !Circle.enabled;

        Lock = true;
    }

    IEnumerator ani_jumproulade(){
        Lock = false;
        m_Animator.ResetTrigger("Run");
        m_Animator.ResetTrigger("Roulade");
        m_Animator.SetTrigger("JumpRou");
        m_Animator.ResetTrigger("Jump");

        Capsu.enabled = !Capsu.enabled;
        Circle.enabled = !Circle.enabled;

        yield return new WaitForSeconds(1.8f);

        m_Animator.SetTrigger("Run");
        m_Animator.ResetTrigger("JumpRou");
        m_Animator.ResetTrigger("Jump");
        m_Animator.ResetTrigger("Roulade");

        Capsu.enabled = !Capsu.enabled;
        Circle.enabled = !Circle.enabled;

        Lock = true;
    }

}
