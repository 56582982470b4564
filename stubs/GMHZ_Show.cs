// Stand-in for the ad display: ads are not rebuilt. Showing one prints that it was shown.
using System;
using UnityEngine;

public class GMHZ_Show : MonoBehaviour {
    public static GMHZ_Show Instance;

    public bool show_on_timer;
    public float interval = 60f;
    float timer;

    void Awake() {
        Instance = this;
    }

    void Update() {
        if (show_on_timer) {
            timer += Time.deltaTime;
            if (timer >= interval) {
                timer = 0f;
                ShowNow();
            }
        }
    }

    public void ShowNow() {
        Console.WriteLine("ad: shown");
    }
}
