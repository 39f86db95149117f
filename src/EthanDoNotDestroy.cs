using UnityEngine;
using UnityEngine.SceneManagement;

public class EthanDoNotDestroy : MonoBehaviour
{
    private bool isInitialize=false;
    // The copy that is kept across scene loads.
    private static EthanDoNotDestroy KeptCopy;
    /// <summary>
    /// Only the first copy in build index 0 survives scene loads; copies placed in later scenes,
    /// or in build index 0 when it loads again, disable themselves.
    /// </summary>
    void Awake()
    {
        if (SceneManager.GetActiveScene().buildIndex == 0 && KeptCopy == null)
        {
            isInitialize = true;
            KeptCopy = this;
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
