/*
 * Displays the frame rate. Update counts frames, and once more than updateInterval real seconds
 * have passed it divides the count by the elapsed time, e.g. 30 frames over 0.5 s gives fps:60. It
 * then restarts counting.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowFps : MonoBehaviour {
    public Text text;
    //显示FPS  
    //上次更新的时间  
    private double lastInterval;
    //每秒内帧的数量  
    private int frames = 0;

    private float fps;

    public float updateInterval = 0.5f;

    void Start() {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }

    void Update() {
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval) {
            fps = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;
            text.text = "fps:" + (int)fps;
        }
    }
}
