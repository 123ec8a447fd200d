/*
 * Plays a helicopter fly-away with DOTween when the object starts. The propeller spins without
 * end, and after a one-second delay the sound fades out while the body flies off over four
 * seconds; the object is then deactivated.
 */
using UnityEngine;
using DG.Tweening;

public class HelicopterController : MonoBehaviour
{
    public GameObject Propeller;//直升机的螺旋桨
    AudioSource Audio;

    void Start()
    {
        Audio = transform.GetComponent<AudioSource>();
        // Incremental loops add 50 degrees on local Z every 0.1 s, about 500 degrees per second,
        // and never stop because loops is -1.
        Propeller.transform.DOLocalRotate(new Vector3(0, 0, 50), 0.1f).SetLoops(-1, LoopType.Incremental);//螺旋桨的移动动画

        DOTween.To(delegate ()
        {
            return this.Audio.volume;
        }, delegate (float e)
        {
            this.Audio.volume = e;
        }, 0, 4).SetDelay(1).SetEase(Ease.OutQuad);//声音的衰减

        // This uses the same delay, duration and ease as the volume fade, so the sound reaches 0
        // just as the flight ends. Only y is kept from the current local position.
        transform.DOLocalMove(new Vector3(30000, transform.localPosition.y, -13000), 4).SetDelay(1).SetEase(Ease.OutQuad).OnComplete(delegate ()
        {
            gameObject.SetActive(false);
        });//直升机的飞行
    }


}
