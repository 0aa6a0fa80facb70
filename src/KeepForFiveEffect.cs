/*
 * Slides a text anchor in to local x 0, then out to the mirror of its start x, and destroys the
 * object once Update has counted 2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KeepForFiveEffect : MonoBehaviour
{
    [SerializeField, Header("文字")]
    ParticleSystem[] text;

    [SerializeField, Header("文字アンカー")]
    Transform textAnchor;

    float effectTime;
    const float EFFECT_TIME = 2.0f;
    // Use this for initialization
    void Start ()
    {
        StartCoroutine(_MoveText());
    }

    IEnumerator _MoveText()
    {
        // Stored first because the exit target is its negation; from x 8 the text leaves toward x
        // -8.
        float defLocal = textAnchor.localPosition.x;
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 0,
            iTween.PARAM_LIST.TIME, 0.75f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
            ));
        // The entry takes 0.75 s, so the text rests 0.25 s before the exit, which ends at 1.5 s.
        yield return new WaitForSeconds(1.0f);
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, -defLocal,
            iTween.PARAM_LIST.TIME, 0.5f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad
            ));
    }

    // Update is called once per frame
    void Update () {
        effectTime += Time.deltaTime;
        if (effectTime >= EFFECT_TIME)
        {
            Destroy(gameObject);
        }
    }
}
