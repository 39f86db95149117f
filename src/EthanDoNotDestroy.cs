using UnityEngine;
using UnityEngine.SceneManagement;

public class EthanDoNotDestroy : MonoBehaviour
{
    private bool isInitialize=false;
    /// <summary>
    /// Only the copy in build index 0 survives scene loads; copies placed in later scenes disable
    /// themselves.
    /// </summary>
    void Awake()
    {
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            isInitialize = true;
        }
        else
        {
            this.gameObject.SetActive(false);
        }
        if (isInitialize)
        {
            DontDestroyOnLoad(transform.gameObject);
        }
    }
}
