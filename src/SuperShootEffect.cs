/*
 * Shows one randomly chosen color variant and winds down in stages on Stop. The looping particles
 * stop at once, the trails switch off 0.2 s later, and the object is destroyed 1.0 s after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperShootEffect : MonoBehaviour
{
    [SerializeField, Header("カラーオブジェクト")]
    GameObject[] colorObject;
    [SerializeField, Header("ループパーティクル")]
    ParticleSystem[] loopParticle;
    [SerializeField, Header("軌跡エフェクト")]
    TrailRenderer[] afterLine;

    bool isPlay = true;
    public bool IsPlay { get { return isPlay; } set { isPlay = value; } }

    void Start() {
        // Random.Range with ints excludes the upper bound, so rand is a valid index whenever the
        // array is non-empty.
        int rand = Random.Range(0, colorObject.Length);
        for (int i = 0; i < colorObject.Length; i++)
        {
            colorObject[i].SetActive(i == rand);
        }
    }

    public void Stop() {
        // Cleared first so IsPlay reports false at once, before the 1.2 s cleanup finishes.
        isPlay = false;
        for (int i = 0; i < loopParticle.Length; i++)
        {
            loopParticle[i].Stop();
        }

        StartCoroutine(_Destroy());
    }

    IEnumerator _Destroy() {
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < afterLine.Length; i++)
        {
            afterLine[i].enabled = false;
        }
        yield return new WaitForSeconds(1.0f);
        Destroy(gameObject);
    }
}
