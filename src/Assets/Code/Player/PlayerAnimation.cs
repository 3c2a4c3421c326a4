/*
 * Maps player actions onto Animator parameters: the bools Camminata, Corsa, Morto and Idle are set
 * on or off, and Jump is fired as a trigger. These names must match the Animator controller's
 * parameters exactly.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour
{
    public Animator anim;

    public void StopWalk()
    {
        anim.SetBool("Camminata", false);
    }

    public void Walk()
    {
        anim.SetBool("Camminata", true);
    }

    public void Run()
    {
        anim.SetBool("Corsa", true);
    }

    public void StopRun()
    {
        anim.SetBool("Corsa", false);
    }

    public void Die()
    {
        anim.SetBool("Morto", true);
    }

    public void Jump()
    {
        anim.SetTrigger("Jump");
    }

    public void StopJump()
    {
        anim.SetBool("Jump", false);
    }

    public void Idle()
    {
        anim.SetBool("Idle", true);
    }

    public void StopIdle()
    {
        anim.SetBool("Idle", false);
    }
}
