/*
 * Makes the Text on this object blink by driving its alpha with a sine wave over time.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleManeger : MonoBehaviour
{
    public float speed = 1f;
    private Text text;
    private float time;

    void Start()
    {
        text = this.gameObject.GetComponent<Text>();
    }

    void Update()
    {
        text.color = GetAlphaColor(text.color);
    }

    private Color GetAlphaColor(Color color)
    {
        time += Time.deltaTime * 5.0f * speed;
        // Maps the sine's -1..1 range to alpha 0..1. With speed 1 the phase advances 5 radians per
        // second, so one cycle takes about 1.26 s.
        color.a = Mathf.Sin(time) * 0.5f + 0.5f;
        return color;
    }
}
