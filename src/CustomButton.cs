using UnityEngine;

/// <summary>
/// A button that pulses its scale while Pulsate is set.
/// </summary>
public class CustomButton : MonoBehaviour
{
    public bool Pulsate;
    Vector3 startScale;

    void Start()
    {
        startScale = transform.localScale;
    }

    void Update()
    {
        if (Pulsate)
        {
            transform.localScale = startScale * (1 + 0.1f * Mathf.Sin(Time.time * 6));
        }
    }
}
