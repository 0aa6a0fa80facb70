/*
 * Slides a text anchor in and out, but SetDelay can postpone both the motion and the 3 s destroy
 * by the same amount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PerfectSetEffect : MonoBehaviour
{
    float effectTime;
    float delayTime;

    [SerializeField, Header("文字")]
    ParticleSystem[] text;

    [SerializeField, Header("文字アンカー")]
    Transform textAnchor;

    float EFFECT_TIME = 3.0f;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(_MoveText());
    }

    IEnumerator _MoveText()
    {
        // Waits one frame before reading delayTime, giving the spawner a frame in which SetDelay
        // still takes effect.
        yield return null;
        yield return new WaitForSeconds(delayTime);

        float defLocal = textAnchor.localPosition.x;
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 0,
            iTween.PARAM_LIST.TIME, 0.75f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
            ));
        yield return new WaitForSeconds(2.0f);
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, -defLocal,
            iTween.PARAM_LIST.TIME, 0.5f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad
            ));
    }

    // Update is called once per frame
    void Update()
    {
        effectTime += Time.deltaTime;
        if (effectTime >= EFFECT_TIME)
        {
            Destroy(gameObject);
        }
    }

    public void SetDelay(float _delayTime)
    {
        delayTime = _delayTime;
        // Starting the counter negative pushes the destroy back by the delay: with 1.0 the object
        // lives 4.0 s, matching the shifted motion.
        effectTime = -_delayTime;
    }
}
