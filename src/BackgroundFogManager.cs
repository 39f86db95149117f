using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sets fog, mountain and camera background colors once at start from ThemeId.
/// </summary>
public class BackgroundFogManager : MonoBehaviour
{

	public GameObject[] ThemeDependentObjs;                               //This array is used to store all the object whose colors depend on the background theme
    public GameObject[] ThemeDependentBackgroundObjs;
    public Camera CameraObj;

    private int ThemeId = 0;
    private float lerp = 0.0f;
    bool isChangingTheme = false;

	// Use this for initialization
	void Awake () {

	}

    void Start()
    {
        ChangeColorThemeDirectly();
    }

    // Update is called once per frame
    void Update()
    {

        if (lerp < 0.98f)
        {

        }
    }

    private void ChangeColorThemeDirectly()
    {
        foreach (GameObject obj in ThemeDependentObjs)
        {
            if (obj!=null)
            {
                // Reading .material gives each renderer its own copy, so each object's color is
                // set on its own.
                obj.GetComponent<MeshRenderer>().material.SetColor("_FogColor", GetFogColor());
            }

        }

        foreach (GameObject obj in ThemeDependentBackgroundObjs)
        {
            if (obj != null)
            {
                obj.GetComponent<MeshRenderer>().material.SetColor("_FogColor", GetFogColor());
                obj.GetComponent<MeshRenderer>().material.SetColor("_MainColor", GetMountainColor());
            }
        }

        // The camera clear color matches the fog, so the edges blend into the background.
        CameraObj.backgroundColor = GetFogColor();

    }

    /// <summary>
    /// ThemeId 0 to 2 each pick a preset. Any other value gives transparent black.
    /// </summary>
    private Color32 GetFogColor()
    {

        switch (ThemeId)
        {
            case 0: return new Color32(197, 206, 155, 0);
            case 1: return new Color32(223, 102, 102, 0);
            case 2: return new Color32(83, 83, 83, 0);
        }

        return new Color32(0, 0, 0, 0);
    }

    private Color32 GetMountainColor()
    {
        switch (ThemeId)
        {
            case 0: return new Color32(125, 185, 188, 0);
            case 1: return new Color32(101, 114, 114, 0);
            case 2: return new Color32(171, 60, 60, 0);
        }


        return new Color32(0, 0, 0, 0);
    }


}
