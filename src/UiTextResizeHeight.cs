/*
 * Sets its own RectTransform height to the sum of its child Text heights each time it is enabled.
 * The Texts are collected once in Awake, and this includes any Text on the object itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiTextResizeHeight : MonoBehaviour {

    private List<Text> texts = new List<Text>();

    private void Awake()
    {
        texts.AddRange(GetComponentsInChildren<Text>());
    }

    private void OnEnable()
    {
        float totalHeight = 0;
        foreach (Text t in texts)
        {
            totalHeight += t.GetComponent<RectTransform>().sizeDelta.y;
        }

        RectTransform rect = GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, totalHeight);
    }
    private void Update()
    {

    }
}
