/*
 * Drops a coin with physics and lands it with a tween. On enable, it switches the Animator off,
 * makes the Rigidbody dynamic and sets its vertical speed to startSpeed. On the first collision it
 * switches the Animator on, makes the body kinematic and hops the coin jumpDistance up and back
 * over jumpDuration.
 */
using DG.Tweening;
using UnityEngine;

public class FallCoin : EasyMonoBehaviour
{
    private Animator animatorFall;
    private Rigidbody body;
    public float startSpeed;
    public float jumpDuration = 0.1f;
    public float jumpDistance = 0.08f;

    void Awake()
    {
        animatorFall = GetComponent<Animator>();
        body = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        if (animatorFall.enabled) animatorFall.enabled = false;
        body.isKinematic = false;
        var vel = body.velocity;
        vel.y = startSpeed;
        body.velocity = vel;
    }

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log(collision.gameObject.name);
        // The Animator's enabled flag marks a landed coin, so later collisions are ignored until
        // OnEnable resets it.
        if (!animatorFall.enabled)
        {
            animatorFall.enabled = true;
            body.isKinematic = true;
            var y = transform.localPosition.y;

            DOTween.Sequence()
                .Append(transform.DOLocalMoveY(y + jumpDistance, jumpDuration / 2))
                .Append(transform.DOLocalMoveY(y, jumpDuration / 2))
                .SetEase(Ease.Linear);
        }
    }
}
