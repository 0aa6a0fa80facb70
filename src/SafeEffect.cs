/*
 * Plays a fast slide-in, slide-out text banner that Update destroys at 2 s. It also reports
 * whether the first 0.5 s display window is still open and how much of it remains.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SafeEffect : MonoBehaviour
{
    [SerializeField, Header("文字")]
    ParticleSystem[] text;

    [SerializeField, Header("文字アンカー")]
    Transform textAnchor;

    float effectTime;
    const float EFFECT_TIME = 2.0f;
    const float EFFECT_REAL_TIME = 0.5f;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(_MoveText());
    }

    IEnumerator _MoveText()
    {
        // Kept so the exit tween can target the negated start x.
        float defLocal = textAnchor.localPosition.x;
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 0,
            iTween.PARAM_LIST.TIME, 0.4f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
            ));
        // The entry lasts 0.4 s, so the text pauses 0.1 s and has left by 0.9 s.
        yield return new WaitForSeconds(0.5f);
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, -defLocal,
            iTween.PARAM_LIST.TIME, 0.4f,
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

    public bool IsViewDisplay()
    {
        return effectTime < EFFECT_REAL_TIME;
    }

    public float RemainViewDisplayTime()
    {
        // Never negative: at effectTime 0.1 this gives 0.4, and once past 0.5 it stays 0.
        return Mathf.Max(EFFECT_REAL_TIME - effectTime, 0);
    }
}
