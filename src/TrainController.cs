/*
 * Repeats a train pass forever. Each cycle snaps the train back to its starting local position,
 * plays its audio and tweens it linearly to LastPos over 12 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Random = System.Random;

public class TrainController : MonoBehaviour
{
    public GameObject LastPos;//火车岩松攻击的终点
    Vector3 InitPos;//初始点
    AudioSource audioSource;   
        void Start()
    {
        audioSource = transform.GetComponent<AudioSource>();
        InitPos = transform.localPosition;
        StartCoroutine(Move());
    }
    IEnumerator Move()
    {
        ///火车攻击的移动动画
        transform.localPosition = InitPos;
        audioSource.Play();
        // The target is LastPos's local position, which matches the train's own local space only
        // when both share the same parent.
        transform.DOLocalMove(LastPos.transform.localPosition, 12).SetEase(Ease.Linear);
        // Each cycle lasts 50 s: 12 s of movement, then 38 s parked at the end before the snap
        // back. The next cycle is a fresh coroutine started from this one, not a loop.
        yield return new WaitForSeconds(30+20);
        StartCoroutine(Move());
    
    }

    // Update is called once per frame
    void Update()
    {
       
    }

   
}
