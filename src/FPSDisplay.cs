/*
 * Shows frames per second in a Text, from an exponential average of unscaled frame time weighted
 * 0.1 per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    Text txtFPS;

    void Start()
    {
        txtFPS = GetComponent<Text>();
    }

    void Update()
    {
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        txtFPS.text = Mathf.Round(1.0f / deltaTime).ToString();
    }
}
