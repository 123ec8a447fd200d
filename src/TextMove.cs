using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One floating damage number of ShowDamage (a Text on the same object). Each start puts it back
/// at its own place, shows the damage rounded to a whole number, drifts it by speed and fades it
/// out within a second. A killing hit is shown in red.
/// </summary>
public class TextMove : MonoBehaviour
{
    private Text text;
    private Vector3 startPos;
    private Tween moveTween;
    private Tween fadeTween;

    public void OnStart(Vector3 speed, float damage, bool isDie)
    {
        // Read on the first start rather than in Awake, since the copy may start inactive.
        if (text == null)
        {
            text = GetComponent<Text>();
            startPos = transform.localPosition;
        }
        if (moveTween != null)
        {
            moveTween.Kill();
            fadeTween.Kill();
        }
        transform.localPosition = startPos;
        text.text = damage.ToString("f0");
        text.color = isDie ? Color.red : Color.white;
        // speed is up to 10 each way, so the number drifts up to 50 units from its place.
        moveTween = transform.DOLocalMove(startPos + speed * 5, 1f);
        fadeTween = text.DOFade(0, 0.5f).SetDelay(0.5f);
    }
}
