/*
 * Slides a text anchor in to local x 0, holds it, then slides it to the mirror of its start x.
 * Update destroys the object at 3 s, and SetSetNo chooses the visible text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndSetEffect : MonoBehaviour
{
    [SerializeField, Header("文字")]
    ParticleSystem[] text;

    [SerializeField, Header("文字アンカー")]
    Transform textAnchor;

    float effectTime;
    const float EFFECT_TIME = 3.0f;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(_MoveText());
    }

    IEnumerator _MoveText()
    {
        // Read before tweening so the exit can target its negation: from x 10 the text leaves
        // toward x -10.
        float defLocal = textAnchor.localPosition.x;
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 0,
            iTween.PARAM_LIST.TIME, 0.75f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
            ));
        // Timed from the start of the entry tween, so the exit runs from 2.0 s to 2.5 s, before
        // the 3.0 s destroy.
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

    public void SetSetNo(int _setNo)
    {
        for (int i = 0; i < text.Length; i++)
        {
            // Only index _setNo stays active; an out-of-range number hides every text.
            text[i].gameObject.SetActive(i == _setNo);
        }
    }
}
