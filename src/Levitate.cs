/*
 * Bobs the object up and down by up to amplitude around its starting local position. With speed 1,
 * one full bob takes about 6.28 seconds.
 */
using UnityEngine;

public class Levitate : MonoBehaviour
{
    private Vector3 m_Start;

    public float amplitude = 0.1f;
    public float speed = 1f;

    private void Start()
    {
        m_Start = transform.localPosition;
    }

    private void Update()
    {
        transform.localPosition = m_Start + Vector3.up * Mathf.Sin(Time.time * speed) * amplitude;
    }
}
