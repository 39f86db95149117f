using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The scene fader (the prefab tagged SceneFader): fades out, loads the scene and fades back in.
/// It is kept across scenes, so one fader serves the whole run.
/// </summary>
public class SimpleSceneFader : MonoBehaviour
{
    public static SimpleSceneFader SceneFaderRef = null;

    public float FadeTime = 0.5f;

    // 0 is clear, 1 is fully faded; nothing is drawn here, the value is the fade's state.
    public float FadeAlpha = 0.0f;

    void Awake()
    {
        SceneFaderRef = this;
        DontDestroyOnLoad(transform.gameObject);
    }

    /// <summary>
    /// BuildIndex_ is the scene to load; -1 stands for the main menu (scene 10).
    /// </summary>
    public void ChangeSceneWithFade(int BuildIndex_)
    {
        if (BuildIndex_ < 0)
        {
            BuildIndex_ = 10;
        }
        StartCoroutine(FadeAndLoad(BuildIndex_));
    }

    IEnumerator FadeAndLoad(int BuildIndex_)
    {
        yield return StartCoroutine(Fade(1.0f));
        SceneManager.LoadScene(BuildIndex_);
        yield return null;
        yield return StartCoroutine(Fade(0.0f));
    }

    IEnumerator Fade(float TargetAlpha_)
    {
        float StartAlpha = FadeAlpha;
        float Elapsed = 0.0f;
        while (Elapsed < FadeTime)
        {
            Elapsed += Time.deltaTime;
            FadeAlpha = Mathf.Lerp(StartAlpha, TargetAlpha_, Elapsed / FadeTime);
            yield return null;
        }
        FadeAlpha = TargetAlpha_;
    }
}
